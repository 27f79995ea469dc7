/*
 * Drives the shop scene's entrance. Start turns off the automatic fade-in, sets the home BGM id
 * and the title, initializes the transition controller and waits for ShopController to raise
 * FinishedStartConnecting. That handler fades in and enters FadeInWait. Update then waits until
 * the fade ends, plays the BGM, runs the transition animation forward and moves to the Update
 * phase.
 */
using UnityEngine;
using JALLELIX;

namespace JALLELIX
{
	public class Shop : MetaSceneBehaviour
	{
		private enum Phase : int
		{
			None,
			FadeInWait,
			Update,
			End,
		}
		
		private Phase phase = Phase.None;
		
		TransitionAnimationController controller;
		ShopController shopController;
		
		protected override void Awake ()
		{
			base.Awake();
		}

		protected override void Start ()
		{
			// The fade-in is started by OnFinshedConnecting instead.
			autoFadeInFlg = false;
			bgmId = AtomCueList.BGM_SE_VC.BGM_HOME;
			base.Start ();
			commonMenu.SetTitleLabel(JallelixStringList.Info.SHOP_TITLE);
			controller = GameObject.Find("MetaUI").GetComponent<TransitionAnimationController>();
			controller.Initialize();
			shopController = GameObject.Find("ShopRoot").GetComponent<ShopController>();
			shopController.FinishedStartConnecting += OnFinshedConnecting;
			RequestChangingScene += OnRequestChangeScene;
			phase = Phase.None;
		}
		
		protected override void Update ()
		{
			base.Update ();
			switch(phase)
			{
			case Phase.FadeInWait:
				// Checked every frame until GameManager reports no fade in progress.
				if(false == SingletonMonoBehaviour<GameManager>.Instance.IsFade())
				{
					SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);
					controller.PlayFoward();
					phase = Phase.Update;
				}
				break;
			case Phase.Update:
				
				break;
				
			}
		}
				
		/// <summary>
		/// Change scene event listener
		/// </summary>
		private void OnRequestChangeScene(string name)
		{
		}
		
		private void OnFinishedAnimation(GameObject sender)
		{
			RequestChangeScene(CancelRequestSceneName);
		}

		private void OnFinshedConnecting(GameObject sender)
		{
			SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
			phase = Phase.FadeInWait;
		}

	}
}
