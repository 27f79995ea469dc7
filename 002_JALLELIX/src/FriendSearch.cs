/*
 * Runs the friend search scene as a per-frame state machine: load the background, fade in, slide
 * the panel in, then show an ID input dialog. When the dialog finishes, a coroutine sends the
 * entered ID to the user API while the sequence sits in SearchConnect, which Update does nothing
 * for. A found user is copied into the player's FriendRestoreData and the scene slides out to
 * Profile. A missing user, empty input or timeout shows an error dialog and reopens the input
 * dialog in Main. The back button slides out to FriendTop instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Api;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class FriendSearch : MetaSceneBehaviour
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
			SearchConnect,
		};

		/// <summary>
		/// Maximum number of digits the selected input field accepts in MainProc.
		/// </summary>
		private const int MAX_SEARCH_COUNT = 9;

		private SEQ m_seq = SEQ.None;
		/// <summary>
		/// Scene SlideOutProc uses when m_back_scene is false: MenuTop from Awake, replaced by
		/// Profile after a successful search.
		/// </summary>
		private string m_next_scene = string.Empty;
		
		[SerializeField]
		private CommonMenu m_CommonMenu = null;
		[SerializeField]
		private FriendSearchController m_controller = null;

		[SerializeField]
		private TweenAnimationController m_TweenController = null;
		[SerializeField]
		private UI2DSprite m_BgSprite = null;
		// member.
		private InputNameDialog m_input_dialog = null;
		/// <summary>
		/// When true, SlideOutProc goes to FriendTop and ignores m_next_scene.
		/// </summary>
		private bool m_back_scene = false;

		protected override void Awake()
		{
			base.Awake();
			
			if(m_CommonMenu != null)
			{
				m_CommonMenu.TapedBackButton += OnTapedBackButton;
			}

			m_input_dialog = null;
			m_back_scene = false;

			m_next_scene = "MenuTop";
		}

		protected override void Start ()
		{
			base.Start();
			
			if(m_controller != null)
			{
				m_controller.SetEnable(false);
			}
			
			ResourceManager resource_mng = SingletonMonoBehaviour<ResourceManager>.Instance;
			
			if(resource_mng != null)
			{
				// LoadProc polls the manager's loading flag and reads this sprite once loading
				// stops.
				resource_mng.LoadAsync<Sprite>("bg@bg04_1",ResourceGroup.Regident);
			}
				
			if(m_CommonMenu != null)
			{
				m_CommonMenu.SetTitleLabel(JallelixStringList.Info.FRIEND_SEARCH_TITLE);
			}

			m_seq = SEQ.Load;
		}

		#region sequence
		protected override void Update ()
		{
			// SearchConnect has no case, so nothing runs per frame while the search coroutine
			// works.
			switch(m_seq)
			{
			case SEQ.Load:		LoadProc();			break;
			case SEQ.FadeIn:	FadeInProc();		break;
			case SEQ.SlideIn:	SlideInProc();		break;
			case SEQ.Main:		MainProc();			break;
			case SEQ.SlideOut:	SlideOutProc();		break;
			case SEQ.FadeOut:	FadeOutProc();		break;
			}
		}
		private void LoadProc()
		{
			ResourceManager resource_mng = SingletonMonoBehaviour<ResourceManager>.Instance;
			// With no resource manager, loading counts as finished at once.
			bool is_finished = true;
			
			if(resource_mng != null)
			{
				is_finished = !SingletonMonoBehaviour<ResourceManager>.Instance.IsLoading;
			}

			// 個別に読み込んだ場所.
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

			// Waits for the fade started in LoadProc to end before playing the slide-in tween.
			if(game_mng!=null && game_mng.IsFade()==true)
			{
				return;
			}
			if(m_TweenController != null){
				m_TweenController.Play(true);
			}
			m_seq = SEQ.SlideIn;
		}

		private void SlideInProc()
		{
			if(m_TweenController!=null && m_TweenController.IsPlay()==true){
				return;
			}
			// The input dialog opens only after the slide-in tween stops playing.
			StartSearchDialog();

			m_seq = SEQ.Main;
		}

		private void MainProc()
		{
			if(m_input_dialog!=null && m_input_dialog.IsFinished==true){
				DialogManager dialog_mng = SingletonMonoBehaviour<DialogManager>.Instance;
				
				// Order matters: StartCoroutine runs the search up to its first yield right away,
				// and that is where it reads the dialog's InputText, so it must start before
				// m_input_dialog is cleared below.
				StartCoroutine(SearchUserDataApi());
			
				if(dialog_mng != null)
				{
					dialog_mng.CloseDialog();
				}
				
				if(m_controller != null)
				{
					m_controller.SetEnable(false);
				}

				m_input_dialog = null;
				m_seq = SEQ.SearchConnect;
			}else
			{
				GameManager game_mng = SingletonMonoBehaviour<GameManager>.Instance;

				// フェード中はダイアログを閉じる.
				if(game_mng != null && game_mng.IsFade()==true)
				{
					DialogManager dialog_mng = SingletonMonoBehaviour<DialogManager>.Instance;
					
					if(dialog_mng != null)
					{
						dialog_mng.CloseDialog();
					}
				}
				
				// 入力制限(無理)
				if(UIInput.selection!=null) {
					// Applied every frame to whichever UIInput is selected, not only the dialog's:
					// at most 9 characters, a number pad keyboard, and a validator that passes '0'
					// to '9' and returns (char)0 for any other character.
					UIInput.selection.characterLimit = MAX_SEARCH_COUNT;
					UIInput.selection.keyboardType   = UIInput.KeyboardType.NumberPad;
					UIInput.selection.onValidate     = delegate(string text, int charIndex, char addedChar){
						if(('0'<=addedChar && addedChar<='9')==true) {
							return addedChar;
						}
						return (char)0;
					};
				}
			}
		}
		
		private void SlideOutProc()
		{
			// 戻るときにタップをロックする.
			if(SingletonMonoBehaviour<GameManager>.Instance.GetEnabledLockContainer()==false) {
				// Set on the first SlideOut frame; later frames skip the call while the lock is
				// already on.
				SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(true);
			}

			if(m_TweenController!=null && m_TweenController.IsPlay()==true){
				return;
			}

			// Example: after a successful search m_back_scene is false and m_next_scene is
			// Profile; after the back button m_back_scene is true and the scene becomes FriendTop.
			if(m_back_scene==false) {
				RequestChangeScene(m_next_scene);
			}else {
				RequestChangeScene("FriendTop");
			}

			m_seq = SEQ.FadeOut;
		}

		/// <summary>
		/// Resting state after the scene change request; nothing runs per frame.
		/// </summary>
		private void FadeOutProc()
		{
		}
		#endregion

		private void StartSearchDialog()
		{
			DialogManager dialog_mng = SingletonMonoBehaviour<DialogManager>.Instance;

			if(m_controller != null)
			{
				m_controller.SetEnable(true);
			}

			if(dialog_mng != null)
			{
				string title_text  = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.FRIEND_SEARCH_CAPTION);
				string prompt_text = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.FRIEND_ID_INPUT_CONTENT, string.Empty);
				
				// サーポートIDを入力するダイアログ.
				m_input_dialog = dialog_mng.AddDialog( DialogManager.DIALOG_TYPE.INPUT_NAME, DialogManager.DIALOG_BUTTON_TYPE.OK, title_text, string.Empty, null, false ) as InputNameDialog;
				// The cast leaves m_input_dialog null if the manager returns another dialog type,
				// and MainProc then never starts a search.
				if(m_input_dialog != null)
				{
					m_input_dialog.SetPromptMessage(prompt_text);
				}
			}
		}

		IEnumerator SearchUserDataApi()
		{
			// Looks for UserApi on this same GameObject; without it the coroutine ends with
			// nothing sent.
			UserApi api = GetComponent<UserApi>();
			
			if(api == null)
			{
				yield break;
			}

			string support_id = string.Empty;
			
			if(m_input_dialog != null)
			{
				support_id = m_input_dialog.InputText;
			}
			// Debug時の対処.
			if(string.IsNullOrEmpty(support_id)==true) {
				// なにもしない時間を設ける.
				yield return null;
				// An empty ID waits one frame, then shows the same message pair used for a
				// user-not-found response and returns to the input dialog.
				yield return SearchUserDataApiErrorRetry(20,21,string.Empty);
				yield break;
			}

			// The request is yielded to wait for completion and disposed when the block exits, on
			// either outcome.
			using(ApiRequest<Friend> req = api.SearchUserData(m_input_dialog.InputText))
			{
				yield return req;
				
				if(req != null && req.IsSuccess == true)
				{
					SearchUserDataApiSuccess(req.Response);
				}else
				{
					yield return SearchUserDataApiError(req);
				}
			}
		}

		/// <summary>
		/// Saves the profile, then slides out toward Profile; this and the retry path are the only
		/// places that move m_seq on from SearchConnect.
		/// </summary>
		void SearchUserDataApiSuccess(Friend result)
		{
			// 取得したデータをゲームマネージャに保存.
			GameManager game_mgr = SingletonMonoBehaviour<GameManager>.Instance;
			
			JALLELIX.Data.Player player_data = null;
			
			if(game_mgr != null)
			{
				player_data = game_mgr.Player;
			}
			
			if(player_data != null)
			{
				OnFriendSearchApiSuccess(result,player_data.FriendRestoreData);
			}

			if(m_TweenController != null)
			{
				m_TweenController.Play(false);
			}
			
			if(m_controller != null)
			{
				m_controller.SetEnable(false);
			}

			m_input_dialog = null;
			m_back_scene = false;
			m_next_scene = "Profile";
			m_seq = SEQ.SlideOut;
		}

		IEnumerator SearchUserDataApiError(ApiRequest<Friend> req)
		{
			if(req != null)
			{
				// Timeouts and network errors share one message pair, USER_NOT_FOUND gets the pair
				// also used for empty input, and any other code goes to the request's DefaultError
				// without setting m_seq back to Main.
				bool time_out   = req.IsTimeOut || req.IsNetworkError;
				int error_code  = req.ErrorCode;
				
				if(time_out)
				{
					yield return SearchUserDataApiErrorRetry(1,4,string.Empty);
				}
				else if(error_code == Api.ErrorCode.USER_NOT_FOUND)
				{
					yield return SearchUserDataApiErrorRetry(20,21,string.Empty);
				}
				else
				{
					yield return req.DefaultError(this);
				}
			}
		}

		// エラーの場合は再度 サポートID入力ダイアログ に戻る.
		IEnumerator SearchUserDataApiErrorRetry(int head_id, int body_id,string error_code)
		{
			// head_id and body_id index the Error category of the string list; a non-empty
			// error_code fills the body's format placeholder, and every caller in this class
			// passes an empty one.
			DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;

			if(dialog_mgr != null)
			{
				string head = JallelixStringList.GetString(JallelixStringList.Category.Error, head_id);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Error, body_id);
				
				if(string.IsNullOrEmpty(error_code) == false)
				{
					body = string.Format(body,error_code);
				}
				
				DialogBase dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);

				// Polls each frame until the error dialog is finished; a null dialog skips the
				// wait.
				while(dialog != null && dialog.IsFinished == false)
				{
					yield return null;
				}
				
				dialog_mgr.CloseDialog();
				
				// Reopening the input dialog stores a new m_input_dialog, so MainProc waits for
				// fresh input.
				StartSearchDialog();
			}
			
			// Runs even without a dialog manager, in which case Main has no dialog to wait for.
			m_seq = SEQ.Main;
		}

		void OnTapedBackButton(GameObject sender)
		{
			// 遷移中は反応しない.
			if(m_seq != SEQ.Main)
			{
				return ;
			}

			// Because only Main passes, taps during loading, the search request or the slide-out
			// are ignored; the open input dialog is closed before sliding out.
			DialogManager dialog_mng = SingletonMonoBehaviour<DialogManager>.Instance;

			if(dialog_mng != null)
			{
				dialog_mng.CloseDialog();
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

		// 検索結果をプロフィール表示用データに保存.
		void OnFriendSearchApiSuccess(Friend result, JALLELIX.Data.FriendRestoreData data)
		{
			if(result != null)
			{
				// Missing parts fall back to defaults: nickname "test", friend max 1, other
				// numbers 0, an empty support ID and a null card. Example: user_data without
				// user_cost stores its nickname and level with ProfileFriendMax 1.
				UserProfile profile = result.friend_profile;
				UserData user_data = null;
				UserPlayCount play_count = null;
				JALLELIX.Data.Card card = null;
				string user_name = "test";
				string support_id = string.Empty;
				int user_id = 0;
				int user_rank = 0;
				int friend_num = 0;
				int friend_max = 1;
				int clear_chapter = 0;
				int total_login_count = 0;
				int last_login = 0;
				// Taken from the result itself, so it is stored even when the profile is null.
				int friend_status = result.friend_status;

				if(profile != null)
				{
					user_data = profile.user_data;
					play_count = profile.user_play_count;
					card = new JALLELIX.Data.Card(profile.user_card);
					last_login = profile.last_login_time;
				}

				if(user_data != null)
				{
					user_name = user_data.nickname;
					support_id = user_data.support_id;
					user_id = user_data.user_id;
					user_rank = user_data.lv;
					friend_num = user_data.friend_num;
					if(user_data.user_cost != null)
					{
						friend_max = user_data.user_cost.max_friend_num;
					}
				}

				if(play_count != null)
				{
					clear_chapter = play_count.clear_stage_count;
					total_login_count = play_count.total_login_count;
				}

				// Nothing is stored when the player has no FriendRestoreData; FriendTop creates a
				// new one in its Start.
				if(data != null)
				{
					data.ProfileUserName = user_name;
					data.ProfileSupportId = support_id;
					data.ProfileCard = card;
					data.ProfileUserId = user_id;
					data.ProfileUserRank = user_rank;
					data.ProfileFriendNum = friend_num;
					data.ProfileFriendMax = friend_max;
					data.ProfileClearChapter = clear_chapter;
					data.ProfileTotalLoginCount = total_login_count;
					data.ProfileLastLogin = last_login;
					data.ProfileFriendStatus = friend_status;
				}
			}
		}
	}
}
