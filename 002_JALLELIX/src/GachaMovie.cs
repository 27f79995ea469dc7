/*
 * Drives the gacha opening scene as a per-frame state machine: fade in, slide in, a main phase
 * with doors and lockers, slide out, then a change to the result scene. Start reads the saved
 * gacha result from the player and draws the door pattern from the highest card rarity. It also
 * draws locker colours from every rarity and writes them into the saved data, where
 * GachaMovieController.Init later reads them. During the main phase, each door touch calls
 * OnTouchEvent, which steps through the shutters and then switches to the locker steps. These play
 * a camera animation and then open the lockers. The main phase ends when the controller reports
 * IsEnd or the skip button is pressed.
 */
using UnityEngine;

namespace JALLELIX {
	public class GachaMovie : MetaSceneBehaviour {
		/// <summary>
		/// Update advances through these in declaration order. FadeOut is the last state and does
		/// nothing while the requested scene change runs.
		/// </summary>
		private enum SEQ {
			None = -1,
			FadeIn,
			SlideIn,
			Main,
			SlideOut,
			FadeOut
		};
		/// <summary>
		/// The integer value is the index of the current door, passed to ConvertColor and
		/// IsDoorContinue. Locker follows once no further door continues.
		/// </summary>
		private enum COLOR_SEQ {
			None		= -1,
			FirstShutter,
			SecondShutter,
			ThirdShutter,
			Locker,
			Max
		};
		/// <summary>
		/// Sub-steps of the Locker phase: wait for the touch animation, run the camera, then hand
		/// over to the locker controller.
		/// </summary>
		private enum LOCKER_SEQ {
			Init		= 0,
			Camera,
			Main
		};
		[SerializeField]
		private GachaMovieController 	m_controller		= null;
		[SerializeField]
		private GachaMovieTouchController m_TouchController	= null;
		[SerializeField]
		private TweenAnimationController m_TweenController	= null;
		[SerializeField]
		private AnimatorControll		m_CameraAnimator	= null;
		[SerializeField]
		private GachaColorLottery		m_GachaColorLottery	= null;
		[SerializeField]
		private GameObject				skipButton			= null;

		private SEQ						m_seq				= SEQ.None;
		private COLOR_SEQ				m_color_seq			= COLOR_SEQ.FirstShutter;
		private LOCKER_SEQ				m_locker_seq		= LOCKER_SEQ.Init;
		private Data.GachaRestoreData	m_restore_data		= null;
		private string					m_next_scene		= string.Empty;
		private bool					m_back_scene		= false;
		private bool					m_skip_flag			= false;
		/// <summary>
		/// Door pattern drawn from the highest rarity. It is decoded per door index by ConvertColor
		/// and IsDoorContinue in OnTouchEvent.
		/// </summary>
		private int						m_door_lottery		= 0;
		private int						m_door_count		= 0;
		private int						m_locker_lottery	= 0;

		protected override void Awake() {
			base.Awake();

			GameManager		gameMgr		= SingletonMonoBehaviour<GameManager>.Instance;
			Data.Player		player		= null;
			m_restore_data	= null;
			if(gameMgr != null) {
				player		= gameMgr.Player;
			}
			if(player != null) {
				m_restore_data	= player.GachaRestoreData;
			}

			m_back_scene	= false;
			// Scene requested by SlideOutProc when not going back.
			m_next_scene	= "GachaResult";

			// スキップボタン
			skipButton.GetComponent<UISpriteButton>().SetTapEvent(this.OnTapSkipButton);
		}

