/*
 * Shows one locker slot in a single colour and plays its opening, either at once or after a delay.
 * Init hides every box object and activates the one indexed by the colour value; only that case
 * marks the slot active. StartAnimation plays at once or arms a timer, which Update counts up to
 * m_OpenTime before PlayAnimation runs. PlayAnimation plays a full open, or a normal open with a
 * sound chosen by the colour. IsAnimation lets GachaMovieController wait for the slot.
 */
using UnityEngine;

namespace JALLELIX {
	// ガシャムービーのロッカー制御
	public class GachaMovieBoxController : JallelixBehaviour {

		/// <summary>
		/// Read by PlayAnimation to choose the locker sound effect.
		/// </summary>
		private GachaColorLottery.COLOR_TYPE				m_color;
		/// <summary>
		/// Indexed by the integer value of COLOR_TYPE, with element 3 shown for a negative colour.
		/// Init does nothing unless the array has more than 3 entries.
		/// </summary>
		[SerializeField]
		private GameObject[]			m_BoxObjects	= null;
		[SerializeField]
		private float					m_OpenTime		= 0.0f;

		/// <summary>
		/// True only after a colour's own object was activated; StartAnimation is ignored
		/// otherwise.
		/// </summary>
		private bool					m_is_active		= false;
		private bool					m_animation_wait	= false;
		private float					m_timer			= 0.0f;
		private bool					m_result		= false;

		protected override void Awake() {
			base.Awake();
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();

			if(m_animation_wait == true) {
				// Frame time accumulates: with m_OpenTime 0.5 at 60 frames per second,
				// PlayAnimation fires after about 30 frames.
				m_timer		+= Time.deltaTime;
				if(m_timer	>= m_OpenTime) {
					PlayAnimation(m_result);
					m_animation_wait	= false;
					m_timer				= 0.0f;
				}
			}
		}

		// 初期化
		public void Init(GachaColorLottery.COLOR_TYPE color) {

			// ロッカー表示
			if(m_BoxObjects != null && m_BoxObjects.Length > 3) {
				// 一時的にアニメーションは切る
				foreach(GameObject boxObject in m_BoxObjects) {
					// All objects are hidden first so that only one is visible afterwards.
					if(boxObject != null) {
						boxObject.SetActive(false);
					}
				}
				// 指定されたアニメーションだけ表示する
				if((int)color < 0) {	// 指定が無い場合
					// エラー表示
					if(m_BoxObjects[3] != null) {
						m_BoxObjects[3].SetActive(true);
					}
				} else if((int)color < m_BoxObjects.Length) {
					if(m_BoxObjects[(int)color] != null) {
						m_BoxObjects[(int)color].SetActive(true);
						m_is_active		= true;
					}
				}
			}
			// Stored even when nothing was shown.
			m_color		= color;
		}

		// アニメーション再生
		public void StartAnimation(bool result) {
			if(m_is_active == true) {
				// タイマーが0以下の場合はアニメーションを直接再生
				if(m_OpenTime > 0.0f) {
					// The delayed path keeps result. Update
					// later calls PlayAnimation with it.
					m_result			= result;
					m_animation_wait	= true;
				} else {
					PlayAnimation(result);
				}
			}
		}

		// アニメーションが続いているかどうか
		public bool IsAnimation() {
			// A pending delayed start counts as still animating.
			if(m_animation_wait == true) {
				return true;
			}
			if(m_BoxObjects != null) {
				foreach(GameObject boxObject in m_BoxObjects) {
					if(boxObject != null && boxObject.activeSelf == true) {
						AnimatorControll animator	= boxObject.GetComponent<AnimatorControll>();
						// Returns false as soon as an active object's animator reports done. With
						// no active object, or no done animator, the result stays true.
						if(animator != null && animator.IsDone == true) {
							return false;
						}
					}
				}
				return true;
			}
			return false;
		}

		// 結果に応じてアニメーションを再生
		private void PlayAnimation(bool result) {
			if(m_BoxObjects != null) {
				foreach(GameObject boxObject in m_BoxObjects) {
					if(boxObject != null && boxObject.activeSelf == true) {
						AnimatorControll animator	= boxObject.GetComponent<AnimatorControll>();
						if(animator != null) {
							if(result == true) {
								// A full open uses the named animator state and plays no sound
								// effect.
								animator.PlayAnimation("gachabox_fullopen", true);
							} else {
								animator.Play();
								// Only the three listed colours play a locker sound.
								switch(m_color) {
									case GachaColorLottery.COLOR_TYPE.BLUE:
									{
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_GATYA_LOCKER_NORMAL);
										break;
									}
									case GachaColorLottery.COLOR_TYPE.RED:
									{
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_GATYA_LOCKER_RED);
										break;
									}
									case GachaColorLottery.COLOR_TYPE.RAINBOW:
									{
										SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_GATYA_LOCKER_RAINBOW);
										break;
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
