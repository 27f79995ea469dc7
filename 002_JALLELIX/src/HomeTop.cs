/*
 * Runs the home screen: Awake finds the UI objects under fixed scene paths and registers tap
 * handlers, and Start launches the Process coroutine, which loads and shows the screen while the
 * container lock is on. Process waits for resources, fetches home data and then the login bonus,
 * fills badges and counters, loads the background and banner, and fades in. It then runs the
 * tutorial, login bonus dialogs, the deep link check and the battle and episode resume prompts,
 * and finally starts the news ticker, the leader greeting and the balloon. Most methods read
 * userHomeData, so they depend on it being fetched first. Every request loop shares the isRetry
 * flag, which a timeout dialog's retry callback sets to repeat the request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JALLELIX;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	/// <summary>
	/// ホーム画面.
	/// </summary>
	public class HomeTop : MetaSceneBehaviour
	{
		/// <summary>
		/// バナー家アクションタイプ.
		/// </summary>
		private enum BannerActionType
		{
			None,			///押下なし.
			/// <summary>
			/// Only this value makes LoadEventIcon enable the banner tap; each event mark's
			/// action_type is cast straight to this enum.
			/// </summary>
			Button,			///公式へのボタン.
			Num,			///Num.
		}
		
		//スクロールスピード
		[SerializeField]
		private float Speed = 0.1f;

		//情報ゲージラベル
		private UILabel informationLabel;

		//ミッションボタン NewMark
		private GameObject missionNewIcon;

		//ミッション完了回数
		private UILabel missionCompleteNum;

		//依頼ボタン NewMark
		private GameObject battleEventIcon;

		//エピソードボタン NewMark
		private GameObject episodeNewIcon;
		
		//お知らせボタン NewMark
		private GameObject newsNewIcon;
		
		//プレゼント数
		private GameObject presentNumBase;
		
		//プレゼント数
		private UILabel presentNumLabel;
		
		private UILabel memberNameLabel;


		/// <summary>
		/// Banner sprite; the TriggerButton on the same object keeps in its Tag the event_marks
		/// index that LoadEventIcon picked.
		/// </summary>
		private UI2DSprite eventIcon;

		//ブラーの背景
		private TweenColor blurAnimation;
		
		/// <summary>
		/// Balloon that holds the flavor text; hidden in Awake, shown at the end of Process and
		/// toggled by taps on the leader card.
		/// </summary>
		private AnimatorControll animatorControll;

		private int currentMessageIndex;
		
		/// <summary>
		/// The setter wraps the index: any value at or past news.Length, or below 0, becomes 0.
		/// With 3 messages, stepping from 2 gives 3, which becomes 0. It reads userHomeData, so it
		/// must not be set before home data has arrived.
		/// </summary>
		private int CurrentMessageIndex
		{
			get { return currentMessageIndex; }
			set
			{
				currentMessageIndex = value;
				// はみ出ないように制限
				if (currentMessageIndex >= userHomeData.news.Length)
				{
					currentMessageIndex = 0;
				}
				else if (currentMessageIndex < 0)
				{
					currentMessageIndex = 0;
				}
			}
		}

		//インフォの描画クリッピングサイズ.
		private float clipingSize;

		//ホームデータ
		private UserHome userHomeData = null;

		//ログインボーナスデータ
		private JALLELIX.Api.Response.UserLoginBonusList loginBonusData = null;

		//バトル再開データ
		private BattleStart battleData = null;

		/// <summary>
		/// Static, so it keeps its value when the home scene is loaded again; PlayVoice compares
		/// against it so the greeting is not repeated for the same leader.
		/// </summary>
		private static int viewMemberID = 0;

		/// <summary>
		/// Set at the end of Process only when news exist; Update scrolls the ticker only while it
		/// is true.
		/// </summary>
		private bool isUpdateNoticeLabel = false;
		
		/// <summary>
		/// Set by a successful login bonus fetch, so the greeting plays even if the leader has not
		/// changed.
		/// </summary>
		private bool isPlayVoice = false;
		
		/// <summary>
		/// Shared by every request loop. Each attempt clears it first, and only a timeout dialog's
		/// retry callback sets it again.
		/// </summary>
		private bool isRetry = false;

		private bool isFlavorWindowOpen = false;


		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// All later lookups are relative to this root, so the scene must keep these child
			// paths.
			Transform panelRoot = GameObject.Find("MetaUI/PanelRoot").transform;
			//info
			informationLabel = panelRoot.transform.FindChild("NoticeBG/ClipingPanel/InformationRoot/InformationLabel").GetComponent<UILabel>();
			// Written to the field directly, because the wrapping setter would read userHomeData
			// before it is fetched.
			currentMessageIndex = 0;
			UIPanel noticeClipingPanel = panelRoot.transform.FindChild("NoticeBG/ClipingPanel").GetComponent<UIPanel>();
			// The ticker's restart position is derived from this clipping width.
			clipingSize = noticeClipingPanel.width;
			//依頼ボタン.
			UISpriteButton btn = panelRoot.transform.FindChild("BattleButton").GetComponent<UISpriteButton>();
			// The buttons all follow the same pattern: register a tap handler and keep a reference
			// to any badge under the button.
			btn.SetTapEvent(OnBattleTap);
			//依頼ボタン　New
			battleEventIcon = btn.transform.FindChild("NewIcon").gameObject;

			btn = panelRoot.transform.FindChild("EpisodeButton").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnEpisodeTap);
			//エピソードボタン　New
			episodeNewIcon = btn.transform.FindChild("NewIcon").gameObject;
			
			btn = panelRoot.transform.FindChild("MissionButton").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnMissionTap);
			missionNewIcon = btn.transform.FindChild("NewIcon").gameObject;
			// The count label is a child of the mission NewIcon, so hiding the icon also hides the
			// count.
			missionCompleteNum = missionNewIcon.transform.FindChild("Label").gameObject.GetComponent<UILabel>();

			//お知らせボタン
			btn = panelRoot.transform.FindChild("NewsButton").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnNewsTap);

			//プレゼントボタン
			btn = panelRoot.transform.FindChild("PresentBoxButton").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnPresentBoxTap);

			TriggerButton cardBtn = panelRoot.transform.FindChild("Card").GetComponent<TriggerButton>();
			cardBtn.SetTapEvent(OnTapedLeaderButton);

			//お知らせボタン NEW
			newsNewIcon = panelRoot.transform.FindChild("NewsButton/NewIcon").gameObject;
			//プレゼント数
			presentNumBase = panelRoot.transform.FindChild("PresentBoxButton/PresentNumBase").gameObject;
			// The count label sits under its base, so deactivating the base hides the number as
			// well.
			presentNumLabel = presentNumBase.transform.FindChild("PresentNum").GetComponent<UILabel>();

			//MemberName
			memberNameLabel = panelRoot.transform.FindChild("MemberName/MemberNameLabel").GetComponent<UILabel>();

			//バナー
			eventIcon = panelRoot.transform.FindChild("NoticeBG/NoticeHead").GetComponent<UI2DSprite>();
			// The handler is registered here, but LoadEventIcon decides whether the tap is
			// enabled.
			eventIcon.GetComponent<TriggerButton>().SetTapEvent(OnTapedEventIcon);
			
			//ブラーの背景.
			blurAnimation = GameObject.Find("MetaUI/BGPanel/BG_Sprite/BG_boke").GetComponent<TweenColor>();
			
			animatorControll = panelRoot.transform.FindChild("FlavorBG").GetComponent<AnimatorControll>();
			// The balloon starts hidden until Process has finished.
			animatorControll.gameObject.SetActive(false);

		}

		/// <summary>
		///  初期化.
		/// </summary>
		protected override void Start()
		{
			// Cleared before base.Start runs; Process calls FadeIn itself once the view has been
			// filled.
			autoFadeInFlg = false;
			base.Start();
			memberNameLabel.text = GameManager.Instance.Player.FirstDeckLeader.Name;
			isUpdateNoticeLabel = false;
			isPlayVoice = false;
			
			// All loading runs in this coroutine, so the screen fills in over several frames.
			StartCoroutine(Process());
		}
		
		/// <summary>
		///  更新.
		/// </summary>
		protected override void Update()
		{
			base.Update();
			if(isUpdateNoticeLabel)
			{
				// Advances the ticker every frame once Process has enabled it.
				updateNoticeLabel(informationLabel);
			}
		}

		/// <summary>
		/// 解放.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			//周りの破棄
			if(ResourceManager.Instance != null)
			{
				// Releases what was loaded into the Home group, such as the banner sprite. The
				// background goes into a different group and is not released here.
				ResourceManager.Instance.Unload(ResourceGroup.Home);
			}
		}

		/// <summary>
		/// お知らせラベルの初期化.
		/// </summary>
		private void initializeNoticeLabel()
		{
			//更新開始位置を設定
			if (userHomeData.news.Length == 0)
			{
				// With no news the label is blanked, and the ticker never starts because Process
				// leaves the update flag false.
				informationLabel.text = string.Empty;
				return;
			}
			informationLabel.text = userHomeData.news[CurrentMessageIndex].content;
			// Steps to the next message so that the first rollover shows the second item. With a
			// single message, the index goes 0 to 1 and wraps back to 0.
			CurrentMessageIndex += 1;
		}
		
		private void PlayVoice()
		{
			// Skips the greeting when no login bonus was received and the leader is the same one
			// that greeted last time.
			if (isPlayVoice == false && viewMemberID == GameManager.Instance.Player.FirstDeckLeader.CardData.MemberID)
			{
				return;
			}
			viewMemberID = GameManager.Instance.Player.FirstDeckLeader.CardData.MemberID;
			
			MemberType memberType = (MemberType)GameManager.Instance.Player.FirstDeckLeader.CardData.MemberData.member_type_id;
			// Boss leaders always use the same cue, whatever the time of day.
			if (memberType == MemberType.Boss)
			{
				AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_TITLE_START_GENERAL2);
			}
			else
			{
				TimeSpan ts = System.DateTime.Now.TimeOfDay;
				// Uses local clock hours: from the configured DateLine hour up to 11 is morning,
				// 12 to 17 is the general cue, and any other hour, including those before
				// DateLine, is evening. At 15:30 the general cue plays.
				if (ts.Hours >= JALLELIX.Data.Master.Instance.GameConfigData.DateLine && ts.Hours < 12)
				{
					AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_TITLE_START_MORNING);
				}
				else if (ts.Hours >= 12 && ts.Hours < 18)
				{
					AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_TITLE_START_GENERAL1);
				}
				else
				{
					AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_TITLE_START_EVENING);
				}
			}
		}

		/// <summary>
		/// フレーバーテキストを設定.
		/// </summary>
		/// <param name="text"> フレーバーテキスト </param>
		private void setFlavorText(string text)
		{
			// Looked up by path on every call rather than cached.
			UILabel flavorText = GameObject.Find("MetaUI/PanelRoot/FlavorBG/FlavorText").GetComponent<UILabel>();
			flavorText.text = text;
		}

		/// <summary>
		/// ホームデータ設定.
		/// </summary>
		void SetHomeView()
		{
			//最初だけ初期化してから.
			initializeNoticeLabel();
			setFlavorText(userHomeData.serif);
			
			int presentNum = userHomeData.present_count;
			
			// When a login bonus was just fetched, its present count replaces the home count,
			// because it includes the new rewards.
			if (loginBonusData != null)
			{
				//ログインボーナスがある場合は表示で加算する
				presentNum = loginBonusData.present_count;
			}
			
			presentNumLabel.text = presentNum.ToString();
			// Zero or negative hides the whole badge.
			if (presentNum <= 0)
			{
				presentNumBase.SetActive(false);
			}
			
			//ミッションの未達成数
			if (userHomeData.mission_count <= 0)
			{
				missionNewIcon.SetActive(false);
			}
			else
			{
				//達成回数の最大数は２桁.
				int num = (userHomeData.mission_count > 99) ? 99 : userHomeData.mission_count;
				missionCompleteNum.text = num.ToString();
			}
			
			if (userHomeData.episode_count <= 0)
			{
				episodeNewIcon.SetActive(false);
			}
			
			//フレンド申請数
			commonMenu.SetFriendRequestIcon(GameManager.Instance.Player.RequestFriendNum);

			// 常に非表示になるように
			battleEventIcon.SetActive(false);
			// Hidden first, then shown only if the news is judged unread.
			newsNewIcon.SetActive(false);
			//お知らせのお知らせ更新日付を取得.
			string readNewsDateStr = GameManager.Instance.Player.ReadNewsDate;
			// No stored read date means the news has never been opened.
			if (string.IsNullOrEmpty(readNewsDateStr))
			{
				//つまり未読だから赤丸つける.
				newsNewIcon.SetActive(true);
			}
			else
			{
				//日付が取れなかったら無駄処理しない.
				DateTime baseNewsDate = new DateTime();
				// If either date fails to parse, the method returns with the icon still hidden.
				// This check comes last, so the other badges have already been applied.
				if (!DateTime.TryParse(userHomeData.notice_upd_date, out baseNewsDate))
				{
					return;
				}
				
				DateTime readNewsDate = new DateTime();
				if (!DateTime.TryParse(readNewsDateStr, out readNewsDate))
				{
					return;
				}
				
				//比較して小さい値なので
				if (baseNewsDate > readNewsDate)
				{	
					//つまり未読だから赤丸つける.
					newsNewIcon.SetActive(true);
				}
			}
		}
		
		//キャラタップしたら
		private void OnTapedLeaderButton(GameObject sender)
		{
			// Turns off the button's own sound; the voice plays only if no other voice is playing.
			sender.GetComponent<TriggerButton>().IsSePlay = false;
			
			if (AudioManager.Instance.IsVoicePlaying == false)
			{
				AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_TITLE_START_GENERAL2);
			}
			
			// Each tap flips the balloon between shown and hidden.
			isFlavorWindowOpen = !isFlavorWindowOpen;
			if(isFlavorWindowOpen)
			{
				animatorControll.gameObject.SetActive(true);
				animatorControll.PlayAnimation("BalloonAnimation");
			}
			else
			{
				// Hiding stops the animator and zeroes the widget alpha, so the balloon is fully
				// transparent when it is next activated.
				animatorControll.Animator.enabled = false;
				animatorControll.gameObject.SetActive(false);
				UIWidget widget = animatorControll.gameObject.GetComponent<UIWidget>();
				widget.alpha = 0f;
			}
		}
		
		/// <summary>
		/// 初期化処理.
		/// </summary>
		private IEnumerator Process()
		{
			// Locked for the whole sequence and released only in the last step.
			GameManager.Instance.SetEnabledLockContainer(true);
				
			CardObject card = GameObject.Find("Card").GetComponent<CardObject>();
			// The card is set up from the leader before the wait, while the resources keep
			// loading.
			card.Initialize(GameManager.Instance.Player.FirstDeckLeader.CardData);

			// リソース読み込み待ち
			while(ResourceManager.Instance.IsLoading)
			{
				yield return null;
			}

			// Home data, then the login bonus: SetHomeView needs both userHomeData and
			// loginBonusData.
			yield return StartCoroutine(GetUserHomeData_Coroutine());
			
			yield return StartCoroutine(GetLoginBonus_Coroutine());
			
			SetHomeView();

			// Needs event_marks from home data to choose the banner.
			yield return StartCoroutine(HomeLoad_Coroutine());
			
			//全てが終わったらリーダーの台詞を設定
			AudioManager.Instance.AddVoiceCueSheet(GameManager.Instance.Player.FirstDeckLeader.CardData.MemberID, AudioManager.VoiceChannel.Leader);
			GameManager.Instance.FadeIn();
			blurAnimation.PlayForward();

			// BGM starts only after the fade has finished.
			while(GameManager.Instance.IsFade())
			{
				yield return null;
			}
			
			AudioManager.Instance.PlayBGM(bgmId);

			//チュートリアルのチェック
			yield return SingletonMonoBehaviour<TutorialManager>.Instance.Execute("home01");

			//ログインボーナス
			if (loginBonusData != null)
			{
				// Shown only when the bonus was fetched on this visit.
				yield return LoginBonus_Coroutine(loginBonusData);
			}

			// ディープリンクをチェックし、必要なダイアログを表示する.
			yield return SingletonMonoBehaviour<GameManager>.Instance.CheckDeepLink();

			//戦闘とエピソードで途中終了したやつを聞く.
			yield return StartCoroutine(Resume_Coroutine());

			//お知らせ更新.
			isUpdateNoticeLabel = userHomeData.news.Length > 0;

			//ボイスプレイ
			PlayVoice();
			
			//吹き出し表示.
			animatorControll.gameObject.SetActive(true);
			animatorControll.PlayAnimation("BalloonAnimation");
			isFlavorWindowOpen = true;

			// Unlocked here at the end. If a resume prompt loaded another scene, the lock is still
			// released when that scene change returns here.
			GameManager.Instance.SetEnabledLockContainer(false);
		}

		/// <summary>
		/// リプレイ処理.
		/// </summary>
		private IEnumerator Resume_Coroutine()
		{
			// Battle is checked before episode. When no episode resume is pending, the local
			// scenario save file is deleted.
			GameStart state = GameManager.Instance.GameState;
			//戦闘のリプレイチェック.
			if (state.battle_resume_flg != 0)
			{
				yield return StartCoroutine(BattleResume_Coroutine(state));
			}
			
			//エピソードリプレイチェック.
			if (state.episode_resume_flg != 0)
			{
				yield return StartCoroutine(EpisodeResume_Coroutine(state));
			}
			else
			{
				//エピソードの再開セーブが無いのにシナリオコンテキスト消すのはアカンやつ.
				ScenarioContextAdventure.DeleteSaveDataFile();
			}
		}
		
		/// <summary>
		/// バトルリプレイ処理.
		/// </summary>
		private IEnumerator BattleResume_Coroutine(GameStart state)
		{
			if (state.battle_resume_flg != 0)
			{
				BattleResumeData resumeData = state.battle_resume_data;
				//開く.
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON,
						DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
						JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.BATTLE_RESUME_CAPTION),
						JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.BATTLE_RESUME_CONTENT));
				// Polled every frame until the player answers.
				while(!dialog.IsFinished)
				{
					yield return null;
				}
				//選択して.
				if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
				{
					BattleApi api = GetComponent<BattleApi>();
					do
					{
						isRetry = false;
						using (var req = api.ResumeBattle())
						{
							yield return req;
							if (req.IsSuccess)
							{
								battleData = req.Response;
							}
							else
							{
								// Timeouts may set isRetry inside the error handler, which repeats
								// the request.
								yield return StartCoroutine(OnErrorBattleResume(req));
							}
						}
					} while(isRetry);

					// データがあれば遷移
					if (battleData != null)
					{
						// バトルデータ設定.
						GameManager.Instance.BattleData = new BattleData(resumeData.stage_id, battleData);
						//リプレイできる時点でフレンドは0である.
						GameManager.Instance.LoadLevel("Battle", true);
					}
				}
				else
				{
					//リタイアAPI投げてセーブ削除.
					yield return StartCoroutine(BattleRetire());
				}
				// Runs after both the resume and the retire branch.
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
		}
		
		/// <summary>
		/// バトルリタイア.
		/// </summary>
		private IEnumerator BattleRetire()
		{
			BattleResumeData state = GameManager.Instance.GameState.battle_resume_data;
			BattleApi api = GetComponent<BattleApi>();
			do
			{
				isRetry = false;
				// The wave number comes from local save and defaults to 0 when none is stored.
				using (var req = api.RetireBattle(state.stage_id, LocalSave.GetInt("BattleWaveNo", 0)))
				{
					yield return req;
					if (req.IsSuccess)
					{
						// On success the deck cards are updated and the resume data deleted, and
						// then the loop exits.
						GameManager.Instance.Player.UpdateUserCards(req.Response.deck_cards);
						GameManager.Instance.DeleteBattleResumeData();
						break;
					}
					yield return StartCoroutine(OnErrorRetireBattle(req));
				}
			} while(isRetry);
		}
		
		/// <summary>
		/// エピソードリプレイ処理.
		/// </summary>
		private IEnumerator EpisodeResume_Coroutine(GameStart state)
		{
			//エピソードリプレイチェック.
			if (state.episode_resume_flg != 0)
			{
				EpisodeResumeData data = state.episode_resume_data;
				//開く.
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON,
						DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
						JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.EPISODE_RESUME_CAPTION),
						JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.EPISODE_RESUME_CONTENT));
				while(!dialog.IsFinished)
				{
					yield return null;
				}
				//選択して.
				if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
				{
					// Sets the episode to resume before loading the Episode scene.
					GameManager.Instance.Player.SetScriptFileName(data.episode_id);
					GameManager.Instance.LoadLevel("Episode", true);
				}
				else
				{
					//リタイアAPI投げてセーブ削除.
					yield return StartCoroutine(EpisodeRetire());
					// After retiring, the local scenario save is deleted and the resume flag is
					// cleared on the passed state.
					ScenarioContextAdventure.DeleteSaveDataFile();
					state.episode_resume_flg = 0;
				}		
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
		}
		
		private IEnumerator EpisodeRetire()
		{
			EpisodeResumeData state = GameManager.Instance.GameState.episode_resume_data;
			EpisodeApi api = GetComponent<EpisodeApi>();
			do
			{
				isRetry = false;
				using (var req = api.RetierEpisode(state.episode_id))
				{
					yield return req;
					if (req.IsSuccess)
					{
						break;
					}
					
					// Timeouts offer retry or a return to Title. Any other error shows the default
					// dialog, closes all dialogs and deactivates this object.
					if (req.IsTimeOut || req.IsNetworkError)
					{
						yield return req.TimeOutError(this,
							() => { isRetry = true; },
							() => {ChangeScene("Title"); this.gameObject.SetActive(false); SingletonMonoBehaviour<DialogManager>.Instance.CloseAll(); });
					}
					else
					{
						yield return req.DefaultError(this);
						SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
						//タイトルシーンに遷移.
						this.gameObject.SetActive(false);
					}
				}
			} while(isRetry);
		}

		/// <summary>
		/// ユーザーホームデータ取得.
		/// </summary>
		private IEnumerator GetUserHomeData_Coroutine()
		{
			UserApi api = GetComponent<UserApi>();
			do
			{
				isRetry = false;
				using (var req = api.GetUserHomeData())
				{
					yield return req;
					if (req.IsSuccess)
					{
						// Stores the response and copies the friend request count to the player
						// for SetHomeView.
						userHomeData = req.Response;
						
						//フレンド数.
						GameManager.Instance.Player.RequestFriendNum = userHomeData.friend_requested_count;
					}
					else if (req.IsTimeOut || req.IsNetworkError)
					{
						yield return req.TimeOutError(this,
							() => { isRetry = true; },
							() => {ChangeScene("Title"); this.gameObject.SetActive(false);});
					}
					else
					{
						yield return req.DefaultError(this);
						//タイトルシーンに遷移.
						this.gameObject.SetActive(false);
					}
				}
			} while(isRetry);
		}

		/// <summary>
		/// バトルリプレイエラー.
		/// </summary>
		private IEnumerator OnErrorBattleResume(ApiRequest<BattleStart> req)
		{
			// A timeout offers retry or Title. A server error with a stage id code shows an OK
			// dialog and then goes to Title. Other server codes and other failures show the
			// default error.
			ApiError apiError = null;
			if (req.IsTimeOut || req.IsNetworkError)
			{
				yield return req.TimeOutError(this,
					() => { isRetry = true; },
					() => {ChangeScene("Title"); });
			}
			else if (req.IsServerError)
			{
				apiError = req.Error;
				string message = string.Empty;
				string caption = string.Empty;
				string nextScene = string.Empty;
				switch (apiError.error_code)
				{
				case Api.ErrorCode.FRAUD_STAGE_ID:
				case Api.ErrorCode.INVALID_STAGE_ID:
					message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CONTENT, apiError.error_code);
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION);
					nextScene = "Title";
					break;
				default:
					yield return req.DefaultError(this);
					// Ends the handler so that the OK dialog below is not shown for codes outside
					// the switch.
					yield break;
				}
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON,
						DialogManager.DIALOG_BUTTON_TYPE.OK,
						caption,message);
				while(!dialog.IsFinished)
				{
					yield return null;
				}
				ChangeScene(nextScene);
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
			else
			{
				yield return req.DefaultError(this);
			}
		}

		/// <summary>
		/// リタイアのエラー.
		/// </summary>
		private IEnumerator OnErrorRetireBattle(ApiRequest req)
		{
			// Same branching as OnErrorBattleResume, except that the timeout's Title choice also
			// deactivates this object and closes all dialogs.
			ApiError apiError = null;
			if (req.IsTimeOut || req.IsNetworkError)
			{
				yield return req.TimeOutError(this,
					() => { isRetry = true; },
					() => {ChangeScene("Title"); this.gameObject.SetActive(false); SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();});
			}
			else if (req.IsServerError)
			{
				apiError = req.Error;
				string message = string.Empty;
				string caption = string.Empty;
				string nextScene = string.Empty;
				switch (apiError.error_code)
				{
				case Api.ErrorCode.FRAUD_STAGE_ID:
				case Api.ErrorCode.INVALID_STAGE_ID:
					message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CONTENT, apiError.error_code);
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION);
					nextScene = "Title";
					break;
				default:
					yield return req.DefaultError(this);
					yield break;
				}
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON,
						DialogManager.DIALOG_BUTTON_TYPE.OK,
						caption,message);
				while(!dialog.IsFinished)
				{
					yield return null;
				}
				ChangeScene(nextScene);
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
			else
			{
				yield return req.DefaultError(this);
			}			
		}

		/// <summary>
		/// ログインボーナス取得.
		/// </summary>
		private IEnumerator GetLoginBonus_Coroutine()
		{
			// Skipped when the stored bonus date equals the current game date, meaning the bonus
			// was already taken today.
			if (!string.IsNullOrEmpty(GameManager.Instance.Player.LoginBonusDate) &&
			    GameManager.Instance.Player.LoginBonusDate == GameManager.Instance.GameDate)
			{
				//ログインボーナス取得済
				yield break;
			}
			LoginBonusApi api = GetComponent<LoginBonusApi>();
			do
			{
				isRetry = false;
				using (var req = api.GetLoginBonus())
				{
					yield return req;
					if (req.IsSuccess)
					{
						// Stores the game date from the response so that later visits today skip
						// the request.
						loginBonusData = req.GetResponse<UserLoginBonusList>();
						GameManager.Instance.Player.LoginBonusDate = req.GameDate;
						
						isPlayVoice = true;
					}
					else if (req.IsTimeOut || req.IsNetworkError)
					{
						yield return req.TimeOutError(this,
							() => { isRetry = true; },
							() => {ChangeScene("Title"); this.gameObject.SetActive(false);});
					}
					else if (req.ErrorCode == Api.ErrorCode.RECEIVED_LOGIN_BONUS)
					{
						// Already received on the server: the date is recorded, but there is no
						// bonus data and no greeting flag.
						GameManager.Instance.Player.LoginBonusDate = req.GameDate;
					}
					else
					{
						yield return req.DefaultError(this);
						//タイトルシーンに遷移.
						this.gameObject.SetActive(false);
					}
				}
			} while (isRetry);
		}

		/// <summary>
		/// ログインボーナス監視.
		/// </summary>
		private IEnumerator LoginBonus_Coroutine(UserLoginBonusList list)
		{
			// Bonus groups are shown one after another, each waiting for its own dialog to close.
			for (int i=0; i<list.bonus.Length; ++i) {
				yield return StartCoroutine(LoginBonusDialog_Coroutine(list.bonus[i]));
			}
			
			//終わったら表示系の全消し
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
		}

		/// <summary>
		/// ログインボーナスダイアログ作成.
		/// </summary>
		private IEnumerator LoginBonusDialog_Coroutine(UserLoginBonusGroup data)
		{
			//開く.
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.LOGIN_BONUS,
					DialogManager.DIALOG_BUTTON_TYPE.OK,
					string.Empty, string.Empty);
			((LoginBonusDialog)dialog).SetUserLoginBonusList(data);
			//選択を監視
			while(!dialog.IsFinished)
			{
				yield return null;
			}
			// Closes each bonus dialog before the next group opens.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}

		/// <summary>
		/// リソース読み込み.
		/// </summary>
		private IEnumerator HomeLoad_Coroutine()
		{
			//リソースのロード要求
			ResourceManager.Instance.LoadAsync<Sprite>("bg@bg01_1", ResourceGroup.Regident);

			// The server's event marks decide between an event banner and a default member banner.
			bool isEvent = (userHomeData.event_marks.Length > 0);

			// The banner load is requested before the wait, so one loop waits for both sprites.
			string path = LoadEventIcon(isEvent);

			// リソース読み込み待ち.
			while(ResourceManager.Instance.IsLoading)
			{
				yield return null;
			}
			UI2DSprite bg = GameObject.Find("BG_Sprite").GetComponent<UI2DSprite>();
			bg.sprite2D = ResourceManager.Instance.GetResource<Sprite>("bg@bg01_1");
			// path is the key that LoadEventIcon requested, so the sprite is ready after the wait.
			eventIcon.sprite2D = ResourceManager.Instance.GetResource<Sprite>(path);
		}

		/// <summary>
		/// バナーイベントアイコンの読み込み.
		/// </summary>
		private string LoadEventIcon(bool isEvent)
		{
			string path = string.Empty;
			TriggerButton tap = eventIcon.GetComponent<TriggerButton>();
			// Disabled by default; only an event banner of the Button type turns the tap on.
			tap.Enable = false;
			if(isEvent)
			{
				EventMark[] events = userHomeData.event_marks;
				int eventCount = events.Length;
				// The integer Random.Range excludes the maximum, so the index runs from 0 to count
				// minus 1.
				int randIndex = UnityEngine.Random.Range(0, eventCount);
				// The resource key repeats the image name on both sides of "@".
				path = events[randIndex].image + "@" + events[randIndex].image;
				if((BannerActionType)(events[randIndex].action_type) == BannerActionType.Button)
				{
					//押下に反応する.
					tap.Tag = randIndex;
					// The stored index is what OnTapedEventIcon uses to look up the URL and title.
					tap.Enable = true;
				}
			}
			else
			{
				int memberCount = JALLELIX.Data.Master.Instance.GetJallelixMemberNum();
				int randIndex = UnityEngine.Random.Range(0, memberCount);
				// Default banners are numbered from 1 with two digits; an index of 4 loads
				// "home_banner_defo_05".
				path = "Meta/HomeScene/DefaultBanner/home_banner_defo_"
					+ string.Format("{0:D2}", randIndex + 1);
			}
			
			// Loaded into the Home group, which OnDestroy unloads.
			ResourceManager.Instance.LoadAsync<Sprite>(path, ResourceGroup.Home);
			
			return path;
		}

		/// <summary>
		/// ボタンのので処理.
		/// </summary>
		public void OnEpisodeTap(GameObject sender)
		{
			//エピソード一覧へ
			setNextScene("EpisodeSelect");
		}

		public void OnBattleTap(GameObject sneder)
		{
			//チャプターセレクトに飛ばす
			setNextScene("ChapterSelect");
		}
		
		/// <summary>
		/// ミッションボタンタップ.
		/// </summary>
		/// <param name="sneder"></param>
		public void OnMissionTap(GameObject sneder)
		{
			// Like the other buttons, scene changes go through setNextScene so that they wait for
			// the fade.
			setNextScene("Mission");
		}
		
		/// <summary>
		/// DialogManagerからの結果を取得するメソッド.
		/// </summary>
		/// <param name="_result">Result.</param>
		private void DialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// Either answer closes the web view dialog.
			if(_result == DialogManager.DIALOG_RESULT.YES)
			{
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
			else
			{
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
		}
		
		/// <summary>
		/// ニュースボタンをタップ.
		/// </summary>
		public void OnNewsTap(GameObject sender)
		{
			// Marks the news as read by saving the notice date both locally and on the player, so
			// the next SetHomeView finds no newer notice.
			if (newsNewIcon.activeSelf)
			{
				//NEWアイコン消す.
				LocalSave.SetString("ReadNewsDate", userHomeData.notice_upd_date);
				//返事も返してやらないと.
				GameManager.Instance.Player.ReadNewsDate = userHomeData.notice_upd_date;
				newsNewIcon.SetActive(false);
			}

			//Webviewを開く前にしたいこと.
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK,
				string.Empty,string.Empty,new Action<DialogManager.DIALOG_RESULT>(DialogResult));
			
			// Configures the web view on the dialog that was just added, which GetDialogInfo
			// returns.
			SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.News,string.Empty,string.Empty);
		}

		/// <summary>
		/// バナー押下した
		/// </summary>
		private void OnTapedEventIcon(GameObject sender)
		{
			// The Tag was set by LoadEventIcon, which only enables this tap when it stored an
			// index.
			int randIndex = (int)sender.GetComponent<TriggerButton>().Tag;
			
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK,
				string.Empty,string.Empty,new Action<DialogManager.DIALOG_RESULT>(DialogResult));
			SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.Event,userHomeData.event_marks[randIndex].value,userHomeData.event_marks[randIndex].web_title);
		}
		
		/// <summary>
		/// プレゼントボタン押下.
		/// </summary>
		/// <param name="sender">押下した.</param>
		public void OnPresentBoxTap(GameObject sender)
		{
			setNextScene("Present");
		}

		//シーン遷移実行メソッド.
		private void setNextScene(string sceneName)
		{
			//連打を防止する為、タップするとフェードが終わるまで処理させない.
			if (GameManager.Instance.IsFade())
			{
				// Taps are ignored during a fade, so repeated taps cannot start several scene
				// changes.
				return;
			}
			//フェードが終わったら次のシーンに遷移.
			GameManager.Instance.FadeOut(() => ChangeScene(sceneName));
		}


		/// <summary>
		/// 情報ゲージの更新.
		/// </summary>
		private void updateNoticeLabel(UILabel label)
		{
			// Moves left by Speed units per second, independent of frame rate.
			label.transform.Translate(-Speed * Time.deltaTime, 0, 0);

			// The label must pass its own width plus a 20-unit margin to the left before it rolls
			// back.
			int labelWidth = (label.GetComponent<UIWidget>().width + 20);

			//ロールバックの判定を設ける.
			if (label.transform.localPosition.x < -labelWidth)
			{
				//ロールバック
				// The index already points at the next message; stepping it afterwards wraps it,
				// so after the last message the ticker shows message 0 again.
				label.text = userHomeData.news[CurrentMessageIndex].content;
				CurrentMessageIndex += 1;
				// Restarts just right of the clipping area. With a 500-wide panel the label
				// restarts at 510 and scrolls until its x is below minus (width + 20).
				label.transform.localPosition = new Vector3(getNoticeLabelReStartPos(label), 0);
			}
		}

		/// <summary>
		/// lavelの再スタート地点を取得する.
		/// </summary>
		private float getNoticeLabelReStartPos(UILabel label)
		{
			// Depends only on the clipping width captured in Awake, not on the label passed in.
			return clipingSize + 10;
		}
	}
}
