/*
 * Runs the mission list window: it builds one plate per mission of the selected character, slides
 * the window in and out with iTween, and hands a tapped mission on to the detail screen or the
 * reward screen. StartMissionInfo fills the list and sets the step to INIT. Update then calls Open
 * on the next frame and, a frame later, sizes the scroll list from the plate count, after which
 * the step rests in WAIT. Tapping a plate slides this window out, and EndClose, called by iTween
 * when that slide ends, picks the next screen from the mission's status. The up and down arrows
 * follow the scroll bar while a drag is in progress and once after each slide-in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
    public class MissionListControll : JallelixBehaviour
    {
        /// <summary>
        /// Setup sequence stepped by Update: IDLE and WAIT do nothing, while INIT and REPOSITION
        /// each do their work once and move on, one frame apart.
        /// </summary>
        private enum STEP
        {
            IDLE,
            INIT,
            REPOSITION,
            WAIT
        }
        private STEP mStep = STEP.IDLE;

        //==================== インスペクター表示 ====================
        [Header("シーン管理")]
        [SerializeField]
        private MissionInfo missionInfo;
        [Header("スクロールビュー")]
        [SerializeField]
        private GameObject scrollViewObj;
        /// <summary>
        /// Taken from scrollViewObj in Awake and null before that.
        /// </summary>
        private UIScrollView scrollView;
        [Header("スクロールバー")]
        [SerializeField]
        private UIScrollBar scrollBar;
        [Header("管理対象リスト")]
        [SerializeField]
        private List<GameObject> missionInfoList = new List<GameObject>();
        [Header("スクロールビューの上下矢印")]
        [SerializeField]
        private List<GameObject> scrollLimitObjList = new List<GameObject>();
        /// <summary>
        /// True only between drag start and drag end, so Update refreshes the arrows only while the
        /// user is dragging.
        /// </summary>
        private bool arrowFlg;
        [Header("出現時のアニメーション時間")]
        [SerializeField]
        private float moveTime = 0.5f;
        [SerializeField]
        [Header("お願い情報表示プレハブ")]
        private GameObject infoPlatePrefab;
        [Header("基本位置")]
        [SerializeField]
        private Vector3 basePosition = new Vector3(0f, -5f, 0f);
        [Header("お願い詳細画面ルート")]
        [SerializeField]
        private MissionDetailControll detailRoot;
        [SerializeField]
        [Header("報酬受け取り画面ルート")]
        private RewardReceiveControll rewardRoot;
        [SerializeField]
        [Header("好感度表示オブジェクト")]
        private FavoriteInfo favoriteInfo;
        [SerializeField]
        [Header("キャラクターセレクトコントロール")]
        private CharacterSelectControll characterSelect;
        [Header("戻るボタン")]
        [SerializeField]
        private UISpriteButton backButton;
        [Header("名前ラベル")]
        [SerializeField]
        private UILabel charaNameLabel;

        //==================== 初期化 ====================
        // マネージャの取得
        protected override void Awake()
        {
            // scrollViewObj must carry a UIScrollView; the drag handlers below only toggle
            // arrowFlg.
            scrollView = scrollViewObj.GetComponent<UIScrollView>();
            scrollView.onDragStarted += delegate()
            {
                arrowFlg = true;
            };
            scrollView.onDragFinished += delegate()
            {
                arrowFlg = false;
            };
        }
        // 初期化
        protected override void Start()
        {
            // With this registered, each character pick rebuilds the list and reopens the window
            // through ChangeCharacter.
            characterSelect.AddSelectedCallback(ChangeCharacter);

            backButton.SetTapEvent(BackButton, null, null, null);

            mStep = STEP.IDLE;
        }

        //==================== 毎フレーム処理 ====================
        protected override void Update()
        {
            switch (mStep)
            {
                case STEP.IDLE:
                    break;
                case STEP.INIT:
                    Open();
                    mStep = STEP.REPOSITION;
                    break;
                case STEP.REPOSITION:
                    // Runs one frame after INIT and passes the number of plates currently built.
                    scrollView.gameObject.GetComponent<ScrollListControl>().Initialize(scrollView, missionInfoList.Count);
                    mStep = STEP.WAIT;
                    break;
                case STEP.WAIT:
                    
                    break;
            }

            // Arrow state is polled every frame during a drag rather than set from scroll events.
            if (arrowFlg)
                SetScrollableArrow();
        }

        // スクローラブルな矢印の設定
        private void SetScrollableArrow()
        {
            // At 0 or below only arrow 1 shows, at 1 or above only arrow 0 shows, and in between
            // both show; for example, a value of 0.4 shows both.
            if (scrollBar.value <= 0.0f)
            {
                scrollLimitObjList[0].SetActive(false);
                scrollLimitObjList[1].SetActive(true);
            }
            else if (scrollBar.value >= 1.0f)
            {
                scrollLimitObjList[0].SetActive(true);
                scrollLimitObjList[1].SetActive(false);
            }
            else
            {
                scrollLimitObjList[0].SetActive(true);
                scrollLimitObjList[1].SetActive(true);
            }
        }

        //==================== 開閉制御 ====================

        // ウィンドウオープン
        public void Open()
        {
            gameObject.SetActive(true);

            //位置調整
            gameObject.transform.localPosition = basePosition;

            // 好感度表示の更新許可
            favoriteInfo.CharacterChangeEnable = true;
            
            //アニメーション
            Hashtable MoveArg = new Hashtable();
            // For MoveFrom these values are the start: the window jumps to local x 360 and eases
            // back to basePosition (x 0 by default) over moveTime, then iTween calls EndOpen on
            // this object.
            MoveArg.Add("x", 360);//from
            MoveArg.Add("time", moveTime);
            MoveArg.Add("easetype", iTween.EaseType.easeOutCirc);
            MoveArg.Add("islocal", true);
            MoveArg.Add("oncomplete", "EndOpen");
            MoveArg.Add("oncompletetarget", this.gameObject);

            // 実行部分
            iTween.MoveFrom(this.gameObject, MoveArg);

            // Character select opens together with the list.
            characterSelect.Open();
        }

        private void EndOpen()
        {
            // The scroll view is updated before the bar is read, after the slide-in has finished.
            // A bar size under 0.99 means the content is larger than the view, so the arrows
            // follow the bar value; otherwise both are hidden.
            scrollView.UpdatePosition();
            // 要素が少ない場合は矢印を表示しない
            if (scrollBar.barSize < 0.99f)
            {
                SetScrollableArrow();
            }
            else
            {
                scrollLimitObjList[0].SetActive(false);
                scrollLimitObjList[1].SetActive(false);
            }
        }

        // ウィンドウクローズ
        public void Close(Data.Mission _mission)
        {
            // 好感度表示の更新を禁止
            favoriteInfo.CharacterChangeEnable = false;
            
            //アニメーション
            Hashtable MoveArg = new Hashtable();
            // For MoveTo this is the end point: the window slides out to local x 360, and the
            // mission rides along through oncompleteparams to EndClose.
            MoveArg.Add("x", 360);//to
            MoveArg.Add("time", moveTime);
            MoveArg.Add("easetype", iTween.EaseType.easeOutCirc);
            MoveArg.Add("islocal", true);
            MoveArg.Add("oncomplete", "EndClose");
            MoveArg.Add("oncompleteparams", _mission);
            MoveArg.Add("oncompletetarget", this.gameObject);

            // 実行部分
            iTween.MoveTo(this.gameObject, MoveArg);
        }

        /// <summary>
        /// Called by name from iTween after the slide-out; the window is deactivated before the
        /// next screen opens.
        /// </summary>
        private void EndClose(Data.Mission _mission)
        {
            // As on the plate, every status but NOT_CLEAR (CLEAR or FIX) waits for its reward to be
            // claimed; NOT_CLEAR goes to the detail view.
            gameObject.SetActive(false);
            // 報酬受取の場合はそちらに分岐
            if (_mission.Status == (int)MissionInfoPlate.STATUS.NOT_CLEAR)
            {
                detailRoot.GetComponent<MissionDetailControll>().Open(_mission);
            }
            else
            {
                rewardRoot.GetComponent<RewardReceiveControll>().Open(_mission);
            }
        }

        //==================== 内部制御 ====================

        // 開始時にキャラクター選択を反映し、お願い一覧を生成する
        public void StartMissionInfo()
        {
            gameObject.SetActive(true);
            CreateMissionList(characterSelect.SelectedMemberID);
            // Open is left to the next Update through INIT instead of being called here.
            mStep = STEP.INIT;
        }

        // お願リストの生成
        private void CreateMissionList(int _characterID)
        {
            //戻ってきた場合はリストクリア
            ClearMissionList();

            //詳細確認用に記憶
            characterSelect.CheckMissionMark(missionInfo.MissionList);
            // Only the chosen member's missions get plates, but CheckMissionMark is given the full
            // mission list.
            List<Data.Mission> missionList = missionInfo.GetMissionListFromMemberID(_characterID);
            // Plates go under the child named "Grid" of the scroll view object.
            Transform grid = scrollViewObj.transform.FindChild("Grid");

            foreach (Data.Mission mission in missionList)
            {
                GameObject obj = Instantiate(infoPlatePrefab);
                // Position and scale are reset after parenting, so each plate starts at the grid
                // origin at unit scale before the grid is enabled below.
                obj.transform.parent = grid;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                // Tapping a plate sends its mission to SwitchToDetailOrReceive.
                obj.GetComponent<MissionInfoPlate>().Initialize(mission, SwitchToDetailOrReceive);

                missionInfoList.Add(obj);
            }

            // グリッドのリポジションを有効に
            grid.gameObject.GetComponent<UIGrid>().enabled = true;
        }

        /// <summary>
        /// Destroys every tracked plate and empties the list, so a rebuild never stacks on top of a
        /// previous character's plates.
        /// </summary>
        private void ClearMissionList()
        {
            foreach (GameObject obj in missionInfoList)
            {
                Destroy(obj.gameObject);
            }

            missionInfoList.Clear();
        }

        // 報酬受け取り待機か詳細を表示して閉じる
        private void SwitchToDetailOrReceive(Data.Mission _mission)
        {
            // Close only starts the slide-out; the choice of the next screen is made later, in
            // EndClose.
            Close(_mission);
            // キャラクター選択ウィンドウもクローズ
            characterSelect.Close();
        }

        // キャラクターが選択された時の動作
        private void ChangeCharacter()
        {
            // SelectedMember and SelectedMemberID must already reflect the new pick when this
            // callback fires.
            charaNameLabel.text = characterSelect.SelectedMember.Data.name;
            CreateMissionList(characterSelect.SelectedMemberID);
            Open();
            favoriteInfo.UpdateFavoriteLVParam(-1);
            // INIT is skipped because Open was just called directly; the next Update only re-sizes
            // the scroll list.
            mStep = STEP.REPOSITION;
        }

        // HOME画面へ戻る
        public void BackButton(GameObject sender)
        {
            // Taps during a fade are ignored.
            if (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
            {
                return;
            }

            // While the list is active, Back leaves for HomeTop; when it is inactive, a detail or
            // reward screen is showing, and both screens are told to close.
            if (gameObject.activeSelf)
            {
                setNextScene("HomeTop");
                return;
            }
            else
            {
                detailRoot.Close();
                rewardRoot.Close();
            }

        }
        //シーン遷移
        private void setNextScene(string sceneName)
        {
            // A second call during a fade returns here instead of starting another fade-out.
            if (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
            {
                return;
            }

            // LoadLevel runs only once the fade-out callback fires.
            SingletonMonoBehaviour<GameManager>.Instance.FadeOut(delegate()
            {
                SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(sceneName, false);
            });
        }
    }
}
