/*
 * Runs a profile screen as a per-frame state machine: Awake picks a user or friend panel from the
 * scene visited before, Start fills that panel and queues sprite loads, and Update dispatches on
 * m_seq through load, fade-in, slide-in, an idle Main state, and slide-out and fade-out. The user
 * panel is filled from a server fetch, and the friend panel from cached restore data. Button
 * callbacks from the panel and the common menu act only in Main. They open a dialog and move m_seq
 * to a dialog state, whose handler polls until the dialog finishes. Network work runs in
 * coroutines that show result or error dialogs and set m_seq back to Main, so Update and the
 * coroutines both write m_seq. The card sprite is loaded into the Profile resource group and
 * unloaded on fade-out, and OnDestroy unloads that whole group.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace JALLELIX
{
	/// <summary>
	/// Scene behaviour for the profile screen. m_controller points at whichever of the two
	/// serialized ProfileController panels is active, and every later panel call goes through it.
	/// </summary>
	public class Profile : MetaSceneBehaviour
	{
		[SerializeField] private CommonMenu m_CommonMenu;
		[SerializeField] private TweenAnimationController m_TweenController;
		/// <summary>
		/// Panel for the player's own profile; the next field is the friend panel. Start calls
		/// SetType on both without a null check, so both must be assigned.
		/// </summary>
		[SerializeField] private ProfileController m_UserController;
		[SerializeField] private ProfileController m_FriendController;
		[SerializeField] private UI2DSprite m_BgSprite;
		
		/// <summary>
		/// Mode of the friend button: Release removes an existing friend and Appli sends a request.
		/// AppliDialogProc starts a server call only for Appli and Release.
		/// </summary>
		public enum APPLI_MODE
		{
			Release = 0,
			Request,
			Appli,
			Num
		}
		
		/// <summary>
		/// States polled by Update. Main and AppliConnect have no case there, so Main just waits
		/// for button callbacks. Connect's handler is empty because the name-update coroutine moves
		/// the state on.
		/// </summary>
		private enum SEQ
		{
			None = -1,
			Load = 0,
			FadeIn,
			LoadWait,
			SlideIn,
			Main,
			SlideOut,
			FadeOut,
			NameChange,
			NameChangeConfirmation,
			Connect,
			AppliDialog,
			AppliConnect,
		}
		
		/// <summary>
		/// Stays None until Start sets Load, so Update does nothing before Start has run.
		/// </summary>
		private SEQ m_seq = SEQ.None;
		private ProfileController m_controller = null;
		/// <summary>
		/// Set by OnApplicationRequest and read by AppliDialogProc. Every flow that returns to Main
		/// resets it to Appli.
		/// </summary>
		private APPLI_MODE m_request_appli_mode = APPLI_MODE.Appli;
		/// <summary>
		/// Asset path made from the card's FileName, e.g. FileName "abc" gives "card_abc@card_abc".
		/// It stays empty when there is no card, which skips both the load and the unload.
		/// </summary>
		private string m_card_file_path = string.Empty;
		/// <summary>
		/// Name typed in the input dialog, carried to the confirmation dialog and the update
		/// request. OnNameChangeRequest uses it to prefill the input dialog before clearing it.
		/// </summary>
		private string m_input_text = string.Empty;
		private InputNameDialog m_input_dialog = null;
		private DialogBase m_common_dialog = null;
		/// <summary>
		/// Server user id of the viewed friend. It is set only in friend mode, from the restore
		/// data.
		/// </summary>
		private int m_friend_id;
		/// <summary>
		/// Scene that SlideOutProc loads only when m_back_scene is false. The back button sets
		/// m_back_scene to true, which sends the screen to the previous scene instead.
		/// </summary>
		private string m_next_scene = string.Empty;
		private bool m_back_scene = false;
		private bool m_friend_flag = false;
		/// <summary>
		/// Computed once in Start from the player's cached counts. For example, 30 of 30 gives
		/// true, and with no player both counts are 0, which also gives true.
		/// </summary>
		private bool m_is_friend_max = false;
		/// <summary>
		/// True while the own-profile fetch is in flight, and cleared only on success. FadeInProc
		/// stays in FadeIn until it is false.
		/// </summary>
		private bool m_connect_flag = false;
		/// <summary>
		/// Card chosen in Start, either the first deck leader or the friend's profile card.
		/// LoadWaitProc hands it to the panel and it may be null.
		/// </summary>
		private JALLELIX.Data.Card cardData;
		
		/// <summary>
		/// Must decide the panel before Start, because Start reads m_friend_flag and m_controller.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			if(m_CommonMenu != null)
				m_CommonMenu.TapedBackButton += OnTapedBackButton;
			
			GameManager game_mgr = GameManager.Instance;
			
			string nav_scene_name = string.Empty;
			if(game_mgr != null)
				nav_scene_name = game_mgr.BeforeSceneName;
			
			// With no GameManager the name stays empty, so neither comparison is 0 and the user
			// panel is chosen.
			m_friend_flag = string.Compare(nav_scene_name, "FriendSearch") == 0 || string.Compare(nav_scene_name, "FriendList") == 0;
			if(!m_friend_flag) {
				if(m_UserController != null)
					m_UserController.gameObject.SetActive(true);
				if(m_FriendController != null)
					m_FriendController.gameObject.SetActive(false);
				m_controller = m_UserController;
			} else {
				if(m_UserController != null)
					m_UserController.gameObject.SetActive(false);
				if(m_FriendController != null)
					m_FriendController.gameObject.SetActive(true);
				m_controller = m_FriendController;
			}
			
			m_back_scene = false;
			
			m_next_scene = "MenuTop";
		}
		
		protected override void Start()
		{
			base.Start();
			
			GameManager game_mgr = GameManager.Instance;
			
			JALLELIX.Data.Player player = null;
			JALLELIX.Data.DeckMember leader = null;
			JALLELIX.Data.Card card = null;
			JALLELIX.Data.FriendRestoreData friendRestoreData = null;
			int friend_num = 0;
			int friend_max = 0;
			
			// Both panels get their type, not only the active one.
			m_UserController.SetType(ProfileController.Type.User);
			m_FriendController.SetType(ProfileController.Type.Friend);
			
			if(game_mgr != null)
				player = game_mgr.Player;
			
			// Without a player, the counts stay 0 and the leader, card and restore data stay null.
			if(player != null) {
				leader = player.FirstDeckLeader;
				friend_num = player.CurrentFirendNum;
				friend_max = player.FriendMax;
				friendRestoreData = player.FriendRestoreData;
			}
			
			if(leader != null)
				card = leader.CardData;
			
			if(!m_friend_flag) {
				// ユーザープロフィール時
				StartCoroutine(GetUserProfileApi());
			} else {
				// フレンドプロフィール時
				if(friendRestoreData != null) {
					// The friend's card replaces the leader card for the path and for cardData.
					card = friendRestoreData.ProfileCard;
					SetControllerParam(card, friendRestoreData.ProfileUserName, friendRestoreData.ProfileSupportId, friendRestoreData.ProfileUserRank, friendRestoreData.ProfileFriendNum, friendRestoreData.ProfileFriendMax, friendRestoreData.ProfileClearChapter, friendRestoreData.ProfileTotalLoginCount, friendRestoreData.ProfileLastLogin);
					// The friend button mode is set only when the viewed support id differs from
					// the player's own.
					if(m_controller != null && SingletonMonoBehaviour<GameManager>.Instance.Player.SupportID != friendRestoreData.ProfileSupportId)
						m_controller.SetApplicationMode(ConvertFriendStatusToAppliMode(friendRestoreData.ProfileFriendStatus));
					m_friend_id = friendRestoreData.ProfileUserId;
				}
			}
			
			// Built here and loaded later by LoadProc.
			if(card != null)
				m_card_file_path = "card_" + card.FileName + "@" + "card_" + card.FileName;
			
			ResourceManager resMgr = ResourceManager.Instance;
			if(resMgr != null)
				resMgr.LoadAsync<Sprite>("bg@bg01_1", ResourceGroup.Regident);
			
			if(m_controller != null) {
				// These are assigned with =, so they replace any handler set earlier on the panel.
				m_controller.TapedRegistButton = OnNameChangeRequest;
				m_controller.TapedAppliButton = OnApplicationRequest;
				m_controller.SwitchActiveObject(m_friend_flag);
			}
			
			if(m_CommonMenu != null) {
				m_CommonMenu.SetTitleLabel(JallelixStringList.Info.PROFILE_TITLE);
				m_CommonMenu.IsFooterEnabled = false;
			}
			
			// This uses the cached counts from above. RequestFriendMaxCheck reads the player's
			// counts again later.
			m_is_friend_max = friend_num >= friend_max;
			
			m_seq = SEQ.Load;
			
			cardData = card;
		}
		
		protected override void Update()
		{
			base.Update();
			
			// Each handler below is called once per frame while its state holds.
			switch(m_seq) {
			case SEQ.Load:
				LoadProc();
				break;
			case SEQ.FadeIn:
				FadeInProc();
				break;
			case SEQ.LoadWait:
				LoadWaitProc();
				break;
			case SEQ.SlideIn:
				SlideInProc();
				break;
			case SEQ.SlideOut:
				SlideOutProc();
				break;
			case SEQ.FadeOut:
				FadeOutProc();
				break;
			case SEQ.NameChange:
				NameChangeProc();
				break;
			case SEQ.NameChangeConfirmation:
				NameChangeConfirmationProc();
				break;
			case SEQ.Connect:
				ConnectProc();
				break;
			case SEQ.AppliDialog:
				AppliDialogProc();
				break;
			}
		}
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			// This releases everything in the Profile group, including the card sprite if
			// FadeOutProc never unloaded it.
			if(ResourceManager.Instance != null)
				ResourceManager.Instance.Unload(ResourceGroup.Profile);
		}
		
		/// <summary>
		/// Once no resource load is pending, this sets the background sprite, starts the fade-in
		/// and moves to FadeIn.
		/// </summary>
		private void LoadProc()
		{
			ResourceManager resMgr = ResourceManager.Instance;
			bool is_loaded = true;
			if(resMgr != null)
				is_loaded = resMgr.IsLoading == false;
			
			if(is_loaded) {
				if(m_BgSprite != null) {
					m_BgSprite.sprite2D = ResourceManager.Instance.GetResource<Sprite>("bg@bg01_1");
				}
				
				GameManager game_mgr = GameManager.Instance;
				if(game_mgr != null)
					game_mgr.FadeIn();
				
				m_seq = SEQ.FadeIn;
			}
			
			// The card load is requested on every frame spent in Load, including the frame that
			// leaves it. LoadWaitProc then waits for it.
			if(!string.IsNullOrEmpty(m_card_file_path)) {
				ResourceManager.Instance.LoadAsync<Sprite>(m_card_file_path, ResourceGroup.Profile);
			}
		}
		
		/// <summary>
		/// This waits for the fade to end and for the profile fetch to clear m_connect_flag. In
		/// friend mode no fetch runs, so the flag is already false. It then plays the tween forward
		/// and moves to LoadWait.
		/// </summary>
		private void FadeInProc()
		{
			GameManager game_mgr = GameManager.Instance;
			
			if(game_mgr != null && game_mgr.IsFade()) {
			} else {
				if(!m_connect_flag) {
					if(m_TweenController != null) {
						m_TweenController.Play(true);
					}
					m_seq = SEQ.LoadWait;
				}
			}
		}
		
		private void LoadWaitProc()
		{	
			ResourceManager resMgr = ResourceManager.Instance;
			bool is_loaded = true;
			if(resMgr != null)
				is_loaded = resMgr.IsLoading == false;
			
			if(is_loaded) {
				// The card goes to the panel only after the card sprite load is done. The value
				// passed may be null.
				m_controller.SetCardObject(cardData);
				m_seq = SEQ.SlideIn;
			}
		}
		
		private void SlideInProc()
		{
			ResourceManager resMgr = ResourceManager.Instance;
			bool is_loaded = true;
			if(resMgr != null)
				is_loaded = resMgr.IsLoading == false;
			
			// This waits for the slide-in tween to stop and for loads to end. It then enables
			// panel input and the footer and enters Main, where callbacks are accepted.
			if(m_TweenController != null && m_TweenController.IsPlay()) {
			} else {
				if(is_loaded) {
					if(m_controller != null)
						m_controller.SetEnable(true);
					if(m_CommonMenu != null)
						m_CommonMenu.IsFooterEnabled = true;
					m_seq = SEQ.Main;
				}
			}
		}
		
		private void SlideOutProc()
		{
			// The lock container is switched on if it is off, before the tween check, so it holds
			// for every frame of the slide-out.
			if(!GameManager.Instance.GetEnabledLockContainer())
				GameManager.Instance.SetEnabledLockContainer(true);
			
			if(m_TweenController != null && m_TweenController.IsPlay()) {
			} else {
				// m_back_scene picks between the previous scene and m_next_scene.
				if(!m_back_scene)
					RequestChangeScene(m_next_scene);
				else {
					RequestBeforeChangeScene();
				}
				
				m_seq = SEQ.FadeOut;
			}
		}
		
		private void FadeOutProc()
		{
			GameManager game_mgr = GameManager.Instance;
			
			// After the fade ends, the panel is cleared and the card sprite unloaded. None then
			// stops all per-frame work.
			if(game_mgr != null && game_mgr.IsFade()) {
			} else {
				if(m_controller != null)
					m_controller.Clear();
				
				if(!string.IsNullOrEmpty(m_card_file_path)) {
					ResourceManager resMgr = ResourceManager.Instance;
					if(resMgr != null)
						resMgr.Unload(m_card_file_path);
				}
				
				m_seq = SEQ.None;
			}
		}
		
		/// <summary>
		/// This polls the name input dialog. YES keeps the text and opens a YES/NO confirmation
		/// with the name formatted into its body. Any other result re-enables the panel and returns
		/// to Main.
		/// </summary>
		private void NameChangeProc()
		{
			if(m_input_dialog != null && m_input_dialog.IsFinished) {
				
				bool open_flag = false;
				if(m_input_dialog.Result == DialogManager.DIALOG_RESULT.YES) {
					m_input_text = m_input_dialog.InputText;
					m_input_dialog = null;
					open_flag = true;
				} else {
					if(m_controller != null)
						m_controller.SetEnable(true);
					
					m_input_dialog = null;
					m_common_dialog = null;
					m_request_appli_mode = APPLI_MODE.Appli;
					m_input_text = string.Empty;
					m_seq = SEQ.Main;
				}
				
				DialogManager dialogMgr = DialogManager.Instance;
				if(dialogMgr != null) {
					// The input dialog is closed in both branches, before the confirmation opens.
					dialogMgr.CloseDialog();
					if(open_flag) {
						string header = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.UPDATE_USER_NAME_DIALOG_CAPTION);
						string body = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_CONFIRMATION);
						body = string.Format(body, m_input_text);
						m_common_dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, header, body);
						m_seq = SEQ.NameChangeConfirmation;
					}
				}
			}
		}
		
		/// <summary>
		/// This polls the confirmation dialog. YES starts the update, which requires the state to
		/// still be NameChangeConfirmation.
		/// </summary>
		private void NameChangeConfirmationProc()
		{
			if(m_common_dialog != null && m_common_dialog.IsFinished) {
				DialogManager dialogMgr = DialogManager.Instance;
				if(dialogMgr != null) {
					dialogMgr.CloseDialog();
				
					if(m_common_dialog.Result == DialogManager.DIALOG_RESULT.YES) {
						ConnectUpdateNameRequest(m_input_text);
					} else {
						// Main has to be set first, because OnNameChangeRequest returns unless the
						// state is Main. The dialog then reopens prefilled with the confirmed
						// text.
						m_seq = SEQ.Main;
						OnNameChangeRequest(0);
					}
				}
			}
		}
		
		/// <summary>
		/// Nothing happens per frame here. UpdateUserNameApi sets the state back to Main on
		/// completion.
		/// </summary>
		private void ConnectProc()
		{
		}
		
		/// <summary>
		/// This polls the friend confirmation dialog. After YES the state stays AppliDialog while
		/// RequestFriendApi runs, and because m_common_dialog is nulled below, this handler then
		/// idles.
		/// </summary>
		private void AppliDialogProc()
		{
			if(m_common_dialog != null && m_common_dialog.IsFinished) {
				DialogManager dialogMgr = DialogManager.Instance;
				if(m_common_dialog.Result == DialogManager.DIALOG_RESULT.YES) {
					if(m_request_appli_mode == APPLI_MODE.Appli)
						ConnectApplicationRequest(m_friend_id);
					else if(m_request_appli_mode == APPLI_MODE.Release)
						ConnectDeleteFriend(m_friend_id);
				} else {
					m_seq = SEQ.Main;
					m_request_appli_mode = APPLI_MODE.Appli;
				}
				
				// The coroutine has already started, and it runs to its first yield before this
				// dialog is closed.
				if(dialogMgr != null)
					dialogMgr.CloseDialog();
				
				m_common_dialog = null;
			}
		}
		
		/// <summary>
		/// The guard means only the confirmation flow can start a name update.
		/// </summary>
		private void ConnectUpdateNameRequest(string user_name)
		{
			if(m_seq != SEQ.NameChangeConfirmation)
				return;
			
			m_input_text = user_name;
			
			StartCoroutine(UpdateUserNameApi(user_name));
			
			m_seq = SEQ.Connect;
		}
		
		/// <summary>
		/// Called from AppliDialogProc while the state is still AppliDialog. The delete below uses
		/// the same guard.
		/// </summary>
		private void ConnectApplicationRequest(int user_id)
		{
			if(m_seq != SEQ.AppliDialog)
				return;
			
			StartCoroutine(RequestFriendApi(user_id, false));
		}
		
		private void ConnectDeleteFriend(int user_id)
		{
			if(m_seq != SEQ.AppliDialog)
				return;
			
			StartCoroutine(RequestFriendApi(user_id, true));
		}
		
		/// <summary>
		/// This fetches the player's own profile and fills the panel. Without a UserApi component
		/// it returns before setting m_connect_flag, so the screen proceeds with only what Start
		/// set.
		/// </summary>
		private IEnumerator GetUserProfileApi()
		{
			UserApi api = GetComponent<UserApi>();
			if(api == null)
				yield break;
			
			m_connect_flag = true;
			
			// The request is sent one frame later.
			yield return null;
			
			// The request is disposed only after the success or error handling, including any
			// dialogs awaited inside it.
			using(ApiRequest<JALLELIX.Api.Response.UserProfile> req = api.GetUserProfile()) {
				yield return req;
				
				if(req != null && req.IsSuccess) {
					GetUserProfileApiSuccess(req.Response);
					m_connect_flag = false;
				} else {
					yield return GetUserProfileApiError(req);
				}
			}
		}
		
		/// <summary>
		/// The card built here only supplies name, rarity, evolution and level texts. cardData and
		/// the sprite path still come from Start.
		/// </summary>
		private void GetUserProfileApiSuccess(JALLELIX.Api.Response.UserProfile result)
		{
			if(result == null)
				return;
			
			JALLELIX.Data.Card card = new JALLELIX.Data.Card(result.user_card);
			
			string name = string.Empty;
			string support_id = string.Empty;
			int rank = 0;
			int friend_num = 0;
			// The friend count shows as 0/1 when the response has no user data or no cost data.
			int friend_max = 1;
			int clear_chaper_count = 0;
			int total_login_count = 0;
			
			JALLELIX.Api.Response.UserData user_data = result.user_data;
			JALLELIX.Api.Response.UserPlayCount user_play_count = result.user_play_count;
			
			if(user_data != null) {
				name = user_data.nickname;
				support_id = user_data.support_id;
				rank = user_data.lv;
				friend_num = user_data.friend_num;
				if(user_data.user_cost != null)
					friend_max = user_data.user_cost.max_friend_num;
			}
			
			if(user_play_count != null) {
				clear_chaper_count = user_play_count.clear_stage_count;
				total_login_count = user_play_count.total_login_count;
			}
			
			SetControllerParam(card, name, support_id, rank, friend_num, friend_max, clear_chaper_count, total_login_count, 0);
		}
		
		private IEnumerator GetUserProfileApiError(ApiRequest<JALLELIX.Api.Response.UserProfile> req) 
		{
			// Null arguments leave their fields untouched, so only clear chapter, total login and
			// last login are set to 0.
			SetControllerParam(null, null, null, null, null, null, 0, 0, 0);
			
			if(req != null) {
				int error_code = req.ErrorCode;
				if(req.IsTimeOut || req.IsNetworkError) {
					// On retry a new fetch is started, and m_connect_flag stays true meanwhile.
					yield return req.TimeOutError(this, () => { StartCoroutine(GetUserProfileApi()); });
					yield break;
				} else if(error_code == Api.ErrorCode.USER_NOT_FOUND) {
					string head = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
					string body = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.NOT_FOUND_USER_CONTENT, error_code);
					body = string.Format(body, Api.ErrorCode.USER_NOT_FOUND);
					
					DialogBase dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
					while(dialog != null && !dialog.IsFinished)
						yield return null;
					
					DialogManager.Instance.CloseDialog();
					GameManager.Instance.LoadLevel("Title", false);
					yield break;
				}
			}
			
			// Other error codes fall through to the request's default error handling.
			yield return req.DefaultError(this);
		}
		
		/// <summary>
		/// This sends the new name and hands off to the success or error coroutine, which decides
		/// the next state.
		/// </summary>
		private IEnumerator UpdateUserNameApi(string user_name)
		{
			UserApi api = GetComponent<UserApi>();
			if(api == null)
				yield break;
			
			yield return null;
			
			using(ApiRequest<JALLELIX.Api.Response.UserData> req = api.UpdateUserName(user_name)) {
				yield return req;
				
				// The player is read after the response arrives, to update or restore the cached
				// nickname.
				GameManager game_mgr = GameManager.Instance;
				JALLELIX.Data.Player player = null;
				if(game_mgr != null)
					player = game_mgr.Player;
				
				if(req != null && req.IsSuccess) {
					yield return UpdateUserNameApiSuccess(player, user_name);
				} else {
					yield return UpdateUserNameApiError(req, player, user_name);
				}
			}
		}
		
		/// <summary>
		/// This stores the name in the cached player and the panel, waits for the completion
		/// dialog, then resets all dialog fields and returns to Main.
		/// </summary>
		private IEnumerator UpdateUserNameApiSuccess(JALLELIX.Data.Player player, string user_name)
		{
			if(player != null)
				player.NickName = user_name;
			
			if(m_controller != null)
				m_controller.SetUserName(user_name);
			
			DialogManager dialogMgr = DialogManager.Instance;
			if(dialogMgr != null) {
				string header = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.INPUT_USER_NAME_DIALOG_CAPTION);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.NAME_COMPLETION_CONTENT);
				body = string.Format(body, user_name);
				DialogBase dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, header, body);
				while(dialog != null && !dialog.IsFinished)
					yield return null;
			
				if(m_controller != null)
					m_controller.SetEnable(true);
				
				dialogMgr.CloseDialog();
				
				m_input_dialog = null;
				m_common_dialog = null;
				m_request_appli_mode = APPLI_MODE.Appli;
				m_input_text = string.Empty;
				m_seq = SEQ.Main;
			}
		}
		
		/// <summary>
		/// The panel name is put back to the cached nickname, since the update failed.
		/// </summary>
		private IEnumerator UpdateUserNameApiError(ApiRequest<JALLELIX.Api.Response.UserData> req, JALLELIX.Data.Player player, string user_name)
		{
			string nick_name = string.Empty;
			if(player != null)
				nick_name = player.NickName;
			
			if(m_controller != null)
				m_controller.SetUserName(nick_name);
			
			if(req != null) {
				if(req.IsTimeOut || req.IsNetworkError) {
					// A retry sends the same name again. Cancel resets the dialog fields and
					// returns to Main like a NO.
					Action retry_callback = () => {
						StartCoroutine(UpdateUserNameApi(user_name));
					};
					
					Action cancel_callback = () => {
						if(m_controller != null)
							m_controller.SetEnable(true);
				
						m_input_dialog = null;
						m_common_dialog = null;
						m_request_appli_mode = APPLI_MODE.Appli;
						m_input_text = string.Empty;
						m_seq = SEQ.Main;
					};
					
					yield return req.TimeOutError(this, retry_callback, cancel_callback);
				} else if((req.ErrorCode == Api.ErrorCode.USER_NAME_NG_WORD) || (req.ErrorCode == Api.ErrorCode.BODY_FAILED)) {
					DialogManager dialogMgr = DialogManager.Instance;
					string head = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.NAME_REGISTRATION_CAPTION);
					string body = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.NAME_NG_ERROR_CONTENT, user_name);
					
					if(dialogMgr != null) {
						DialogBase dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
						while(dialog != null && !dialog.IsFinished)
							yield return null;
						
						dialogMgr.CloseDialog();
						
						// Main is set first so that OnNameChangeRequest is not refused.
						m_seq = SEQ.Main;
						OnNameChangeRequest(req.ErrorCode);
					}
				} else {
					yield return req.DefaultError(this);
				}
			}
		}
		
		/// <summary>
		/// A friend request (del false) checks capacity first. A delete skips that check.
		/// </summary>
		private IEnumerator RequestFriendApi(int user_id, bool del)
		{
			JALLELIX.FriendApi api = GetComponent<FriendApi>();
			if(api == null)
				yield break;
			
			yield return null;
			
			if(!del) {
				yield return RequestFriendMaxCheck();
				
				// RequestFriendMaxCheck sets Main only when the list is full, and that is the
				// signal to stop here.
				if(m_seq == SEQ.Main)
					yield break;
			}
			
			// The request is non-generic, so the response is read with GetResponse for the type
			// each branch expects.
			ApiRequest req = null;
			
			if(!del) {
				req = api.RequestFriend(user_id);
			} else {
				req = api.DeleteFriend(user_id);
			}
			
			using(req) {
				yield return req;
				
				if(req != null && req.IsSuccess) {
					JALLELIX.Api.Response.UserData from_data = null;
					// The status keeps its default of 1 for deletes, where RequestFriendApiSuccess
					// does not use it.
					int status = 1;
					
					if(del) {
						JALLELIX.Api.Response.UserFriendList from = req.GetResponse<JALLELIX.Api.Response.UserFriendList>();
						if(from != null)
							from_data = from.user_data;
					} else {
						JALLELIX.Api.Response.FriendRequestResult from = req.GetResponse<JALLELIX.Api.Response.FriendRequestResult>();
						status = from.friend_status;
					}
					
					yield return RequestFriendApiSuccess(del, from_data, status);
				} else {
					yield return RequestFriendApiError(req, user_id, del);
				}
			}
		}
		
		/// <summary>
		/// This reads the player's counts at call time. With no player both are 0, which counts as
		/// full. The limit dialog and the reset run only when a DialogManager exists.
		/// </summary>
		private IEnumerator RequestFriendMaxCheck()
		{
			DialogManager dialogMgr = DialogManager.Instance;
			GameManager game_mgr = GameManager.Instance;
			JALLELIX.Data.Player player = null;
			int friend_num = 0;
			int friend_max = 0;
			
			if(game_mgr != null)
				player = game_mgr.Player;
			
			if(player != null) {
				friend_num = player.CurrentFirendNum;
				friend_max = player.FriendMax;
			}
			
			if(friend_num >= friend_max && dialogMgr != null) {
				string head = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.FRIEND_LIMIT_CAPTION);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.FRIEND_LIMIT_CONTENT);
				DialogBase dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
				
				while(dialog != null && !dialog.IsFinished)
					yield return null;
				
				dialogMgr.CloseDialog();
				
				m_seq = SEQ.Main;
				m_request_appli_mode = APPLI_MODE.Appli;
			}
		}
		
		/// <summary>
		/// A release shows release texts, clears the helper list and, after the dialog, stores the
		/// returned user data and leaves the screen.
		/// </summary>
		private IEnumerator RequestFriendApiSuccess(bool del, JALLELIX.Api.Response.UserData data, int status)
		{
			// ダイアログ
			DialogManager dialogMgr = DialogManager.Instance;
			if(dialogMgr != null) {
				
				int head_id = JallelixStringList.Popup.FRIEND_APPLICATION_CAPTION;
				int body_id = JallelixStringList.Popup.FRIEND_APPLICATION_CONTENT;
				
				if(del)  {
					// 解除時
					head_id = JallelixStringList.Popup.FRIEND_RELEASE_CAPTION;
					body_id = JallelixStringList.Popup.FRIEND_RELEASE_CONTENT;
					GameManager.Instance.Player.ClearHelperList();
				} else {
					if(m_controller != null) {
						// Status 0 maps to Release, meaning the friendship is in place, and the
						// cached helper list is cleared.
						if(status == 0) {
							GameManager.Instance.Player.ClearHelperList();
						}
						
						// For example, status 1 switches the button to Request.
						m_controller.SetApplicationMode(ConvertFriendStatusToAppliMode(status));
					}
				}
				
				string head = JallelixStringList.GetString(JallelixStringList.Category.Popup, head_id);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, body_id);
				DialogBase dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
				
				while(dialog != null && !dialog.IsFinished)
					yield return null;
				
				dialogMgr.CloseDialog();
				
				// Main must be set before OnTapedBackButton, which only acts from Main.
				m_seq = SEQ.Main;
				if(del) {
					GameManager game_mgr = GameManager.Instance;
					JALLELIX.Data.Player player = game_mgr.Player;
					if(player != null && data != null)
						player.SetUserData(data);
					OnTapedBackButton(null);
				}
				m_request_appli_mode = APPLI_MODE.Appli;
			}
		}
		
		/// <summary>
		/// A timeout or network error offers a retry of the same call. The FRIEND_ERROR check still
		/// runs after that branch.
		/// </summary>
		private IEnumerator RequestFriendApiError(ApiRequest req, int user_id, bool del)
		{
			DialogManager dialogMgr = DialogManager.Instance;
			if(req != null && dialogMgr != null) {
				bool common_error = true;
				
				if(req.IsTimeOut || req.IsNetworkError) {
					yield return req.TimeOutError(this, () => { StartCoroutine(RequestFriendApi(user_id, del)); });
					common_error = false;
				}
				
				if(req.ErrorCode == Api.ErrorCode.FRIEND_ERROR) {
					string head = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.FRIEND_RELATED_ERROR_CAPTION);
					string body = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.FRIEND_RELATED_ERROR_CONTENT, req.ErrorCode);
					
					DialogBase dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
					while(dialog != null && !dialog.IsFinished)
						yield return null;
					
					dialogMgr.CloseDialog();
					// After the friend error dialog, the game returns to the Title scene.
					GameManager.Instance.LoadLevel("Title", false);
					common_error = false;
				}
				
				if(common_error) {
					yield return req.DefaultError(this);
				}
			}
		}
		
		/// <summary>
		/// Nullable parameters mean null leaves that panel field as it is. Friend info is set only
		/// when both counts are given, and a null card leaves the card texts.
		/// </summary>
		private void SetControllerParam(JALLELIX.Data.Card card, string user_name, string user_id, int? user_rank, int? friend_num, int? friend_max, int? clear_chapter_count, int? total_login_count, int? last_login)
		{
			if(m_controller != null) {
				if(card != null) {
					m_controller.SetCardName(card.CardName);
					m_controller.SetCardRarity(card.Rarity);
					m_controller.SetCardEvolutionStep(card.EvolutionStep);
					m_controller.SetCardLV(card.Lv);
				}
				if(user_name != null)
					m_controller.SetUserName(user_name);
				if(user_id != null)
					m_controller.SetUserID(user_id);
				if(user_rank != null)
					m_controller.SetUserRank((int)user_rank);
				if(friend_num != null && friend_max != null)
					m_controller.SetFriendInfo((int)friend_num, (int)friend_max);
				if(clear_chapter_count != null)
					m_controller.SetClearChapter((int)clear_chapter_count);
				if(total_login_count != null)
					m_controller.SetTotalLogin((int)total_login_count);
				if(last_login != null)
					m_controller.SetLastLogin((int)last_login);
			}
		}
		
		/// <summary>
		/// This maps 0 to Release, 1 to Request and 11 to Appli. Any other status also gives Appli.
		/// </summary>
		private APPLI_MODE ConvertFriendStatusToAppliMode(int status)
		{
			APPLI_MODE mode = APPLI_MODE.Appli;
			
			switch(status) {
			case 0:
				mode = APPLI_MODE.Release;
				break;
			case 1:
				mode = APPLI_MODE.Request;
				break;
			case 11:
				mode = APPLI_MODE.Appli;
				break;
			}
			
			return mode;
		}
		
		/// <summary>
		/// This acts only from Main. It plays the tween in reverse, locks the panel, and sets
		/// m_back_scene so SlideOutProc goes to the previous scene. RequestFriendApiSuccess also
		/// calls it with a null sender.
		/// </summary>
		private void OnTapedBackButton(GameObject sender)
		{
			if(m_seq != SEQ.Main)
				return;
			
			if(m_TweenController != null)
				m_TweenController.Play(false);
			
			if(m_controller != null)
				m_controller.SetEnable(false);
			
			m_seq = SEQ.SlideOut;
			m_back_scene = true;
		}
		
		/// <summary>
		/// A nonzero error_code shows the error message, and 0 shows the normal prompt. The dialog
		/// is prefilled with m_input_text before the field is cleared, so the later confirmation
		/// reads the dialog's own InputText.
		/// </summary>
		private void OnNameChangeRequest(int error_code)
		{
			if(m_seq != SEQ.Main)
				return;
			
			DialogManager dialogMgr = DialogManager.Instance;
			if(dialogMgr != null) {
				string header = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.NAME_CHANGE_CAPTION);
				string desc = string.Empty;
				if(error_code == 0) {
					desc = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_MESSAGE);
				} else if(error_code == Api.ErrorCode.USER_NAME_NG_WORD) {
					desc = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_ERROR_MESSAGE);
				} else {
					desc = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_ERROR_MESSAGE);
				}
				
				m_input_dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.INPUT_NAME, 
								DialogManager.DIALOG_BUTTON_TYPE.YES_NO, header, desc) as InputNameDialog;
				if(m_input_dialog != null)
					m_input_dialog.InputText = m_input_text;
				
				if(m_controller != null)
					m_controller.SetEnable(false);
				
				// The state changes only when a dialog was added, but the resets below run either
				// way.
				m_seq = SEQ.NameChange;
			}
			
			m_common_dialog = null;
			m_request_appli_mode = APPLI_MODE.Appli;
			m_input_text = string.Empty;
		}
		
		/// <summary>
		/// This acts only from Main. It opens a YES/NO confirmation for a request or a release, or
		/// an OK notice when the list is full.
		/// </summary>
		private void OnApplicationRequest(APPLI_MODE mode)
		{
			if(m_seq != SEQ.Main)
				return;
			
			DialogManager dialogMgr = DialogManager.Instance;
			if(dialogMgr != null) {
				GameManager game_mgr = GameManager.Instance;
				
				DialogManager.DIALOG_BUTTON_TYPE button_type = DialogManager.DIALOG_BUTTON_TYPE.YES_NO;
				
				int header_id = JallelixStringList.Popup.FRIEND_APPLICATION_CAPTION;
				int body_id = JallelixStringList.Popup.FRIEND_APPLICATION_SEND_CONTENT;
				
				// A full friend list replaces every request except a Release with an OK-only
				// notice. The body is then formatted with the viewed player's name.
				if(m_is_friend_max && mode != APPLI_MODE.Release) {
					button_type = DialogManager.DIALOG_BUTTON_TYPE.OK;
					header_id = JallelixStringList.Popup.FRIEND_APPLICATION_LIMIT_CAPTION;
					body_id = JallelixStringList.Popup.FRIEND_LIMIT_CONTENT;
				} else if(mode == APPLI_MODE.Release) {
					header_id = JallelixStringList.Popup.FRIEND_RELEASE_CAPTION;
					body_id = JallelixStringList.Popup.FRIEND_RELEASE_CONFIRMATION_CONTENT;
				}
				
				string header = JallelixStringList.GetString(JallelixStringList.Category.Popup, header_id);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, body_id);
				if(game_mgr != null && game_mgr.Player != null && game_mgr.Player.FriendRestoreData != null) {
					string user_name = game_mgr.Player.FriendRestoreData.ProfileUserName;
					body = string.Format(body, user_name);
				}
				
				m_common_dialog = dialogMgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, button_type, header, body);
			}
			
			m_seq = SEQ.AppliDialog;
			// AppliDialogProc acts on the mode stored here once the dialog finishes.
			m_request_appli_mode = mode;
		}
	}
}
