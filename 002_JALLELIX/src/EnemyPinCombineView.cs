/*
 * Shows one growing effect for merged enemy pins. The object is hidden at Awake. The first AddPin
 * while it is hidden shows it, moves it to a start position, resets the scale to 1 and plays a
 * build-up sound. Every AddPin counts one more pin and enlarges the particle object by a battle
 * parameter, up to a configured limit.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 敵PINの合体エフェクト
	/// </summary>
	public class EnemyPinCombineView : TrailGuidedMove
	{
		[SerializeField]
		private ParticleDrawControll drawControll;

		/// <summary>
		///  VFXの拡大値
		/// </summary>
		private float vfxScale;

		/// <summary>
		/// VFX制御
		/// </summary>
		public ParticleDrawControll DrawControll
		{
			get
			{
				return drawControll;
			}
		}

		/// <summary>
		/// 合体したPINの数
		/// </summary>
		public int CombinePinNum { get; set; }

		/// <summary>
		///  初期化処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// Hidden from the start, so AddPin can detect the first pin by checking activeSelf.
			gameObject.SetActive(false);
		}

		/// <summary>
		/// PINを合体させる
		/// </summary>
		public void AddPin()
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				gameObject.transform.localPosition = new Vector3(0, -200, 0);
				// The scale resets only on the first pin after the object was hidden;
				// CombinePinNum is not reset here.
				vfxScale = 1;

				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_PIN_ZAKO_BUILDUP");
			}

			CombinePinNum += 1;

			// For example, with an amount of 0.2 and a limit of 2, the scale is 1.2 after the
			// first pin, 2.0 after the fifth, and stays at 2.0 after that.
			vfxScale += SingletonMonoBehaviour<BattleManager>.Instance.BattleParameter.CombineScaleAmount;
			if (vfxScale > SingletonMonoBehaviour<BattleManager>.Instance.BattleParameter.CombineScaleLimit)
			{
				vfxScale = SingletonMonoBehaviour<BattleManager>.Instance.BattleParameter.CombineScaleLimit;
			}

			this.DrawControll.gameObject.transform.localScale = new Vector3(vfxScale, vfxScale, vfxScale);
		}
	}
}
