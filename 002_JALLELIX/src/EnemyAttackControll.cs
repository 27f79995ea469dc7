/*
 * Plays the two enemy pin attacks. EnemyPinAttack and BossPinAttack each activate this object and
 * start a coroutine that calls the caller's callback when finished, including early exits when no
 * enemy has HP left or no pin is active. The enemy attack hides regular enemy pins and gathers
 * them into one combined pin, counting off-screen pins at once and flying on-screen ones in as
 * trail effects. It then throws the combined pin downward and queues an attack effect through
 * EffectController. Boss pins are skipped there and only set IsBossSkill. The boss attack instead
 * hides each boss pin, plays a particle effect in its place and waits for all of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JALLELIX.Data;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class EnemyAttackControll : BattleBehaviour, IJallelixController
	{
		/// <summary>
		/// Local y under EnemyController where the flying pins gather.
		/// </summary>
		public const float CombineTarget_Y = -200.0f;
		/// <summary>
		/// Local y the combined pin is thrown to.
		/// </summary>
		private const float AttackTarget_Y = -900.0f;

		protected override void Start()
		{
			base.Start();
			// Hidden until an attack starts; each attack entry point activates it.
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// 敵ピンの攻撃
		/// </summary>
		public void EnemyPinAttack(Action _on_complete)
		{
			this.gameObject.SetActive(true);
			StartCoroutine(StartEnemyPinAttack(_on_complete));
		}

		private IEnumerator StartEnemyPinAttack(Action _on_complete)
		{
			// 敵が全滅していた場合終了する
			if (!Context.EnemyList.Any(_p => _p.HP > 0))
			{
				_on_complete();
				yield break;
			}
			// Reset on each attack; CombinePins sets it to true when a boss pin is among the
			// active pins.
			Context.IsBossSkill = false;

			// The Where query is lazy, so Count() and the later foreach each re-run the filter
			// against the pins' current active state.
			IEnumerable<PinBase> list = this.Controller<PinController>().PinList.Where(_p => _p.gameObject.activeSelf);
			if (list.Count() <= 0)
			{
				_on_complete();
				yield break;
			}

			var activeEnemyPin = 0;
			// The correction is taken from the active pins before CombinePins hides any of them.
			var pinCorrection = BattleUtility.GetPinNumberCorrection(list, ref activeEnemyPin);

			// エフェクトの移動直後の削除を防ぐため、エフェクトを削除する処理は移動終了後に行う
			var effectList = new List<TrailGuidedMove>();
			// 飛んできたピンが集まる敵ピンの作成
			var enemyCombineVFX = JallelixUtility.GetInstantiateObject<GameObject>(this.Context.LoadEntity.EnemyCombineVFXName);
			var enemyCombineView = enemyCombineVFX.GetComponent<EnemyPinCombineView>();
			JallelixUtility.SetParent(this.Controller<EnemyController>().gameObject, enemyCombineView.gameObject, true);
			// The count starts at zero, and AddPin raises it once per gathered pin.
			enemyCombineView.CombinePinNum = default(int);
			// 敵ピン攻撃とヒットしたときのVFX
			var combineHitVFX = JallelixUtility.GetInstantiateObject<GameObject>(this.Context.LoadEntity.CombineHitVFXName);
			JallelixUtility.SetParent(this.Controller<EnemyController>().gameObject, combineHitVFX, true);
			// Kept hidden until AttackCombinePin places it at the combined pin's final position.
			combineHitVFX.SetActive(false);

			yield return this.CombinePins(list, effectList, enemyCombineView);

			// 合体攻撃に加算されるピンがある場合のみ合体攻撃を実行する
			if (enemyCombineView.CombinePinNum > 0 || effectList.Count > 0)
			{
				while (effectList.Any(_p => !_p.IsDone))
				{
					yield return null;
				}
				for (var i = 0; i < effectList.Count; i++)
				{
					var view = effectList[i];
					Destroy(view.gameObject);
				}

				// Destroy takes effect at the end of the frame, so one frame passes before the
				// attack begins.
				yield return null;

				yield return this.AttackCombinePin(enemyCombineView, combineHitVFX, pinCorrection);
			}

			_on_complete();
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// 敵ピンを集める攻撃
		/// ボスのピンは集めずにボスの合体攻撃として扱う
		/// </summary>
		/// <param name="_pins"></param>
		/// <param name="_effect_list"></param>
		/// <param name="_combine_view"></param>
		/// <returns></returns>
		private IEnumerator CombinePins(IEnumerable<PinBase> _pins, List<TrailGuidedMove> _effect_list, EnemyPinCombineView _combine_view)
		{
			var activeCamera = SingletonMonoBehaviour<BattleManager>.Instance.Active3DCamera;
			var enemyAttackVFX = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.EnemyAttackVFXName);

			foreach (var _pin in _pins)
			{
				// 敵ピンでないなら次へ
				var pin = _pin.GetComponent<IEnemyPin>();

				// Pins without IEnemyPin are hidden but do not join the attack.
				if (pin == null)
				{
					_pin.gameObject.SetActive(false);
					continue;
				}

				// Boss pins stay visible so that BossPinAttack can use them later.
				if (_pin is BossPin)
				{
					// ボスからの合体攻撃
					Context.IsBossSkill = true;
					continue;
				}

				_pin.gameObject.SetActive(false);
				if (this.IsScreenOut(activeCamera.WorldToViewportPoint(_pin.transform.position)))
				{
					// Viewportで座標取得して画面外なら加算する
					_combine_view.AddPin();
				}
				else
				{
					// Converts the pin's 3D position to screen space and then to NGUI panel space;
					// subtracting EnemyController's local position below accounts for the effect
					// being its child.
					var pos = activeCamera.WorldToScreenPoint(_pin.transform.position);
					var effectObj = GameObject.Instantiate(enemyAttackVFX);
					JallelixUtility.SetParent(this.Controller<EnemyController>().gameObject, effectObj, true);
					effectObj.transform.localPosition = this.Controller<UIRootController>().ScreenPosToNguiPanelPos(pos);
					effectObj.transform.localPosition -= this.Controller<EnemyController>().gameObject.transform.localPosition;
					var enemyAttackView = effectObj.AddComponent<EnemyPinAttackView>();
					// ピン飛んで真ん中まで移動
					enemyAttackView.GuidedMove(new Vector3(0, CombineTarget_Y, 0), () =>
					{
						_combine_view.AddPin();
					});
					_effect_list.Add(enemyAttackView);
				}
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_PIN_ZAKO_ATTACK);

				// The wait staggers the pins; only pins handled here wait, while skipped ones move
				// on at once.
				yield return new WaitForSeconds(this.BattleParameter.CombineWait);
			}
		}

		private bool IsScreenOut(UnityEngine.Vector3 _pos)
		{
			// Viewport coordinates run from 0 to 1 on screen; for example, (1.2, 0.5) is off
			// screen and (0.5, 0.5) is on screen, and points exactly on 0 or 1 count as on screen.
			if (_pos.x < 0 || _pos.x > 1 || _pos.y < 0 || _pos.y > 1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 集めたピンを敵にぶつける
		/// </summary>
		/// <param name="_combine_pin"></param>
		/// <param name="_hit_vfx"></param>
		/// <param name="_pin_correction"></param>
		/// <returns></returns>
		private IEnumerator AttackCombinePin(EnemyPinCombineView _combine_pin, GameObject _hit_vfx, float _pin_correction)
		{
			yield return new WaitForSeconds(this.BattleParameter.CombinePinsAttackWait);
			iTween.MoveTo(_combine_pin.gameObject, iTween.Hash(
																		"y", AttackTarget_Y
																		, "islocal", true
																		, "time", this.BattleParameter.CombinePinsAttackTime
																		, "easetype", this.BattleParameter.CombinePinsMoveEase
																   ));
			iTween.ScaleTo(_combine_pin.DrawControll.gameObject, iTween.Hash(
																		"scale", _combine_pin.DrawControll.gameObject.transform.localScale * this.BattleParameter.CombinePinsFinalScaleRate
																		, "islocal", true
																		, "time", this.BattleParameter.CombinePinsAttackTime
																		, "easetype", this.BattleParameter.CombinePinsScaleEase
																	));
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_PIN_ZAKO_SHOT");
			// iTween keeps a component on the object while its tween runs, so this polls until the
			// move finishes; the scale tween on DrawControll's object is not checked.
			while (_combine_pin.GetComponent<iTween>() != null)
			{
				yield return null;
			}
			Destroy(_combine_pin.gameObject);

			// Destroy is deferred to the end of the frame, so the position can still be read here.
			_hit_vfx.transform.localPosition = _combine_pin.gameObject.transform.localPosition;
			_hit_vfx.SetActive(true);
			_hit_vfx.GetComponent<ParticleControll>().OnStop = (_sender) => {
				Destroy(_sender);
			};
			// Queues the pin attack effect for the first entry of EnemyList with PinAttackValue, a
			// fixed 1f and the pin correction, runs it in parallel mode, then waits for
			// EffectController to report done.
			this.Controller<EffectController>().Add(EffectUtility.EnemyPinAttackQueue(Context.EnemyList[0], Context.PinAttackValue, 1f, _pin_correction, 1));
			this.Controller<EffectController>().ApplyEffect(_is_parallel: true);
			while (!this.Controller<EffectController>().IsDone)
			{
				yield return null;
			}
		}

		public void BossPinAttack(Action _on_complete)
		{
			this.gameObject.SetActive(true);
			StartCoroutine(StartBossPinAttack(_on_complete));
		}

		private IEnumerator StartBossPinAttack(Action _on_complete)
		{
			// 敵が全滅していた場合終了する
			if (!Context.EnemyList.Any(_p => _p.HP > 0))
			{
				_on_complete();
				yield break;
			}
			IEnumerable<PinBase> list = this.Controller<PinController>().PinList.Where(_p => _p.gameObject.activeInHierarchy);
			if (list.Count() <= 0)
			{
				_on_complete();
				yield break;
			}

			var effectList = new List<ParticleControll>();
			// ボスの天昇エフェクト
			yield return BossPinAscension(list, effectList);
			// Waits until every boss effect reports done; if no boss pin was active, the list is
			// empty and this continues at once.
			while (effectList.Any(_p => !_p.IsDone))
			{
				yield return null;
			}
			_on_complete();
		}

		private IEnumerator BossPinAscension(IEnumerable<PinBase> _list, List<ParticleControll> _effect_list)
		{
			var activeCamera = SingletonMonoBehaviour<BattleManager>.Instance.Active3DCamera;
			var vfxResource = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.BossPinAttackVFXName);
			foreach (var _pin in _list)
			{
				// ボスピンでないなら次へ
				if (!(_pin is BossPin))
				{
					continue;
				}
				_pin.gameObject.SetActive(false);
				var pos = activeCamera.WorldToScreenPoint(_pin.transform.position);
				var effectObj = GameObject.Instantiate(vfxResource);
				JallelixUtility.SetParent(this.Controller<EnemyController>().gameObject, effectObj, true);
				effectObj.transform.localPosition = this.Controller<UIRootController>().ScreenPosToNguiPanelPos(pos);
				effectObj.transform.localPosition -= this.Controller<EnemyController>().gameObject.transform.localPosition;
				var bossPinAttackView = effectObj.GetComponent<ParticleControll>();
				_effect_list.Add(bossPinAttackView);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_PIN_BOSS_ATTACK);

				// Leaves one frame between boss pins.
				yield return null;
			}
		}
	}
}