		protected override void Start() {
			// FadeInProc later plays this id.
			bgmId = AtomCueList.BGM_SE_VC.BGM_GATYA;
			base.Start();

			Rarity[]	rarities		= null;
			if(m_restore_data != null) {
				// One entry per card played. Without saved data the array stays null, and the
				// highest rarity then defaults to Normal.
				rarities	= new Rarity[m_restore_data.GetPlayCount()];
				for(int index = 0; index < m_restore_data.GetPlayCount(); index++) {
					Rarity	rarity	= m_restore_data.GetCardRarity(index);
					if(rarities != null && index < rarities.Length) {
						rarities[index]	= rarity;
					}
				}
			}

			if(m_TouchController != null) {
				m_TouchController.TouchDoorEvent	= OnTouchEvent;
			}

			m_seq	= SEQ.FadeIn;

			if(m_GachaColorLottery != null) {
				// The highest rarity is found by comparing enum values, so the declaration order
				// of Rarity decides what counts as higher.
				Rarity		maxRarity	= Rarity.Normal;
				if(rarities != null) {
					foreach(Rarity rarity in rarities) {
						if(maxRarity < rarity) {
							maxRarity	= rarity;
						}
					}
				}
				// The door pattern and door count depend only on the highest rarity, while the
				// locker lottery looks at the whole array.
				m_door_lottery	= m_GachaColorLottery.GetDoor( maxRarity );
				m_door_count	= GachaColorLottery.GetDoorNum( m_door_lottery, 3 );
				m_locker_lottery	= m_GachaColorLottery.GetLocker( rarities );

				if(m_restore_data != null) {
					// Saved so that GachaMovieController.Init, run during the slide-in, can derive
					// each locker's colour from this value.
					m_restore_data.LockerColor	= m_locker_lottery;
				}
			}
		}

		protected override void Update() {
			switch(m_seq) {
				case SEQ.FadeIn:		FadeInProc();		break;
				case SEQ.SlideIn:		SlideInProc();		break;
				case SEQ.Main:			MainProc();			break;
				case SEQ.SlideOut:		SlideOutProc();		break;
				case SEQ.FadeOut:		FadeOutProc();		break;
			}
		}

		// フェードイン
		private void FadeInProc() {

			// This state lasts a single frame: it starts the tween, switches to SlideIn and starts
			// the BGM.
			if( m_TweenController != null ) {
				m_TweenController.Play(true);
			}
			m_seq	= SEQ.SlideIn;

			// BGM再生
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);
		}

		// スライドイン
		private void SlideInProc() {

			// Waits until the tween started in FadeInProc has finished before fading the screen
			// in.
			if( m_TweenController != null ) {
				if( m_TweenController.IsPlay() == true ) {
					// 再生中はスキップ
					return;
				}
			}

			// フェードイン
			GameManager mgr = SingletonMonoBehaviour<GameManager>.Instance;
			if(mgr != null) {
				mgr.FadeIn(null, null, Color.white);
			}

			if(m_TouchController != null) {
				// ドア数に応じてアニメーションを再生
				m_TouchController.StartAnimation(m_door_count);
			}
			if(m_controller != null) {
				// Runs after Start has stored LockerColor, so the boxes receive the colours drawn
				// there.
				m_controller.Init( m_restore_data );
			}
			m_seq	= SEQ.Main;
		}

		// メインの更新
		private void MainProc() {

			// Once shown, the skip button is not hidden again by this class.
			if(m_TouchController.IsSkippable) {
				skipButton.SetActive(true);
			}
			// The shutter states do nothing per frame, because OnTouchEvent moves them forward;
			// only Locker has per-frame work.
			switch(m_color_seq) {
				case COLOR_SEQ.FirstShutter:		break;
				case COLOR_SEQ.SecondShutter:		break;
				case COLOR_SEQ.ThirdShutter:		break;
				case COLOR_SEQ.Locker:				MainLockerProc();					break;
			}

			// Skipping forces the slide-out even while lockers or card dialogs are unfinished.
			if( (m_controller != null && m_controller.IsEnd() == true) || m_skip_flag == true ) {
				m_seq	= SEQ.SlideOut;
			}
		}

