/*
 * Runs the gacha result scene. On load it takes the player's saved gacha result from GameManager,
 * hands its cards to the result controller, picks the looping animation and starts the movie
 * lockers. Update then steps through fade-in, tween slide-in, a main phase where only the OK
 * button acts, slide-out and a scene change request. The result controller stays disabled until
 * the slide-in tween ends, and OK counts only in the main phase.
 */
using UnityEngine;

namespace JALLELIX
{
	public class GachaResult : MetaSceneBehaviour
	{
		private enum SEQ
		{
			None = -1,

			FadeIn,
			SlideIn,
			Main,
			SlideOut,
			FadeOut,
		}

		[SerializeField]
		private GachaResultController m_controller = null;

		[SerializeField]
		private TweenAnimationController m_TweenController = null;

		[SerializeField]
		private Animator m_GachaAnimator = null;

		[SerializeField]
		private GachaMovieController m_MovieController = null;

		private SEQ m_seq = SEQ.None;

		private string m_next_scene = string.Empty;

		private bool m_back_scene = false;

		protected override void Awake() {
			base.Awake();

			// ガチャ外側からGachaRestoreDataまで辿る
			GameManager gm = SingletonMonoBehaviour<GameManager>.Instance;
			Data.Player player = null;
			Data.GachaRestoreData restore_data = null;
			// The play count stays 1 when no saved result is reachable.
			int count = 1;

			if( null != gm )
			{
				SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
				player = gm.Player;
			}
			if( null != gm ) player = gm.Player;
			if ( null != player ) restore_data = player.GachaRestoreData;
			if ( null != restore_data )
			{
				if ( null != m_controller && null != restore_data.CardList ) m_controller.SetCards( restore_data.CardList.gacha_cards );
				count = restore_data.GetPlayCount();
			}

			// The count is zero-padded to two digits, so count 3 sets the bool loop03 and the
			// default sets loop01.
			if( null != m_GachaAnimator ) m_GachaAnimator.SetBool("loop"+string.Format("{0:D2}",count), true );


			m_back_scene = false;
			m_next_scene = "Gacha";
		}

		protected override void Start() {
			base.Start();
			GameManager gm = SingletonMonoBehaviour<GameManager>.Instance;
			Data.Player player = null;
			Data.GachaRestoreData restore_data = null;

			if( null != gm )
			{
				SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
				player = gm.Player;
			}
			if( null != gm ) player = gm.Player;
			if ( null != player ) restore_data = player.GachaRestoreData;
			if ( null != restore_data && null != m_MovieController ) {
				m_MovieController.Init( restore_data );
				m_MovieController.StartAllLocker();
			}

			if ( null != m_controller ) {
				m_controller.SetEnable( false );
				m_controller.TapedOkButton = OnTapedOkButton;
			}

			m_seq = SEQ.FadeIn;
		}

		protected override void Update() {
			switch( m_seq ) {
			//	フェードイン中
			case SEQ.FadeIn:
				FadeInProc();
				break;

			//	スライドイン中
			case SEQ.SlideIn:
				SlideInProc();
				break;

			//	メイン中
			case SEQ.Main:
				MainProc();
				break;

			//	スライドアウト中
			case SEQ.SlideOut:
				SlideOutProc();
				break;

			//	フェードアウト中
			case SEQ.FadeOut:
				FadeOutProc();
				break;

			}
		}

		// フェードイン中
		private void FadeInProc() {
			GameManager gm = SingletonMonoBehaviour<GameManager>.Instance;
			if( null != gm ) {
				// Waits for the screen fade to finish before starting the slide-in. With no
				// GameManager it goes on at once.
				if( gm.IsFade() ) return;
			}

			if( null != m_TweenController ) {
				m_TweenController.Play( true );
			}

			m_seq = SEQ.SlideIn;
		}

		// スライドイン中
		private void SlideInProc() {
			// まだ再生中
			if( null != m_TweenController && m_TweenController.IsPlay() ) return;

			// コントローラを許可
			if( null != m_controller ) m_controller.SetEnable( true );

			m_seq = SEQ.Main;
		}

		// メイン中
		private void MainProc() {
		}

		// スライドアウト中
		private void SlideOutProc() {
			// まだ再生中
			if( null != m_TweenController && m_TweenController.IsPlay() ) return;

			// 遷移シーンリクエスト
			if ( m_back_scene == false ) {
				// Requests m_next_scene unless m_back_scene is set, in which case the previous
				// scene is requested. In this class m_back_scene stays false and OK sets Gacha.
				RequestChangeScene(m_next_scene);
			}
			else {
				RequestBeforeChangeScene();
			}

			// FadeOutProc has no work, so the sequence stops here.
			m_seq = SEQ.FadeOut;
		}

		// フェードアウト中
		private void FadeOutProc() {
		}

		// OKボタンタップ時の通知
		private void OnTapedOkButton() {
			// OK is ignored before the slide-in has finished and once leaving has begun.
			if ( m_seq != SEQ.Main ) return;

			m_seq = SEQ.SlideOut;
			m_next_scene = "Gacha";
		}
	}
}
