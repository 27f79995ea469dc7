/*
 * Runs the gacha shutter-opening sequence as a small state machine that Update polls every frame.
 * StartAnimation shows one door object per draw, starts the animator and enters Move. Move waits
 * until the fade state for the current door count has finished, and Touch then waits for a button
 * tap that asks TouchDoorEvent for the drawn colour. A colour sends the sequence back to Move and
 * NONE sends it to Last, which becomes End (reported by IsEnd) once EndDoorAnimation has seen
 * every drawn door. After the first door, Touch fires the door event itself without a tap.
 */
using UnityEngine;

using JALLELIX;
using System;
using System.Collections.Generic;

namespace JALLELIX
{
	public class GachaMovieTouchController : JallelixBehaviour {
		/// <summary>
		/// Sequence states. None means StartAnimation has not yet started the animator, so Update
		/// does nothing.
		/// </summary>
		private enum SEQ
		{
			None = -1,

			Touch,
			Move,
			Last,
			End,
		}

		[SerializeField]
		private AnimatorControll m_AnimatorControll = null;

		[SerializeField]
		private UISpriteButton m_TapSpriteButton = null;

		[SerializeField]
		private GameObject[] m_DoorObject = null;

		private SEQ m_seq = SEQ.None;

		/// <summary>
		/// Set by EndDoorAnimation; LastProc waits on it before moving to End.
		/// </summary>
		private bool m_next_animation_flag = false;

		/// <summary>
		/// Doors handled so far. It goes up by one on each door event and is read by TouchProc,
		/// IsTap and EndDoorAnimation.
		/// </summary>
		private int m_door_count = 0;

		/// <summary>
		/// Draw count passed to StartAnimation, compared with m_door_count in EndDoorAnimation.
		/// </summary>
		private int m_door_max = 0;

		private readonly int DOOR_MAX = 3;

