/*
 * Runs the friend menu scene: it loads the background, fades and slides in, then waits for one of
 * the controller's buttons, each of which slides out to another scene. On entry it replaces the
 * player's FriendRestoreData with a new object, which the list buttons tag with a list type and
 * FriendSearch fills with a profile. A request-count call starts alongside loading and holds the
 * scene at FadeIn until it succeeds, marking the Check button when requests are pending. Main has
 * no per-frame work; the button callbacks move the sequence on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Api;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class FriendTop : MetaSceneBehaviour
	{
		// state.
		private enum SEQ
		{
			None = -1,
			Load,
			FadeIn,
			SlideIn,
			Main,
			SlideOut,
			FadeOut,
		};

		private SEQ m_seq = SEQ.None;
		private string m_next_scene = string.Empty;

		[SerializeField]
		private CommonMenu m_CommonMenu = null;
		[SerializeField]
		private FriendTopController m_controller = null;

		[SerializeField]
		private TweenAnimationController m_TweenController = null;
		[SerializeField]
		private UI2DSprite m_BgSprite = null;

		private bool m_back_scene = false;
		/// <summary>
		/// True while the request-count call is pending; FadeInProc does not start the slide-in
		/// until it is false, and only a successful response clears it.
		/// </summary>
		private bool m_connect_flag  = false;
		
		protected override void Awake()
		{
			base.Awake();
			
			if(m_CommonMenu != null)
			{
				m_CommonMenu.TapedBackButton += OnTapedBackButton;
			}

			m_back_scene = false;

			m_next_scene = "MenuTop";
		}

		protected override void Start()
		{
			base.Start();
			
			GameManager game_mng = SingletonMonoBehaviour<GameManager>.Instance;
			
			if(game_mng != null && game_mng.Player != null)
			{
				// A new object on every entry drops any list type or profile saved by an earlier
				// visit.
				game_mng.Player.FriendRestoreData = new JALLELIX.Data.FriendRestoreData();
			}
			
			if(m_controller != null)
			{
				m_controller.SetEnable(false);
				// Callbacks are assigned, not added, so each replaces any earlier handler on the
				// controller.
				m_controller.TapedPrivilegeButton = OnTapedPrivilegeButton;
				m_controller.TapedSearchButton    = OnTapedSearchButton;
				m_controller.TapedListButton      = OnTapedListButton;
				m_controller.TapedCheckButton     = OnTapedCheckButton;
			}

			ResourceManager resource_mng = SingletonMonoBehaviour<ResourceManager>.Instance;
			
			if(resource_mng != null)
			{
				resource_mng.LoadAsync<Sprite>("bg@bg04_1",ResourceGroup.Regident);
			}
				
			if(m_CommonMenu != null)
			{
				m_CommonMenu.SetTitleLabel(JallelixStringList.Info.FRIEND_TOP_TITLE);
				m_CommonMenu.IsFooterEnabled = false;
			}
			
			// StartCoroutine runs up to the first yield at once, so m_connect_flag is already true
			// before LoadProc can reach FadeIn.
			StartCoroutine(getFriendRequestCount());

			m_seq = SEQ.Load;
		}

		protected override void Update()
		{
			// No Main case: Main only waits for button callbacks.
			switch(m_seq)
			{
			case SEQ.Load:		LoadProc();			break;
			case SEQ.FadeIn:	FadeInProc();		break;
			case SEQ.SlideIn:	SlideInProc();		break;
			case SEQ.SlideOut:	SlideOutProc();		break;
			case SEQ.FadeOut:	FadeOutProc();		break;
			}
		}

		private void LoadProc()
		{
			ResourceManager resource_mng = SingletonMonoBehaviour<ResourceManager>.Instance;
			bool is_finished = true;
			
			if(resource_mng != null)
			{
				is_finished = !SingletonMonoBehaviour<ResourceManager>.Instance.IsLoading;
			}
		
			if(is_finished == true)
			{
				if(m_BgSprite != null)
				{
					m_BgSprite.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>("bg@bg04_1");
				}

				GameManager game_mng = SingletonMonoBehaviour<GameManager>.Instance;
				
				if(game_mng != null)
				{
					game_mng.FadeIn();
				}
				m_seq = SEQ.FadeIn;
			}
		}

		private void FadeInProc()
		{
			GameManager game_mng = SingletonMonoBehaviour<GameManager>.Instance;

			if(game_mng!=null && game_mng.IsFade()==true)
			{
				return;
			}

			// Example: if the fade ends first, this check repeats every frame until the count
			// response clears the flag.
			if(m_connect_flag == false){
				if(m_TweenController != null){
					m_TweenController.Play(true);
				}
				m_seq = SEQ.SlideIn;
			}
		}

		private void SlideInProc()
		{
			if(m_TweenController!=null && m_TweenController.IsPlay()==true){
				return;
			}
			
			if(m_controller != null)
			{
				// Input is enabled and the footer, hidden in Start, is shown only after the
				// slide-in tween stops.
				m_controller.SetEnable(true);
			}
			if(m_CommonMenu != null)
			{
				m_CommonMenu.IsFooterEnabled = true;
			}

			m_seq = SEQ.Main;
		}

		private void SlideOutProc()
		{
			// 戻るときにタップをロックする.
			if(SingletonMonoBehaviour<GameManager>.Instance.GetEnabledLockContainer()==false) {
				SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(true);
			}
			
			if(m_TweenController!=null && m_TweenController.IsPlay()==true){
				return;
			}

			// The back and privilege taps both set m_back_scene and lead to MenuTop; the other
			// buttons choose m_next_scene.
			if(m_back_scene==false) {
				RequestChangeScene(m_next_scene);
			}else {
				RequestChangeScene("MenuTop");
			}

			m_seq = SEQ.FadeOut;
		}

		private void FadeOutProc()
		{
		}

		IEnumerator getFriendRequestCount()
		{
			FriendApi api = GetComponent<FriendApi>();

			if(api == null) {
				yield break;
			}

			m_connect_flag = true;

			yield return null;
			
			using(ApiRequest<FriendRequestCount> req = api.GetFriendRequestCount())
			{
				yield return req;
				
				if(req!=null && req.IsSuccess == true)
				{
					FriendRequestCount res = req.Response;
					if(res != null) {
						// Any count above zero only marks the Check button; the number itself is
						// not shown here.
						if(res.request_count > 0) {
							if(m_controller != null)
							{
								m_controller.SetButtonMark(FriendTopController.BUTTON_TYPE.Check,true);
							}
						}
					}
					m_connect_flag = false;
				}else
				{
					if(req != null) {
						// Timeouts and network errors pass a callback that starts a new copy of
						// this coroutine, and m_connect_flag stays true meanwhile.
						if(req.IsTimeOut || req.IsNetworkError) {
							yield return req.TimeOutError(this,()=>{
								StartCoroutine(getFriendRequestCount());	///< retry.
							});
						}
						else {
							yield return req.DefaultError(this);
						}
					}
				}
			}
		}

		private void OnTapedBackButton(GameObject sender)
		{
			// 遷移中は反応しない.
			if(m_seq != SEQ.Main)
			{
				return ;
			}
			
			if(m_TweenController != null)
			{
				m_TweenController.Play(false);
			}
			
			if(m_controller != null)
			{
				m_controller.SetEnable(false);
			}
			
			m_seq = SEQ.SlideOut;
			m_back_scene = true;
		}

		private void OnTapedPrivilegeButton(GameObject sender)
		{
			// 遷移中は反応しない.
			if(m_seq != SEQ.Main)
			{
				return ;
			}

			// Same exit as the back button: m_back_scene true sends SlideOutProc to MenuTop.
			if(sender != null)
			{
				if(m_TweenController != null)
				{
					m_TweenController.Play(false);
				}
				
				if(m_controller != null)
				{
					m_controller.SetEnable(false);
				}
				
				m_seq = SEQ.SlideOut;
				m_back_scene = true;
			}
		}

		private void OnTapedSearchButton(GameObject sender)
		{
			// 遷移中は反応しない.
			if(m_seq != SEQ.Main)
			{
				return ;
			}
			
			if(sender != null)
			{
				if(m_TweenController != null)
				{
					m_TweenController.Play(false);
				}
				
				if(m_controller != null)
				{
					m_controller.SetEnable(false);
				}
				
				m_seq = SEQ.SlideOut;
				m_back_scene = false;
				m_next_scene = "FriendSearch";
			}
		}

		private void OnTapedListButton(GameObject sender)
		{
			// 遷移中は反応しない.
			if(m_seq != SEQ.Main)
			{
				return ;
			}
			
			if(sender != null)
			{
				GameManager game_mng = SingletonMonoBehaviour<GameManager>.Instance;
				JALLELIX.Data.FriendRestoreData data = null;
				
				if(game_mng != null && game_mng.Player != null)
				{
					data = game_mng.Player.FriendRestoreData;
				}

				// The list type goes into the restore data created in Start before the scene
				// changes to FriendList.
				if(data != null)
				{
					data.ListType = FriendList.TYPE.List;
				}

				if(m_TweenController != null)
				{
					m_TweenController.Play(false);
				}
				
				if(m_controller != null)
				{
					m_controller.SetEnable(false);
				}
				
				m_seq = SEQ.SlideOut;
				m_back_scene = false;
				m_next_scene = "FriendList";
			}
		}

		private void OnTapedCheckButton(GameObject sender)
		{
			// 遷移中は反応しない.
			if(m_seq != SEQ.Main)
			{
				return ;
			}
			
			if(sender != null)
			{
				GameManager game_mng = SingletonMonoBehaviour<GameManager>.Instance;
				JALLELIX.Data.FriendRestoreData data = null;
				
				if(game_mng != null && game_mng.Player != null)
				{
					data = game_mng.Player.FriendRestoreData;
				}
				
				if(data != null)
				{
					// Same FriendList scene as the list button, told apart only by the Confirm
					// list type.
					data.ListType = FriendList.TYPE.Confirm;
				}

				if(m_TweenController != null)
				{
					m_TweenController.Play(false);
				}
				
				if(m_controller != null)
				{
					m_controller.SetEnable(false);
				}
				
				m_seq = SEQ.SlideOut;
				m_back_scene = false;
				m_next_scene = "FriendList";
			}
		}
	}
}
