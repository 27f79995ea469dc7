/*
 * Runs the reward-claim screen for a mission: it shows the mission's completion message and reward
 * icons, sends the claim when OK is tapped, and then steps through a reward dialog, a favorability
 * gain and a rank-up dialog as they apply. Open fills the view through Initialize and animates the
 * info panel and the balloon in, and OnOKTap asks MissionInfo for the reward.
 * MissionClearDialogStart reads missionInfo.ReceivedPrize, so the claim reply must be stored there
 * before it is called. Every path stores the reply's user points on the player, stores stamina as
 * well after a rank-up, and ends in Close. EndClose then either restarts the mission list through
 * MissionInfo or reopens the list window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
    public class RewardReceiveControll : JallelixBehaviour
    {
        private enum STEP
        { 
            WAIT,
            POST_START,
            POST_WAIT,
            POST_END,
            RECEIVE_WAIT
        }
        
        //==================== インスペクター表示 ====================
        [Header("吹き出しオブジェクト")]
        [SerializeField]
        private GameObject balloonObj;
        [Header("吹き出しラベル")]
        [SerializeField]
        private UILabel balloonLabel;
        [Header("インフォメーション")]
        [SerializeField]
        private GameObject rewardInfoObj;
        [Header("報酬オブジェクトリスト")]
        [SerializeField]
        private List<GameObject> rewardObjList = new List<GameObject>();
        [Header("Live2Dオブジェクト")]
        [SerializeField]
        private GameObject live2DObject;
        [Header("出現時のアニメーション時間")]
        [SerializeField]
        private float moveTime = 0.5f;
        [Header("ウィンドウ位置")]
        [SerializeField]
        private Vector3 infoPosition = new Vector3(-58f, 31f, 0f);
        [Header("ふきだし位置")]
        [SerializeField]
        private Vector3 balloonPosition = new Vector3(110f, 210f, 0f);
        [SerializeField]
        [Header("お願いリストコントロール")]
        private MissionListControll missionListControll;
        [SerializeField]
        [Header("アイコンプレハブ")]
        private List<GameObject> iconObjList;
        [SerializeField]
        [Header("アイコンプレハブ")]
        private GameObject iconPrefab;
        [Header("報酬個数ラベルリスト")]
        [SerializeField]
        private List<UILabel> rewardNumLabelList = new List<UILabel>();

        [Header("好感度表示オブジェクト")]
        [SerializeField]
        private GameObject favoriteInfoObj;
        [SerializeField]
        [Header("OKボタン")]
        private UISpriteButton okButton;

        [Header("シーン管理")]
        [SerializeField]
        private MissionInfo missionInfo;

        [Header("タッチ妨害")]
        [SerializeField]
        private GameObject touchDefender;

        //Server用
        
        private Data.Mission mission;
        /// <summary>
        /// Two-entry array stepped along with the slots and labels in SetRewardLabel.
        /// </summary>
        private Data.RewardBase[] rewardArray = new Data.RewardBase[2];
        /// <summary>
        /// Reset on each Open and set only when MissionClearDialogStart finds a non-favorability
        /// prize; EndClose uses it to choose between restarting the mission list and reopening the
        /// list window.
        /// </summary>
        private bool receivedFlg = false;

        //==================== 初期化 ====================
        // マネージャの取得
        protected override void Awake()
        {
            okButton.SetTapEvent(OnOKTap, null, null, null);
        }

        //==================== 開閉制御 ====================

        // ウィンドウオープン
        public void Open(Data.Mission _mission)
        {
            // Labels and icons are filled before the object is activated.
            Initialize(_mission);
            receivedFlg = false;

            gameObject.SetActive(true);
            rewardInfoObj.transform.localPosition = infoPosition;
            balloonObj.transform.localPosition = balloonPosition;
            //アニメーション
            Hashtable MoveArg = new Hashtable();
            // For MoveFrom this is the start: the panel appears at local x 480 and eases back to
            // infoPosition.
            MoveArg.Add("x", 480);//from
            MoveArg.Add("time", moveTime);
            MoveArg.Add("easetype", iTween.EaseType.easeOutCirc);
            MoveArg.Add("islocal", true);
            // 実行部分
            iTween.MoveFrom(rewardInfoObj, MoveArg);

            // こっちは0 → 1にor → 0
            balloonObj.transform.localScale = Vector3.one;

            // The balloon is set to full scale and then grows from zero while it flies in from the
            // Live2D object.
            Hashtable ScaleArg = new Hashtable();
            ScaleArg.Add("x", 0);//from
            ScaleArg.Add("y", 0);
            ScaleArg.Add("time", moveTime);
            ScaleArg.Add("easetype", iTween.EaseType.easeInOutCubic);
            ScaleArg.Add("islocal", true);
            // 実行部分
            iTween.ScaleFrom(balloonObj, ScaleArg);

            // Live2Dの位置から出てくる
            Hashtable PosArg = new Hashtable();
            // This tween has no islocal, so these x and y are world coordinates, which matches
            // reading transform.position here.
            PosArg.Add("x", live2DObject.transform.position.x);
            PosArg.Add("y", live2DObject.transform.position.y);
            PosArg.Add("time", moveTime);
            PosArg.Add("easetype", iTween.EaseType.easeOutCubic);
            // 実行部分
            iTween.MoveFrom(balloonObj, PosArg);

            // Re-enabled on each Open because OnOKTap disables the button.
            okButton.Enable = true;
        }

        // ウィンドウクローズ
        public void Close()
        {
            //アニメーション
            Hashtable MoveArg = new Hashtable();
            // With MoveTo, 480 is where the panel ends. Only this tween carries a completion
            // callback, so EndClose runs once per Close.
            MoveArg.Add("x", 480);//from
            MoveArg.Add("time", moveTime);
            MoveArg.Add("easetype", iTween.EaseType.easeOutCirc);
            MoveArg.Add("islocal", true);
            MoveArg.Add("oncomplete", "EndClose");
            MoveArg.Add("oncompletetarget", this.gameObject);

            // 実行部分
            iTween.MoveTo(rewardInfoObj, MoveArg);

            // Scale
            Hashtable ScaleArg = new Hashtable();
            // The balloon shrinks to zero scale while the panel leaves.
            ScaleArg.Add("x", 0);//from
            ScaleArg.Add("y", 0);
            ScaleArg.Add("time", moveTime);
            ScaleArg.Add("easetype", iTween.EaseType.easeInOutCubic);
            ScaleArg.Add("islocal", true);
            // 実行部分
            iTween.ScaleTo(balloonObj, ScaleArg);
        }

        private void EndClose()
        {
            // The screen and the touch blocker go off before control returns to the list.
            gameObject.SetActive(false);
            touchDefender.SetActive(false);

            // After a non-favorability reward, MissionInfo.GetMissionListStart is called;
            // otherwise the existing list window simply reopens.
            if (receivedFlg)
                missionInfo.GetMissionListStart();
            else
                missionListControll.Open();

            
        }

        //==================== 内部制御 ====================

        // 初期化
        public void Initialize(Data.Mission _mission)
        {
            // パラメータの記録
            mission = _mission;

            // 吹き出しは報酬獲得時のもの
            balloonLabel.text = mission.CompleteMessage;

            //報酬ラベルの設定
            SetRewardLabel();
        }

        // 報酬ラベルの設定
        private void SetRewardLabel()
        {
            // 子要素の破棄
            foreach (GameObject obj in iconObjList)
            {
                Destroy(obj);
            }

            // The three enumerators advance together, one step per prize, so PrizeList must have
            // no more entries than there are slots and labels.
            var rewardObjIterator = rewardObjList.GetEnumerator();
            var rewardLabelIterator = rewardNumLabelList.GetEnumerator();
            var rewardArrayIterator = rewardArray.GetEnumerator();

            foreach (var prize in mission.PrizeList)
            {
                rewardObjIterator.MoveNext();
                rewardLabelIterator.MoveNext();
                rewardArrayIterator.MoveNext();

                GameObject rewardObj = rewardObjIterator.Current;
                UILabel label = rewardLabelIterator.Current;
                
                GameObject obj = Instantiate(iconPrefab);
                obj.transform.parent = rewardObj.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                Data.RewardBase reward = (Data.RewardBase)rewardArrayIterator.Current;
                reward = new Data.RewardBase();

                reward.category = prize.Category;
                reward.value = prize.Value;
                reward.amount = prize.Amount;

                // The icon is built from a copy of the prize's category, value and amount.
                obj.GetComponent<RewardIcon>().Initialize(reward, true);

                iconObjList.Add(obj);

                // For example, an amount of 3 shows "x3".
                label.text = "x" + reward.amount;
            }
        }

        // OKボタンを押したとき
        public void OnOKTap(GameObject sender)
        {
            //報酬受け取りの要請、返信を受け次第クローズ
            missionInfo.StartReceiveMissionReward(mission.ID);
            // The button stays disabled until the next Open, so repeated taps send no further
            // claims.
            okButton.Enable = false;
        }

        // お願い報酬を受け取った後に出すダイアログ
        public void MissionClearDialogStart()
        {
            // Only the first prize in the reply that is not GoodFeel is shown; any later ones are
            // passed over.
            Data.RewardBase showReward = new Data.RewardBase();

            // For example, a reply of [GoodFeel 5, item 2] shows the item and sets receivedFlg,
            // and after the dialog the favorability amount is taken from the mission's own
            // PrizeList.
            foreach (Api.Response.UserMissionPrize prize in missionInfo.ReceivedPrize.prizes)
            {
                if (prize.category != (int)RewardCategory.GoodFeel)
                {
                    receivedFlg = true;
                    showReward.category = prize.category;
                    showReward.value = prize.value;
                    showReward.amount = prize.amount;

                    break;
                }
            }

            if (receivedFlg)
            {
                string title = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupLine.MISSION_REWARD_GET_TITLE);
                string message = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupLine.MISSION_REWARD_GET);
                SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                    DialogManager.DIALOG_TYPE.REWARD_ICON,
                    DialogManager.DIALOG_BUTTON_TYPE.OK,
                    title,
                    message,
                    MissionClearDialogResult);

                // The dialog that was just added is fetched back so its icon and texts can be
                // filled in.
                SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<RewardIconDialog>().SetRewardIcon(
                    showReward,
                    title,
                    message);
            }
            else
            {
                // With no other prize, the screen goes straight to the favorability gain and
                // blocks touches meanwhile.
                SetFavoriteParam(UpFavoriteNum());
                touchDefender.SetActive(true);
            }
        }

        private void MissionClearDialogResult(DialogManager.DIALOG_RESULT _result)
        {
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            // The amount comes from mission.PrizeList, not from the reply, and is 0 when the
            // mission has no GoodFeel prize.
            int num = UpFavoriteNum();

            if (num > 0)
            {
                SetFavoriteParam(num);
                touchDefender.SetActive(true);
            }
            else
            {
                // No favorability gain: points are stored and the screen closes at once.
                SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint(missionInfo.ReceivedPrize.user_point);
                Close();
            }
        }

        /// <summary>
        /// Compares the first feeling-up member's rank in the player's data with the rank in the
        /// reply. For example, held 2 and replied 3 gives a difference of 1, so the gain animation
        /// is followed by LVUpDialog; held 3 and replied 3 stores points, and the animation is
        /// followed by Close. The reply needs at least one feeling_up_members entry.
        /// </summary>
        public void SetFavoriteParam(int num)
        { 
            // ObjectIndex != static_data.member.member_idの場合があるので、member_idで比較する

            int rank = SingletonMonoBehaviour<GameManager>.Instance.Player.MemberList[missionInfo.ReceivedPrize.feeling_up_members[0].member_id].Rank;
            int updateRank = missionInfo.ReceivedPrize.feeling_up_members[0].rank;

            if (updateRank - rank > 0)
            {
                favoriteInfoObj.GetComponent<FavoriteInfo>().AddFavoriteParam(num, LVUpDialog);
            }
            else
            {
                SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint(missionInfo.ReceivedPrize.user_point);
                favoriteInfoObj.GetComponent<FavoriteInfo>().AddFavoriteParam(num, Close);
            }
               
        }

        private void LVUpDialog()
        {
            // The sound plays, the rank-up dialog is added, and its parameters are set right
            // after.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MISSION_LEVELUP_POPUP);
            SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                DialogManager.DIALOG_TYPE.MISSION_RANKUP,
                DialogManager.DIALOG_BUTTON_TYPE.OK,
                string.Empty,
                string.Empty,
                LVUpDialogResult
            );

            Data.RewardBase rewardLabelData = missionInfo.GetFavoriteReward();
            Api.Response.UserMissionPrizeList rewarldParam = missionInfo.ReceivedPrize;

            // The dialog gets the member's new rank, the player level after the claim, and stamina
            // before and after the claim.
            int missionMemberLV = rewarldParam.feeling_up_members[0].rank;
            int afterLV = rewarldParam.new_status.lv;

            int beforeStamina = rewarldParam.old_status.user_stamina.stamina;
            int afterStamina = rewarldParam.new_status.user_stamina.stamina;

            SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<MissionRankUpDialog>().SetRewardParameter(rewardLabelData, missionMemberLV, afterLV, beforeStamina, afterStamina);
        }

        private void LVUpDialogResult(DialogManager.DIALOG_RESULT _result)
        {
            // Close starts the slide-out, and in the same call the dialog is closed and the
            // reply's stamina and points are stored.
            Close();
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserStamina(missionInfo.ReceivedPrize.new_status.user_stamina);
            SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint(missionInfo.ReceivedPrize.user_point);
        }
        // 好感度を上げるパラメータを返す
        private int UpFavoriteNum()
        {
            // Returns the first GoodFeel amount; for example, [item, GoodFeel 10] gives 10.
            foreach (Data.MissionPrize prize in mission.PrizeList)
            {
                if (prize.Category == (int)RewardCategory.GoodFeel)
                    return prize.Amount;
            }

            return 0;
        }
        
    }
}
