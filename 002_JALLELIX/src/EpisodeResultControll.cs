/*
 * Drives the episode result screen as a step machine run from Update. After startWaitTime it
 * stamps the clear rank, and after stampWaitTime it slides in the reward window. Reward icons then
 * appear one per openInterval, pausing on a weapon-card dialog for each newly gained card, before
 * the next button shows. Awake reads the result from the player data, builds hidden reward icons
 * and loads the character's Live2D model, which frames in once loaded. mStep and waitTime are
 * shared by all steps, and presentObjList, newList and openBoxStep index the rewards in parallel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Data;


namespace JALLELIX
{
	// ==============================
	// メインクラス :EpisodeResultControll
	// ==============================
	public class EpisodeResultControll : JallelixBehaviour
	{
		/// <summary>
		/// 切り替わるフェーズ
		/// </summary>
		private enum STEP {
			/// <summary>
			/// The usual order is INIT, STAMP_IN (set by StampIn), WINDOW_IN (WindowIn), BOX_OPEN
			/// (EndInTween) and then BOX_OPEN_END and WAIT. BOX_OPEN alternates with REWARD_DIALOG
			/// for new cards.
			/// </summary>
			INIT = 0,
			STAMP_IN,
			STAMP_ANIM,
			WINDOW_IN,
			BOX_OPEN,
			REWARD_DIALOG,
			BOX_FULLOPEN,
			BOX_OPEN_END,
			WAIT,
			END,
			ANIM_WAIT,
			NUM
		};

		private enum CLEAR_TYPE
		{
			/// <summary>
			/// Numbered like the server's result value. SetResultData turns every value except 2
			/// into GOOD.
			/// </summary>
			DEFAULT = 0,
			GOOD = 1,
			VERY_GOOD = 2
		};
		[SerializeField]
		[Header("エピソードタイトル")]
		private UILabel titleLabel;

		[SerializeField]
		[Header("tween時間")]
		private float tweenTime = 0.5f;

		[Header("プレゼントルート")]
		[SerializeField]
		private GameObject presentRootObj;
	
		[SerializeField]
		[Header("スタンプルート")]
		private GameObject stampRootObj;

		[Header("スタンプオブジェクト")]
		[SerializeField]
		private GameObject stampObj;

		[SerializeField]
		[Header("クリアタイプ")]
		private CLEAR_TYPE clearType = CLEAR_TYPE.GOOD;

		/// <summary>
		/// Index 0 is the GOOD stamp and index 1 the VERY_GOOD stamp, so StampIn needs both
		/// entries.
		/// </summary>
		[SerializeField]
		[Header("スタンププレハブ")]
		private List<GameObject> stampPrefabList = new List<GameObject>();

		[SerializeField]
		[Header("開始時待機時間")]
		private float startWaitTime = 1.0f;

		[SerializeField]
		[Header("スタンプからの待機時間")]
		private float stampWaitTime = 2.0f;

	
		[SerializeField]
		[Header("プレゼントアイコン整列グリッド")]
		private GameObject presentGridObj;
	
		[Header("報酬アイコンプレハブ")]
		[SerializeField]
		private GameObject rewardIconPrefab;

		/// <summary>
		/// Filled by SetResultData. Entry i pairs with newList[i] and is revealed when openBoxStep
		/// reaches i.
		/// </summary>
		[Header("表示するプレゼント")]
		[SerializeField]
		private List<GameObject> presentObjList = new List<GameObject>();

		[Header("プレゼントボックスの開くインターバル")]
		[SerializeField]
		private float openInterval = 0.5f;
	
		[Header("次へ")]
		[SerializeField]
		private GameObject nextButtonObj;
	
		[SerializeField]
		[Header("Live2D")]
		private GameObject live2DTexture;
	
		[SerializeField]
		[Header("キャラクタ位置")]
		private Vector3 charaPosition = new Vector3(-120f, -100f, 0f);

		[Header("Live2Dのフレームイン時間")]
		[SerializeField]
		private float charaFrameInTime = 0.3f;
	
		private STEP mStep;

		/// <summary>
		/// Index of the next reward to reveal.
		/// </summary>
		private int openBoxStep;	// 開いたボックスの数

		/// <summary>
		/// Adds up Time.deltaTime within a step and is reset to zero on each timed transition.
		/// </summary>
		private float waitTime;	// 時間待たせるのに使います
	
		/// <summary>
		/// True where the matching prize has new_flg 1.
		/// </summary>
		private List<bool> newList = new List<bool>();

		public GameObject Live2DTexture
		{
			get{
				return live2DTexture;
			}
		}
	
		private JALLELIX.Api.Response.UserEpisodeResult data;
	
		private int memberID;

		private RewardBase reward;

		// ==============================
		// AwakeOverride
		// ==============================
		protected override void Awake ()
		{
			base.Awake();
		
			mStep = STEP.INIT;
		
			// The episode result must already be stored on the player before this scene wakes, and
			// its user data is applied to the player.
			data = GameManager.Instance.Player.EpisodeResult;
			GameManager.Instance.Player.SetUserData(data.user);
			
			
			// The reward window and next button start hidden, and WindowIn and BOX_OPEN_END reveal
			// them.
			presentRootObj.SetActive(false);
			nextButtonObj.SetActive(false);
		
			// 結果画面のデータを設定
			SetResultData();
		}

	
		// ==============================
		// UpdateOverride
		// ==============================
		protected override void Update ()
		{
			switch(mStep){
			case STEP.INIT:
				// waitTime is not reset here. StampIn zeroes it so the next step counts from the
				// stamp.
				waitTime += Time.deltaTime;
				if(waitTime >= startWaitTime){
					StampIn();
				}

				break;
			case STEP.STAMP_IN:
				waitTime += Time.deltaTime;
				// Counts from the StampIn reset. With the default 2.0 s, the window slides in 2 s
				// after the stamp.
				if(waitTime >= stampWaitTime){
					WindowIn();
				}
				break;
			// Waits for the window tween's EndInTween callback.
			case STEP.WINDOW_IN:
				break;
			case STEP.BOX_OPEN:
				// 宝箱開ける
				BoxOpen();
				break;
			case STEP.REWARD_DIALOG:
				
				break;
			case STEP.BOX_FULLOPEN:
				// Reached when the player taps during BOX_OPEN. It skips straight to showing the
				// next button, and any rewards not yet revealed stay hidden.
				mStep = STEP.BOX_OPEN_END;
				break;
			case STEP.BOX_OPEN_END:
				// 全て開けたら
				nextButtonObj.SetActive(true);
				mStep = STEP.WAIT;
				break;
			case STEP.WAIT:
				break;
			case STEP.END:
				break;
			}
		}
	
		/// <summary>
		/// Maps the clear type to a stamp prefab index. GOOD and any unlisted type give 0, and
		/// VERY_GOOD gives 1.
		/// </summary>
		private void StampIn(){
			// クリアランク表示
			int rank = 0;
			switch(clearType){
			case CLEAR_TYPE.GOOD:
				rank = 0;
				break;
			case CLEAR_TYPE.VERY_GOOD:
				rank = 1;
				break;
			}

			GameObject stamp = Instantiate(stampPrefabList[rank]);
			// Parented first, then given a zero local position and unit scale so it sits exactly
			// on the stamp root.
			stamp.transform.parent = stampRootObj.transform;
			stamp.transform.localPosition = Vector3.zero;
			stamp.transform.localScale = Vector3.one;
			stamp.SetActive(true);
			stampObj = stamp;

			// 演出終了時にSEを鳴らす
			switch(clearType){
			case CLEAR_TYPE.GOOD:
				// The GOOD prefab needs a TweenAlpha and the VERY_GOOD prefab a TweenColor.
				// EventDelegate.Set replaces the onFinished list with StampSE.
				EventDelegate.Set(stampObj.GetComponent<TweenAlpha>().onFinished, StampSE);
				break;
			case CLEAR_TYPE.VERY_GOOD:
				EventDelegate.Set(stampObj.GetComponent<TweenColor>().onFinished ,StampSE);
				break;
			}
		
			waitTime = 0.0f;
			mStep = STEP.STAMP_IN;
		}
	
		// ==============================
		/// <summary>
		/// Stamp script end event.
		/// </summary>
		// ==============================	
		public void StampSE()
		{
			// Runs when the stamp tween finishes. It starts the character motion and plays the
			// sound for the rank.
			CharaMotion ();
			switch(clearType){
			case CLEAR_TYPE.GOOD:
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_RESULT_01);
				break;
			case CLEAR_TYPE.VERY_GOOD:
				// The member's voice cue sheet is added before the voice is played. memberID
				// indexes MemberList and comes from the episode master.
				SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(GameManager.Instance.Player.MemberList[memberID].ID, AudioManager.VoiceChannel.Leader);
				SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_EP_PERFECT, GameManager.Instance.Player.MemberList[memberID].ID);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_RESULT_02);
				break;
			}
		}

		private void WindowIn(){
			presentRootObj.SetActive(true);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_RESULT_WINDOW);

			Hashtable hash = new Hashtable();
			// MoveFrom slides the window in from local x = 380 to its placed position. EndInTween
			// then switches to BOX_OPEN.
			hash.Add ("x", 380);
			hash.Add ("time", tweenTime);
			hash.Add ("easetype", iTween.EaseType.easeOutCubic);
			hash.Add ("islocal", true);
			hash.Add ("oncomplete", "EndInTween");
			hash.Add ("oncompletetarget", gameObject);
			iTween.MoveFrom (presentRootObj, hash);
		
			waitTime = 0.0f;
			mStep = STEP.WINDOW_IN;
		}

		// ==============================
		/// <summary>
		/// ボックスの開く
		/// </summary>
		// ==============================
		private void BoxOpen()
		{
			// Called every frame during BOX_OPEN, and handles at most one reward per interval. For
			// example, with openInterval 0.5 and three rewards, icons appear at about 0.5, 1.0 and
			// 1.5 s, and BOX_OPEN_END follows at about 2.0 s.
			waitTime += Time.deltaTime;
			if(waitTime >= openInterval){

				if(openBoxStep < presentObjList.Count){

					reward = presentObjList[openBoxStep].GetComponent<RewardIcon>().Data;

					// A new card opens a dialog and switches to REWARD_DIALOG, which halts this
					// loop until DialogResult returns to BOX_OPEN.
					if(reward.category == (int)RewardCategory.Card && newList[openBoxStep]){
						// 武器カードなら表示する
						NewRewardDialogAppear();
					}else{
						IconAppear();
					}
				}
				else{
					mStep = STEP.BOX_OPEN_END;
				}
			
				waitTime = 0.0f;
			}
		}

		// ==============================
		/// <summary>
		/// 報酬アイコンの登場
		/// </summary>
		// ==============================
		private void IconAppear(){
			// ScaleFrom with x and y of 0 grows the icon from nothing to its set scale, and
			// easeOutBack adds a slight overshoot.
			presentObjList[openBoxStep].SetActive(true);
			
			Hashtable hash = new Hashtable();
			hash.Add ("x", 0);
			hash.Add ("y", 0);
			hash.Add ("time", 0.3f);
			hash.Add ("easetype", iTween.EaseType.easeOutBack);
			hash.Add ("islocal", true);
			iTween.ScaleFrom (presentObjList[openBoxStep], hash);
			
			
			// openBoxStep advances only here. For a new card, it moves on only when
			// WeaponCardDialog calls this method as its callback.
			openBoxStep++;
		}

		// ==============================
		/// <summary>
		/// 新しい報酬ダイアログを出す
		/// </summary>
		/// <param name="_reward">Reward.</param>
		// ==============================
		private void NewRewardDialogAppear(RewardBase _reward = null){
			
			// GetDialogInfo is read right after AddDialog, to reach the dialog just added and give
			// it the card.
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog( DialogManager.DIALOG_TYPE.WEAPON_CARD
			                                                         , DialogManager.DIALOG_BUTTON_TYPE.OK
			                                                         , string.Empty
			                                                         , string.Empty
			                                                         , new System.Action<DialogManager.DIALOG_RESULT>(DialogResult)
			                                                         , new object[0]);
			
			Card card = null;
			// BoxOpen passes no argument, so the reward stored by BoxOpen is used. The card is
			// built with 1 as its second argument.
			if(_reward == null){
				card = new Card(reward.value, 1);
			}else{
				card = new Card(_reward.value, 1);
			}

			SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WeaponCardDialog>().SetCardData(card, true, IconAppear);
			
			mStep = STEP.REWARD_DIALOG;
		
		}

		private void DialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// Returning to BOX_OPEN resumes the interval loop. waitTime was zeroed when the dialog
			// opened, so the next reward waits a full openInterval.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			
			mStep = STEP.BOX_OPEN;
		}

		private void BoxFullOpen()
		{
			mStep = STEP.WAIT;
		}
		
		private void End()
		{
			// Slides the window back out to local x = 380. EndOutTween then sets END.
			Hashtable hash = new Hashtable();
			hash.Add ("x", 380);
			hash.Add ("time", tweenTime);
			hash.Add ("easetype", iTween.EaseType.easeOutCubic);
			hash.Add ("islocal", true);
			hash.Add ("oncomplete", "EndOutTween");
			hash.Add ("oncompletetarget", gameObject);
			iTween.MoveTo (presentRootObj, hash);
		}

		private void EndInTween()
		{
			mStep = STEP.BOX_OPEN;
		}
		private void EndOutTween()
		{
			mStep = STEP.END;
		}
		
		void setNextScene(string sceneName)
		{
			// A call during an ongoing fade is dropped. The scene loads only after FadeOut
			// completes.
			if (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
			{
				return;
			}
			SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() => {
				SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(sceneName);
			});
		}
	
		// ==============================
		// public
		// ==============================
		/// <summary>
		/// タッチイベント
		/// </summary>	
		public void TapEvent()
		{
			// A tap in BOX_OPEN skips the remaining reveal, and a tap in WAIT leaves for
			// EpisodeSelect. Taps in any other step are ignored.
			switch(mStep){
			case STEP.BOX_OPEN:
				mStep = STEP.BOX_FULLOPEN;
				break;
			case STEP.WAIT:
				setNextScene("EpisodeSelect");
				break;
			default:
				return;
			}
		}
	
		// ==============================
		/// <summary>
		/// 結果画面の数値を設定する
		/// </summary>
		// ==============================	
		public void SetResultData()
		{
			// If the master lookup fails, the title shows a fixed failure text and memberID keeps
			// its current value, 0 on first use.
			int select = GameManager.Instance.Player.SelectedEpisodeID;
			EpisodeMaster master = Singleton<JALLELIX.Data.Master>.Instance.GetEpisodeMasterFromID(select);
			int id = 101;
		
			if(master != null){
				memberID = master.member_id;
				titleLabel.text = master.title;
			}else{
				titleLabel.text = "データ取得失敗";
			}

			// The cast is overwritten by the switch below. For example, a result of 0 or 5 becomes
			// GOOD, and only 2 gives VERY_GOOD.
			clearType = (CLEAR_TYPE)data.result;
		
			switch(data.result){
			case (int)CLEAR_TYPE.GOOD:
				clearType = CLEAR_TYPE.GOOD;
				break;
			case (int)CLEAR_TYPE.VERY_GOOD:
				clearType = CLEAR_TYPE.VERY_GOOD;
				break;
			default:
				clearType = CLEAR_TYPE.GOOD;
				break;
			}
		

			// A null prize list creates no icons, so BoxOpen goes straight to BOX_OPEN_END.
			if(data.user_episode_prizes != null){
				foreach(JALLELIX.Api.Response.UserEpisodePrize prize in data.user_episode_prizes){
					RewardBase reward = new RewardBase();
					
					reward.category = prize.category;
					reward.value = prize.value;
					reward.amount = prize.amount;
					
					// Each icon is parented to the grid with zero local position and unit scale,
					// then deactivated until IconAppear.
					GameObject obj = Instantiate(rewardIconPrefab);
					obj.GetComponent<RewardIcon>().Initialize(reward, true);
					obj.transform.parent = presentGridObj.transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
					
					// 最初は見えなくして
					obj.SetActive(false);
					presentObjList.Add(obj);
					
					// 新規獲得か
					newList.Add((prize.new_flg == 1) ? true : false);
				}
				
				// グリッドを整列
				if(presentObjList.Count > 0){
					// The grid is laid out once, after all icons are added.
					presentGridObj.GetComponent<UIGrid>().Reposition();
				}
			}
			
			
			// Live2D設定
		
			id = GameManager.Instance.Player.MemberList[memberID].CostumeID;
		
			// Loads the member's current costume model into the Live2D texture. Once loading
			// finishes, the callback fades the screen in and starts the BGM. It also places the
			// texture at charaPosition and slides it up from local y = -1100.
			SingletonMonoBehaviour<Live2DModelController>.Instance.LoadLive2D(id, Live2DTexture.GetComponent<UITexture>(), () => {

				// 画面フェードイン
				GameManager.Instance.FadeIn(() => {
					SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(AtomCueList.BGM_SE_VC.JIN_STORY_RESULT_CLEAR);
				});
			
				// フレームインさせる
				Live2DTexture.transform.localPosition = charaPosition;
		
				Hashtable hash = new Hashtable();
				hash.Add ("y", -1100);
				hash.Add ("time", charaFrameInTime);
				hash.Add ("easetype", iTween.EaseType.easeOutBack);
				hash.Add ("islocal", true);

				iTween.MoveFrom (live2DTexture, hash);
		
			});
		
		}
	
	
		private void CharaMotion () 
		{
			// Uses the model currently held by Live2DModelController, expected to be the one
			// loaded in SetResultData. GOOD reserves "shy" and VERY_GOOD reserves "glad".
			Live2DModel live2dModel = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentModel.GetComponent<Live2DModel>();
			switch(clearType){
			case CLEAR_TYPE.GOOD:
				live2dModel.ReserveMotion("shy");
				break;
			case CLEAR_TYPE.VERY_GOOD:
				live2dModel.ReserveMotion("glad");
				break;
			}


		}
	}
}