		// ロッカー進行メイン
		private void MainLockerProc() {
			switch(m_locker_seq) {
				case LOCKER_SEQ.Init: {
					if(m_TouchController != null) {
						// The camera only starts after the touch controller's door animation has
						// ended.
						if(m_TouchController.IsEnd()) {
							if(m_CameraAnimator != null) {
								m_CameraAnimator.Play();
							}
							m_locker_seq	= LOCKER_SEQ.Camera;
						}
					}
				} break;
				case LOCKER_SEQ.Camera: {
					if(m_CameraAnimator != null) {
						if(m_CameraAnimator.IsDone) {
							if(m_controller != null) {
								// StartOpenLocker only acts while the controller is still idle, so
								// this moves on to Main, which does nothing, and does not repeat.
								m_controller.StartOpenLocker();
							}
							m_locker_seq	= LOCKER_SEQ.Main;
						}
					}
				} break;
				case LOCKER_SEQ.Main: {

				} break;
			}
		}

		// スライドアウト
		private void SlideOutProc() {

			if( m_TweenController != null ) {
				if( m_TweenController.IsPlay() == true ) {
					// 再生中はスキップ
					return;
				}
			}

			// フェード遷移リクエスト
			if(m_back_scene == true) {
				// Chooses between going back to the previous scene and moving on to m_next_scene
				// with a white fade.
				RequestBeforeChangeScene();
			}else {
				RequestChangeScene(m_next_scene, Color.white);
			}

			// FadeOutProc is empty, so the scene-change request above is issued exactly once.
			m_seq	= SEQ.FadeOut;
		}

		// フェードアウトが終わるまで待つ
		private void FadeOutProc() {


		}

		// スキップボタン押下処理
		private void OnTapSkipButton(GameObject sender) {
			Skip();
		}

		// スキップ処理
		private void Skip() {
			// Stops the sound effects that are playing, plays the skip sound and closes all
			// dialogs, including any open card dialog. It then sets the flag that MainProc checks.
			AudioManager mgr = SingletonMonoBehaviour<AudioManager>.Instance;
			DialogManager dialog = SingletonMonoBehaviour<DialogManager>.Instance;
			if(mgr != null) {
				mgr.StopSE();
				mgr.PlaySE(AtomCueList.BGM_SE_VC.SE_GATYA_SKIP);
			}
			if(dialog != null) {
				dialog.CloseAll();
			}
			m_skip_flag	= true;
		}

		// タッチイベント
		private GachaColorLottery.COLOR_TYPE OnTouchEvent() {
			GachaColorLottery.COLOR_TYPE	color		= GachaColorLottery.COLOR_TYPE.NONE;
			// The colour of the door being touched, plus whether a door follows it in this
			// pattern.
			GachaColorLottery.COLOR_TYPE	shutter		= GachaColorLottery.ConvertColor(m_door_lottery, (int)m_color_seq);
			bool							next		= GachaColorLottery.IsDoorContinue(m_door_lottery, ((int)m_color_seq) + 1);
			switch(shutter) {
				// Every known colour registers its own animation. Any other value is replaced with
				// BLUE so the door still opens.
				case GachaColorLottery.COLOR_TYPE.BLUE:	// 通常扉の場合アニメーションの登録のみ行う
				{
					if(m_TouchController != null) {
						m_TouchController.SetAnimationFlag(shutter, m_door_count);
					}		
					break;
				}
				case GachaColorLottery.COLOR_TYPE.RED:
				case GachaColorLottery.COLOR_TYPE.RAINBOW:
				{
					if(m_TouchController != null) {
						m_TouchController.SetAnimationFlag(shutter, m_door_count);
					}
					break;
				}
				default:
				{
					// An unknown colour opens as a normal door, so the door sequence ends as usual
					// and then goes to the locker phase.
					shutter	= GachaColorLottery.COLOR_TYPE.BLUE;
					if(m_TouchController != null) {
						m_TouchController.SetAnimationFlag(shutter, m_door_count);
					}
					break;
				}
			}
			// For example, if the pattern continues past door 0 but not past door 1: the first
			// touch returns door 0's colour and moves to SecondShutter. The second touch jumps to
			// Locker and returns NONE.
			m_color_seq++;
			if(next == true) {
				color	= shutter;
			} else {
				// NONE marks the last door, and from now on MainProc runs MainLockerProc.
				m_color_seq	= COLOR_SEQ.Locker;
				color		= GachaColorLottery.COLOR_TYPE.NONE;
			}
			return color;
		}
	}
}