		/// <summary>
		/// Full-path hashes of the three shutter states, filled in Awake and scanned by
		/// IsSkippable.
		/// </summary>
		private List<int> doorHashList = new List<int>();
		private AnimatorStateInfo nextInfo = new AnimatorStateInfo();
		/// <summary>
		/// True once a shutter state on layer 0 has played to its end (normalizedTime of at least
		/// 1). It is also true once the animator is in the state that was next when a shutter state
		/// was last seen; nextInfo is kept between reads for that second check.
		/// </summary>
		public bool IsSkippable {
			get {
				var currentInfo = m_AnimatorControll.Animator.GetCurrentAnimatorStateInfo (0);
				foreach( var hash in doorHashList ){
					if ( currentInfo.fullPathHash == hash ) {
						nextInfo = m_AnimatorControll.Animator.GetNextAnimatorStateInfo (0);
						if (currentInfo.normalizedTime >= 1.0f) {
								return true;
						}
					} else if (currentInfo.fullPathHash == nextInfo.fullPathHash) {
							return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Supplies the colour for the door being opened. When unset, the colour stays NONE and the
		/// sequence ends after this door.
		/// </summary>
		public Func<GachaColorLottery.COLOR_TYPE> TouchDoorEvent { get; set; }

		protected override void Awake() {
			base.Awake();
			doorHashList.Add(Animator.StringToHash("Base Layer.GachaShutter01a"));
			doorHashList.Add(Animator.StringToHash("Base Layer.GachaShutter01b"));
			doorHashList.Add(Animator.StringToHash("Base Layer.GachaShutter01c"));
		}

		protected override void Start() {
			base.Start();

			if ( null != m_TapSpriteButton ) {
				m_TapSpriteButton.SetTapEvent(OnTouchDoorEvent);
			}
		}

		protected override void Update() {
			base.Update();

			switch( m_seq ) {
			//	セット	
			case SEQ.Touch:
				TouchProc();
				break;

			//	遷移
			case SEQ.Move:
				MoveProc();
				break;

			//	終了
			case SEQ.Last:
				LastProc();
				break;

			}
		}

		private void TouchProc () {
			// Only the first door needs a real tap; each later door opens as soon as the sequence
			// returns here. The null sender is never read.
			if( 0 < m_door_count ) {
				OnTouchDoorEvent( null );
			}
		}

		private void MoveProc () {
			//	TAP
			if ( true == IsTap() ) {
				m_seq = SEQ.Touch;
			}
		}

		private void LastProc () {
			if ( m_next_animation_flag ) {
				m_seq = SEQ.End;
			}
		}

		private void OnTouchDoorEvent( GameObject sender ){
			GachaColorLottery.COLOR_TYPE doorColor = GachaColorLottery.COLOR_TYPE.NONE;
			// Taps outside Touch are ignored, so the button cannot open a door while a fade is
			// still running.
			if ( m_seq != SEQ.Touch ) return;
			if ( null != TouchDoorEvent ) {
				doorColor = TouchDoorEvent();
			}

			if ( doorColor == GachaColorLottery.COLOR_TYPE.NONE ) {
				m_seq = SEQ.Last;
			} else {
				m_seq = SEQ.Move;
			}
			m_door_count++;
			// From here on the button takes no taps; further doors come from TouchProc.
			m_TapSpriteButton.Enable = false;
		}

		//	引数：０〜３（3人の同時引き）
		public void StartAnimation( int count ){

			//	扉の切り替え
			if ( m_DoorObject != null && m_DoorObject.Length == DOOR_MAX &&
				count > 0 && count <= DOOR_MAX ) {

				// Doors are switched only when exactly three are assigned and count is 1 to 3. For
				// count 2, doors 0 and 1 are shown and door 2 is hidden.
				int idx = 0;
				foreach ( var obj in m_DoorObject ) {
					if ( obj!= null ) {
						obj.SetActive( idx < count );
					}
					idx++;
				}
			}

			if( null != m_AnimatorControll ){
				var animator = m_AnimatorControll.Animator;
				if ( null != animator ) {
					// Selects the door layout, e.g. count 3 sets the bool DoorType03. Without an
					// animator controller the state stays None and nothing advances.
					animator.SetBool( "DoorType0" + count, true );
				}

				m_AnimatorControll.Play();
				m_seq = SEQ.Move;
			}
			m_door_max = count;
		}

		public void SetAnimationFlag( GachaColorLottery.COLOR_TYPE color, int count ){
			if( null != m_AnimatorControll ){
				var animator = m_AnimatorControll.Animator;
				if ( null != animator ) {
					// For count 2 and RED this sets DoorType02_RED, using the enum member's name.
					// Only BLUE, RED and RAINBOW play a shutter sound.
					animator.SetBool( "DoorType0" + count + "_" + color, true );

					switch ( color ) {
					case GachaColorLottery.COLOR_TYPE.BLUE:
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_GATYA_SHUTTER_NORMAL);
						break;
					case GachaColorLottery.COLOR_TYPE.RED:
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_GATYA_SHUTTER_RED);
						break;
					case GachaColorLottery.COLOR_TYPE.RAINBOW:
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_GATYA_SHUTTER_RAINBOW);
						break;
					}
				}
			}
		}

		public bool IsEnd(){
			return m_seq == SEQ.End;
		}

		// タップを取る
		private bool IsTap () {
			if ( null != m_AnimatorControll ) {
				var animator = m_AnimatorControll.Animator;
				if ( null != animator) {
					var info = animator.GetCurrentAnimatorStateInfo(0);

					var names = new string[] { "FadeControll_00_BLUE", "FadeControll_01_BLUE", "FadeControll_02_BLUE" };
					var names_red = new string[] { "FadeControll_00_RED", "FadeControll_01_RED", "FadeControll_02_RED" };
					var names_rainbow = new string[] { "FadeControll_00_RAINBOW", "FadeControll_01_RAINBOW", "FadeControll_02_RAINBOW" };

					var ary = names;
					// The fade names to wait for depend only on how many doors have opened, not on
					// the colour drawn: 0 opened waits for BLUE, 1 for RED, 2 for RAINBOW, 3 or
					// more for BLUE again.
					switch ( m_door_count ) {
					case 1:
						ary = names_red;
						break;
					case 2:
						ary = names_rainbow;
						break;
					default:
						ary = names;
						break;
					}

					// True only when the current layer-0 state is one of the three chosen fade
					// states and has played through at least once.
					foreach ( var name in ary ) {
						if ( true == info.IsName( name ) &&
							info.normalizedTime >= 1.0f ) {

							return true;
						}
					}
				}
			}
			return false;

		}

		// 扉シーケンス終了通知
		private void EndDoorAnimation() {
			// Marks the end once at least as many doors have been handled as were drawn, which
			// lets LastProc move to End.
			if ( m_door_count >= m_door_max ) {
				m_next_animation_flag = true;
			}
		}
	}
}
