/*
 * Runs the chapter-select screen. Once the parent scene passes in the fetched chapter groups, it
 * builds a centered strip of chapter plates and a row of stage views for each group, then shows
 * one group at a time. A small step machine in Update finishes the layout over the next frames:
 * INIT then REPOSITION, or CENTERON after a group switch, and then it rests in WAIT. Centering a
 * plate, by dragging or with the arrow buttons, raises onCenter, which slides the old and new
 * stage views past each other and updates the player's saved chapter, the music and a sound.
 * Tapping a stage checks stamina, then either fades out to the next scene or opens a dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Data;

namespace JALLELIX
{
    /// <summary>
    /// チャプター切り替えシーン
    /// </summary>
    public class ChapterControll : JallelixBehaviour
    {
        /// <summary>
        /// Moved by the slide-in and slide-out tweens; the slide-out calls ChangeGroup when it
        /// finishes.
        /// </summary>
        [Header("ベースのオブジェクト")]
        [SerializeField]
        GameObject baseObj;

        [Header("戻るボタン")]
        [SerializeField]
        UISpriteButton backButton;

        [Header("左スクロールボタン")]
        [SerializeField]
        UISpriteButton leftButton;

        [Header("右スクロールボタン")]
        [SerializeField]
        UISpriteButton rightButton;

        [Header("チャプタースクロールビュープレハブ")]
        [SerializeField]
        GameObject chapterScrollViewPrefab;

        [Header("チャプタープレートプレハブ")]
        [SerializeField]
        GameObject chapterPrefab;

        [Header("ステージビュープレハブ")]
        [SerializeField]
        GameObject stageViewPrefab;

        [Header("チャプタールート")]
        [SerializeField]
        GameObject chapterRootObj;

        [Header("ステージルート")]
        [SerializeField]
        GameObject stageRootParent;
		/// <summary>
		/// CreateChapterGroup appends one empty root per chapter group here, in
		/// Player.ChapterGroupList order. Its indices must line up with chapterScrollViewList,
		/// chapterPlateObjList, stageScrollViewList and bgObjList, so the list is expected to start
		/// empty.
		/// </summary>
		[Header("ステージのルートリスト")]
		[SerializeField]
		List<GameObject> stageRootList = new List<GameObject>();

        [Header("モードチェンジボタン")]
		[SerializeField]
		GameObject modeChangeButton;

		[SerializeField]
		[Header("モードチェンジボタンラベル")]
		UILabel modeChangeButtonLabel;

        /// <summary>
        /// Switched on to block input while a stage-view slide runs or a stage tap starts a scene
        /// change; EndMoveTween switches it off again.
        /// </summary>
        [Header("タッチ妨害")]
        [SerializeField]
        GameObject touchDetect;

        /// <summary>
        /// Number of chapter groups, set in CreateChapterGroup; with more than one, the mode-change
        /// button is shown.
        /// </summary>
        [SerializeField]
		[Header("表示用(編集禁止)")]
		int groupNum;

        /// <summary>
        /// Index of the centered plate within the shown group. It is set by OnChapterChanged and
        /// reset to 0 by ChangeGroup.
        /// </summary>
        [SerializeField]
		int selectChapter;
		/// <summary>
		/// Position of the shown group in every per-group list, not a group ID.
		/// </summary>
		int selectedGroupType;

		[SerializeField]
		[Header("チャプターのスクロールビュー")]
        List<GameObject> chapterScrollViewList = new List<GameObject>();

        /// <summary>
        /// The outer index is the group position and the inner index is the chapter position, which
        /// equals ChapterPlateObj.Index.
        /// </summary>
        [SerializeField]
		[Header("チャプタータイトルオブジェクトリスト")]
		List<List<GameObject>> chapterPlateObjList = new List<List<GameObject>>();

		/// <summary>
		/// One stage view per chapter, indexed the same way as chapterPlateObjList.
		/// </summary>
		[Header("ステージのスクロールビュー")]
		[SerializeField]
		List<List<GameObject>> stageScrollViewList = new List<List<GameObject>>();

		[Header("アニメーションイーズ")]
		[SerializeField]
		iTween.EaseType animEaseType = iTween.EaseType.easeOutCubic;

		[SerializeField]
		[Header("アニメーション時間")]
		float animTime = 0.3f;

		/// <summary>
		/// Only x is read, as the resting x used to work out where an incoming stage view starts.
		/// </summary>
		[Header("ステージプレート表示ビューの高さ")]
		[SerializeField]
		Vector3 stageScrollViewPosition = new Vector3(0, 56, 0);

		/// <summary>
		/// Sets both the spacing of stage views at creation and the distance a view travels during
		/// a chapter change.
		/// </summary>
		[SerializeField]
		[Header("ステージプレート表示ビューの間")]
		float stageScrollViewInterval = 640;

		/// <summary>
		/// Duration of the baseObj slide-in and slide-out tweens.
		/// </summary>
		[Header("スクロールバー")]
		[SerializeField]
		float tweenTime = 0.5f;

		/// <summary>
		/// Indexed by group position. The button label shows the entry of the other group,
		/// (selectedGroupType + 1) % 2, so it names the mode a tap switches to.
		/// </summary>
		[SerializeField]
		[Header("モード名")]
		List<string> modeName = new List<string>()
		{
			"シナリオ",
			"イベント"
		};

        /// <summary>
        /// Set in the inspector with one background per group, addressed by group position.
        /// </summary>
        [Header("背景オブジェクトリスト")]
        [SerializeField]
        List<GameObject> bgObjList = new List<GameObject>();

        /// <summary>
        /// チャプター数
        /// </summary>
        public int ChapterNum
		{
			// Throws an index exception if read before CreateChapterGroup has filled
			// chapterPlateObjList.
			get { return chapterPlateObjList[selectedGroupType].Count; }
		}

		float fadeTime = 0.3f;

		/// <summary>
		/// -1 means no leader voice cue sheet is loaded. StartChapterSelect sets it when it plays
		/// the leader voice, so OnDestroy can unload that sheet.
		/// </summary>
		int voiceID = -1;

		/// <summary>
		/// 状態
		/// </summary>
		enum STEP
		{
			IDLE,
			INIT,
			CENTERON,
			REPOSITION,
			ANIM_START,
			ANIM_WAIT,
			WAIT,
			END,
		}

		/// <summary>
		/// Stays IDLE until StartChapterSelect sets INIT.
		/// </summary>
		STEP mStep;

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
			//UIボタンイベント登録
			backButton.SetTapEvent(OnBackButton);
			leftButton.SetTapEvent(LeftChapterButton);
			rightButton.SetTapEvent(RightChapterButton);
			// The mode-change button is a plain GameObject here, so its UISpriteButton is fetched
			// to register the tap.
			modeChangeButton.GetComponent<UISpriteButton>().SetTapEvent(OnModeChangeButton);

			// Assumes group 0 is shown first, so the label names group 1; SelectChapterGroup and
			// ChangeGroup rewrite it later.
			modeChangeButtonLabel.text = modeName[1];

			// 状態
			mStep = STEP.IDLE;
		}

		protected override void Update()
		{
			// Each layout step runs for one frame and then moves on. ANIM_WAIT is left only when
			// EndMoveTween sets WAIT.
			switch (mStep)
			{
				case STEP.IDLE:
					break;

				case STEP.INIT:
					int i = 0;
					foreach(GameObject obj in chapterScrollViewList)
					{
						// Lays the plates out again, replacing the temporary -100 * i positions
						// given in CreateChapterGroup.
						obj.GetComponent<UIGrid>().Reposition();
						// Subscribes once per group, so every later centering of a plate in any
						// group reaches OnChapterChanged.
						obj.GetComponent<UICenterOnChild>().onCenter += OnChapterChanged;

						if(chapterPlateObjList[i].Count > 1)
						{
							obj.GetComponent<UICenterOnChild>().CenterOn(chapterPlateObjList[0][0].transform);
						}
						i++;
					}
					// Picks the saved group and hides the others, so REPOSITION reads the right
					// selectedGroupType on the next frame.
					SelectChapterGroup(GameManager.Instance.Player.SelectedChapterGroup);
					mStep = STEP.REPOSITION;
					break;

				case STEP.CENTERON:
					// After a group switch selectChapter is 0, so the new group's first plate is
					// centered.
					chapterScrollViewList[selectedGroupType].GetComponent<UICenterOnChild>().CenterOn(chapterPlateObjList[selectedGroupType][0].transform);
					mStep = STEP.REPOSITION;
					break;

				// 初回チャプター並び替え
				case STEP.REPOSITION:
					// Puts the first stage view at x 0; the other stage views stay at interval * i
					// from creation.
					stageScrollViewList[selectedGroupType][0].GetComponent<StageScrollView>().InitPosition(0.0f);
					if (chapterPlateObjList[selectedGroupType].Count > 1)
					{
						MoveChapter(0);
						// Calls the handler directly with plate 0. If selectChapter is already 0
						// nothing happens; otherwise the view slides from the stored chapter to
						// the first.
						OnChapterChanged(chapterPlateObjList[selectedGroupType][0]);
					}
					mStep = STEP.WAIT;
					break;

				// アニメーション開始
				case STEP.ANIM_START:
					break;

				// アニメーション終了待機
				case STEP.ANIM_WAIT:
					break;

				// 何も無し
				case STEP.WAIT:
					break;

				// 何も無し
				case STEP.END:
					break;
			}
		}

		/// <summary>
		/// 解放処理
		/// </summary>
		protected override void OnDestroy()
		{
			// A non-negative ID means StartChapterSelect loaded a leader voice sheet that must be
			// unloaded here.
			if (voiceID >= 0)
			{
				AudioManager.Instance.RemoveVoiceCueSheet(voiceID);
			}

			base.OnDestroy();
		}

		/// <summary>
		/// チャプター選択画面を開始
		/// </summary>
		public void StartChapterSelect(JALLELIX.Api.Response.UserBattleChapterGroupList _list)
		{
			// ステージプレートを生成
			CreateChapterGroup(GameManager.Instance.Player.SelectedChapterGroup, _list.groups);

			// フェードイン開始
			GameManager.Instance.FadeIn(() =>
			{
				// 画面フェードイン後に BGM開始
                AudioManager.Instance.PlayBGM(chapterPlateObjList[selectedGroupType][selectChapter].GetComponent<ChapterPlateObj>().BGMID);

				// ホームからの遷移の場合
				if (GameManager.Instance.BeforeSceneName == "HomeTop")
				{
					// 出撃ボイス
					JallelixRandom rand = new JallelixRandom();
					// rand.Next(0, 2) returns 0 or 1, so each branch plays about half the time. 0
					// plays the shared home-to-battle cue; 1 loads the first deck leader's voice
					// sheet and plays that leader's line.
					if (rand != null)
					{
						// ランダム出撃ボイス
						if (rand.Next(0, 2) == 0)
						{
							AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.VC_HOME_TO_BATTLE);
						}
						// リーダー出撃ボイス
						else
						{
							// ホームからの遷移の場合
							if (GameManager.Instance.BeforeSceneName == "HomeTop")
							{
								// 出撃ボイス
								voiceID = GameManager.Instance.Player.FirstDeckLeader.ID;
								// The sheet is loaded under voiceID so that OnDestroy can remove
								// it.
								AudioManager.Instance.AddVoiceCueSheet(voiceID, AudioManager.VoiceChannel.Leader);
								AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_HOME_TO_BATTLE, voiceID);
							}
						}
					}
				}
			}, fadeTime);

			// 初期設定へ
			mStep = STEP.INIT;
		}

		#region 生成
		/// <summary>
		/// ステージプレートを生成
		/// </summary>
		void CreateChapterGroup(int groupID, 
			JALLELIX.Api.Response.UserBattleChapterGroup[] _chapterGroup = null)
		{
			//モードチェンジボタンの生成
			groupNum = GameManager.Instance.Player.ChapterGroupList.Count;
			// Builds everything for each group in Player.ChapterGroupList order; a group's
			// position here becomes its index in every per-group list.
			foreach(JALLELIX.Data.ChapterGroup chapterGroup in GameManager.Instance.Player.ChapterGroupList)
			{
				GameObject scrollViewObj = Instantiate(chapterScrollViewPrefab);
				scrollViewObj.transform.parent = chapterRootObj.transform;
				scrollViewObj.transform.localPosition = Vector3.zero;
				scrollViewObj.transform.localScale = Vector3.one;
				scrollViewObj.SetActive(true);

				List<Chapter> chapterList = new List<Chapter>(chapterGroup.ChapterList);
				List<GameObject> chapterPlates = new List<GameObject>();
				List<GameObject> stagePlates = new List<GameObject>();


				// ステージ (ボタン) プレートの生成
				GameObject rootStageObj = new GameObject();
				// Each group gets its own empty root, so one SetActive can show or hide all of a
				// group's stage views.
				rootStageObj.transform.parent = stageRootParent.transform;
				rootStageObj.transform.localScale = Vector3.one;
				rootStageObj.transform.localPosition = Vector3.zero;

				for (int i = 0, max = chapterList.Count; i < max; ++i)
				{
					Chapter chapter = chapterList[i];

					// チャプタープレート生成
					GameObject chapterSpriteObj = Instantiate(chapterPrefab);	// チャプターの個別ステージのマップを作る
					chapterSpriteObj.name = "ChapterPlateObj_" + i;
					chapterSpriteObj.transform.parent = scrollViewObj.transform;	// 各チャプター切り替えスクロールビュー内に作る
					chapterSpriteObj.transform.localScale = Vector3.one;
					// Temporary spread, for example plate 2 at x -200; UIGrid.Reposition in the
					// INIT step lays the plates out again.
					chapterSpriteObj.transform.localPosition = new Vector3(-100 * i, 0, 0);
					// Lets a drag on the plate scroll its own group's view.
					chapterSpriteObj.GetComponent<UIDragScrollView>().scrollView = scrollViewObj.GetComponent<UIScrollView>();
					// チャプターマップ初期化
					chapterSpriteObj.GetComponent<ChapterPlateObj>().SetParam(i, chapter);


					// ステージプレート生成
					GameObject stageScrollViewObj = Instantiate(stageViewPrefab);	// 各チャプターのステージ数を切り替えるためのスクロールビュー生成
					// Passing false keeps the prefab's local transform values under the new
					// parent.
					stageScrollViewObj.transform.SetParent(rootStageObj.transform, false);
					stageScrollViewObj.transform.parent = rootStageObj.transform;
					stageScrollViewObj.transform.localScale = Vector3.one;

					// ステージのスクロールビュー初期化
					stageScrollViewObj.GetComponent<StageScrollView>().Initialize(chapter, OnStagePlate);
                    // Places stage views side by side. With the default 640 interval, chapter 2
                    // sits at x 1280, out of view.
                    stageScrollViewObj.GetComponent<StageScrollView>().InitPosition(stageScrollViewInterval * i);
					stageScrollViewObj.SetActive(true);
					// 各リストに格納
					stagePlates.Add(stageScrollViewObj);
					chapterPlates.Add(chapterSpriteObj);
				}

                stageRootList.Add(rootStageObj);
				stageScrollViewList.Add(stagePlates);
				chapterPlateObjList.Add(chapterPlates);

				// プレートが1枚しかない場合は、スクロールビューを無効化する
				if (chapterPlates.Count < 2)
				{
					// A single plate could only drag away from center, so scrolling is turned off.
					scrollViewObj.GetComponent<UIScrollView>().enabled = false;
				}
				chapterScrollViewList.Add(scrollViewObj);
			}
			// The mode button is shown only when there is more than one group to switch between.
			if (groupNum > 1)
			{
				modeChangeButton.SetActive(true);
			}
			else
			{
				modeChangeButton.SetActive(false);
			}
        }

		void ChangeGroup()
		{
			// Reset first, because the saved chapter ID and the BGM below are read from the new
			// group's plate 0.
			selectChapter = 0;
			// 現在のビューを非表示に
			chapterScrollViewList[selectedGroupType].SetActive(false);
			stageRootList[selectedGroupType].SetActive(false);
			bgObjList[selectedGroupType].SetActive(false);

			// 次のビューをアクティブに
			selectedGroupType = (selectedGroupType + 1) % 2;
			bgObjList[selectedGroupType].SetActive(true);
            chapterScrollViewList[selectedGroupType].SetActive(true);
            stageRootList[selectedGroupType].SetActive(true);

			// ボタンラベルのチェンジ
			modeChangeButtonLabel.text = modeName[(selectedGroupType + 1) % 2];
			GameManager.Instance.Player.SelectedChapterID = chapterPlateObjList[selectedGroupType][selectChapter].GetComponent<ChapterPlateObj>().ID;
			GameManager.Instance.Player.SelectedChapterGroup = GameManager.Instance.Player.ChapterGroupList[selectedGroupType].GroupID;
			// UI的演出
			GameManager.Instance.FadeIn(null, fadeTime);
			AudioManager.Instance.PlayBGM(chapterPlateObjList[selectedGroupType][selectChapter].GetComponent<ChapterPlateObj>().BGMID);

			// With a single chapter there is nothing to step to, so the arrows are hidden.
			if (chapterPlateObjList[selectedGroupType].Count >= 2)	// チャプターが1つしかない場合はボタンを非表示
            {
                leftButton.gameObject.SetActive(true);
                rightButton.gameObject.SetActive(true);
            }
            else
			{
                leftButton.gameObject.SetActive(false);
                rightButton.gameObject.SetActive(false);
			}

			// 現在のビューを中央へ
			mStep = STEP.CENTERON;

		}

		/// <summary>
		/// Shows the group whose GroupID equals groupID and hides every other group. With groupID 0
		/// the first group matches and groupID takes its GroupID, so later groups match only if
		/// they share that ID. If no ID matches, every group is hidden and selectedGroupType keeps
		/// its old value.
		/// </summary>
		void SelectChapterGroup(int groupID)
		{
			for(int i = 0; i < GameManager.Instance.Player.ChapterGroupList.Count; i++)
			{
				var chapterGroup = GameManager.Instance.Player.ChapterGroupList[i];
				// グループの対象を発見 or 未選択状態
				if (chapterGroup.GroupID == groupID || groupID == 0)
				{
					// 即表示
					groupID = chapterGroup.GroupID;
					selectedGroupType = i;
					bgObjList[i].SetActive(true);
					chapterScrollViewList[i].SetActive(true);
					stageRootList[i].SetActive(true);

					// ボタンラベルのチェンジ
					modeChangeButtonLabel.text = modeName[(selectedGroupType + 1) % 2];
					// Uses selectChapter as it currently stands.
					GameManager.Instance.Player.SelectedChapterID = chapterPlateObjList[i][selectChapter].GetComponent<ChapterPlateObj>().ID;
					GameManager.Instance.Player.SelectedChapterGroup = GameManager.Instance.Player.ChapterGroupList[i].GroupID;

					if (chapterPlateObjList[i].Count >= 2)  // チャプターが1つしかない場合はボタンを非表示
					{
						leftButton.gameObject.SetActive(true);
						rightButton.gameObject.SetActive(true);
					}
					else
					{
						leftButton.gameObject.SetActive(false);
						rightButton.gameObject.SetActive(false);
					}
				}
				// それ以外のビューを非表示に
				else
				{
					chapterScrollViewList[i].SetActive(false);
					stageRootList[i].SetActive(false);
					bgObjList[i].SetActive(false);
				}
			}
		}
		#endregion // 生成

		#region 動き
		/// <summary>
		/// アニメーションセット
		/// </summary>
		void SetSlideInTween()
		{
			// MoveFrom starts baseObj at local x 640 and eases it back to where it was, so it is
			// set to zero first to fix the end point.
			baseObj.transform.localPosition = Vector3.zero;

			// チャプター並び替えアニメーション
			Hashtable moveTo = new Hashtable();
			moveTo.Add("x", 640);
			moveTo.Add("time", tweenTime);
			moveTo.Add("easetype", iTween.EaseType.easeOutQuint);
			moveTo.Add("islocal", true);
			iTween.MoveFrom(baseObj, moveTo);
		}

		/// <summary>
		/// アニメーションセット
		/// </summary>
		void SetSlideOutTween()
		{
			// チャプター並び替えアニメーション
			Hashtable moveTo = new Hashtable();
			moveTo.Add("x", 640);
			moveTo.Add("time", tweenTime);
			moveTo.Add("easetype", iTween.EaseType.easeOutQuint);
			moveTo.Add("islocal", true);
			// iTween calls ChangeGroup by name on this GameObject when the tween ends, so renaming
			// that method breaks the call.
			moveTo.Add("oncomplete", "ChangeGroup");
			moveTo.Add("oncompletetarget", gameObject);
			iTween.MoveTo(baseObj, moveTo);
		}

		/// <summary>
		/// クエストスクロールビューを移動させる
		/// </summary>
		void MoveChapter(int next)
		{			
			// Only centers the plate; the selection itself changes when onCenter reaches
			// OnChapterChanged.
			chapterScrollViewList[selectedGroupType].GetComponent<UICenterOnChild>().CenterOn(chapterPlateObjList[selectedGroupType][next].transform);
		}

		/// <summary>
		/// チャプターを増減させる
		/// </summary>
		/// <param name="add">Add.</param>
		void AddChapter(int add)
		{
			if (add == 0)
			{
				return;
			}
			// Wraps around both ends. With 3 chapters and selectChapter 0, add -1 gives (0 - 1 +
			// 3) % 3 = 2, the last plate; from 2, add 1 gives 0. Adding ChapterNum keeps the sum
			// non-negative, because C# % keeps the sign of the dividend.
			add %= ChapterNum;
			int result = (selectChapter + add + ChapterNum) % ChapterNum;
			chapterScrollViewList[selectedGroupType].GetComponent<UICenterOnChild>().CenterOn(chapterPlateObjList[selectedGroupType][result].transform);
		}
		#endregion // 動き

		#region イベント
		/// <summary>
		/// 左チャプター移動
		/// </summary>
		public void LeftChapterButton(GameObject sender)
		{
			// プレートが1枚以上なら
			if(ChapterNum > 1)
			{
				AddChapter(-1);
			}
		}

		/// <summary>
		/// 右チャプター移動
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void RightChapterButton(GameObject sender)
		{
			// プレートが1枚以上なら
			if(ChapterNum > 1)
			{
				AddChapter(1);
			}
		}

		/// <summary>
		/// ステージ切り替え
		/// </summary>
        public void ChangeCurrentStageView(GameObject nowObj, GameObject nextObj, bool backFlg = false)
		{
            // 動きの値初期化
            float moveX = 0.0f;

            // The incoming view must be active before it is placed and tweened.
            nextObj.SetActive(true);
            float startX = stageScrollViewPosition.x;
            // 後退の場合
            if (!backFlg)
            {
                // With backFlg false, the incoming view starts one interval left of the resting x
                // and the current view exits right. With the defaults, the next view moves from
                // -640 to 0 and the current one moves to 640. backFlg true mirrors this.
                moveX = stageScrollViewInterval;
                startX -= stageScrollViewInterval;
            }
            // 前進の場合
            else
            {
                moveX = -stageScrollViewInterval;
                startX += stageScrollViewInterval;
            }
            
            // Positions the incoming view before its tween starts, so it slides in from the
            // computed side.
            nextObj.GetComponent<StageScrollView>().InitPosition(startX);

			// スキャン時に動き回ってしまうので専用手段
			Dictionary<string, GameObject> dict = new Dictionary<string, GameObject>
			{
				{"Next", nextObj},
				{"Now", nowObj},
			};

            // 現在オブジェクト動き
			Hashtable moveTo0 = new Hashtable();
			moveTo0.Add("x", moveX);
			moveTo0.Add("time", animTime);
			moveTo0.Add("easetype", animEaseType);
			moveTo0.Add("islocal", true);
			iTween.MoveTo(nowObj, moveTo0);


            // 次回オブジェクト動き
			Hashtable moveTo1 = new Hashtable();
			moveTo1.Add("x", 0);
			moveTo1.Add("time", animTime);
			moveTo1.Add("easetype", animEaseType);
			moveTo1.Add("islocal", true);
			// Only the incoming tween reports completion, by name, passing dict to EndMoveTween;
			// both tweens use animTime, so they end together.
			moveTo1.Add("oncomplete", "EndMoveTween");
			moveTo1.Add("oncompleteparams", dict);
			moveTo1.Add("oncompletetarget", gameObject);
			iTween.MoveTo(nextObj, moveTo1);

            // Dragging the incoming view is blocked during the slide and restored in EndMoveTween.
            nextObj.GetComponent<StageScrollView>().ChangeDraggableState(false);

			mStep = STEP.ANIM_WAIT;
		}

		void EndNowMoveTween(GameObject obj)
		{
			obj.GetComponent<StageScrollView>().InitPosition();
		}

		void EndMoveTween(Dictionary<string, GameObject> dict)
		{
			// Ends the slide: re-enables dragging and input, and resets the outgoing view through
			// InitPosition with no argument.
			mStep = STEP.WAIT;
            dict["Next"].GetComponent<StageScrollView>().ChangeDraggableState(true);
            // 操作可能に
            touchDetect.SetActive(false);
			dict["Now"].GetComponent<StageScrollView>().InitPosition();
		}

		/// <summary>
		/// チャプター選択変更イベント
		/// </summary>
		/// <param name="obj">Chapter.</param>
		void OnChapterChanged(GameObject obj)
		{
			// Index is the plate's position in its group, set by ChapterPlateObj.SetParam.
			int newChapter = obj.GetComponent<ChapterPlateObj>().Index;
			// 選択されているチャプター以外
			if (newChapter != selectChapter)
			{
				// 2D時の移動
				// 右回りか左回りか計算
				bool backFlg = false;
				// 最大最小時の特殊移動
				if (newChapter == 0)
				{
					// backFlg is true when moving to a lower index, with wrap exceptions. With 4
					// chapters: 1→0 and 0→3 are back, 3→0 is forward, and 2→0 is also forward
					// because only a start of 1 sets the flag for newChapter 0.
					if (selectChapter == 1)
					{
						backFlg = true;
					}
				}
				else if (newChapter == ChapterNum - 1)
				{
					if (selectChapter == 0)
					{
						backFlg = true;
					}
				}
				// 通常移動
				else if (newChapter < selectChapter)
				{
					backFlg = true;
				}

				// Blocks taps until EndMoveTween.
				touchDetect.SetActive(true);
				// Reads selectChapter before the next line overwrites it, so the old view is the
				// one that slides out.
				ChangeCurrentStageView(stageScrollViewList[selectedGroupType][selectChapter], stageScrollViewList[selectedGroupType][newChapter], backFlg);
				selectChapter = newChapter;
				GameManager.Instance.Player.SelectedChapterID = chapterPlateObjList[selectedGroupType][selectChapter].GetComponent<ChapterPlateObj>().ID;

                // BGM再生
                AudioManager.Instance.PlayBGM(chapterPlateObjList[selectedGroupType][selectChapter].GetComponent<ChapterPlateObj>().BGMID);

                // チャプタースライド効果音
                AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MENU_FLICK);
			}
		}

		/// <summary>
		/// 戻るボタンが押された際の動作
		/// </summary>
		/// <param name="sneder">Sender.</param>
		void OnBackButton(GameObject sneder)
		{
			setNextScene("HomeTop");
		}

		/// <summary>
		/// 次のシーンへ移動
		/// </summary>
		/// <param name="sceneName">Next Scene Name</param>
		void setNextScene(string sceneName)
		{
			// フェードアウト中は無効
			if(GameManager.Instance.IsFade())
			{
				// A request made while any fade runs is dropped, so repeated taps load only one
				// scene.
				return;
			}

			// 自分が出てくる時にダイアログが出現するので、フェードで対策
			GameManager.Instance.FadeOut(() => {
				GameManager.Instance.LoadLevel(sceneName, false);
			});
		}

		/// <summary>
		/// ステージ選択
		/// </summary>
		void OnStagePlate(Data.Stage _data)
		{
			// スタミナ
			int useStamina = _data.Data.use_stamina;
			// 画面フェードアウト中は EXIT
			if(GameManager.Instance.IsFade())
			{
				// No stage can start during a fade, including the fade-out of a pending scene
				// change.
				return;
			}
            // The shown chapter's stage view; a tap that ends a drag does not start a stage.
            UIScrollView currentScrollView = stageScrollViewList[selectedGroupType][selectChapter].GetComponent<StageScrollView>().ScrollView;
			// ドラッグ中は遷移しない
			if(currentScrollView.isDragging)
			{
				return;
			}
			// スタミナが足りているか
			if(GameManager.Instance.Player.Stamina >= useStamina)
			{
                // 操作不能に
                touchDetect.SetActive(true);
                // 遷移
                setNextScene("HelperSelect");
			}
			else
			{
				// The message is formatted with the stage's stamina cost; a YES answer, handled in
				// StaminaDialogResult, fades out to the shop.
				string caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.STAMINA_SHORTAGE_CAPTION);
				string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, 126, useStamina);
				// スタミナ不足時の選択肢ダイアログ生成
				DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message, StaminaDialogResult);
			}
		}

		/// <summary>
		/// モードチェンジボタンが押された時の挙動
		/// </summary>
		void OnModeChangeButton(GameObject sender)
		{
			// 終えたらビュー変更
			GameManager.Instance.FadeOut((() => ChangeGroup()), fadeTime);
		}

		/// <summary>
		/// スタミナのダイアログ用
		/// </summary>
		/// <param name="_result">Result.</param>
		void StaminaDialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// Results other than YES and NO are ignored here.
			switch(_result)
			{
				case DialogManager.DIALOG_RESULT.YES:
					DialogManager.Instance.CloseDialog();
					setNextScene("Shop");
					break;

				case DialogManager.DIALOG_RESULT.NO:
					DialogManager.Instance.CloseDialog();
					break;
			}
		}
		#endregion // イベント
	}
}
