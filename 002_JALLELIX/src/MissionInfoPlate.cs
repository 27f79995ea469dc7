/*
 * Fills one row of the mission list. Initialize works out from the status whether the mission is
 * complete. It then sets the title color and stamp, the remaining-time text, the progress label
 * and gauge, and the reward icon and amount. It shows either the detail button or the receive
 * button, and registers a tap handler on the plate. A tap passes the mission to the callback
 * unless the surrounding scroll view is being dragged. HancoFinish plays the stamp sound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace JALLELIX{
    public class MissionInfoPlate : JallelixBehaviour {
        #region serializable
        [Header("お願い内容ラベル")]
        [SerializeField]
        private UILabel titleLabel = null;
        [Header("お願いBGオブジェクト")]
        [SerializeField]
        private GameObject titleObj = null;


        [Header("進捗ラベル")]
        [SerializeField]
        private UILabel progressLabel = null;
        [Header("進捗バースプライト")]
        [SerializeField]
        private SpriteGauge progressBar = null;

        [Header("ハートラベル")]
        [SerializeField]
        private UILabel heartLabel = null;

        [Header("報酬アイコンオブジェクト")]
        [SerializeField]
        private GameObject rewardIconObj = null;

        [Header("報酬ラベル")]
        [SerializeField]
        private UILabel rewardLabel = null;


        [Header("ボタン")]
        [SerializeField]
        private GameObject plateButton = null;
        [Header("詳細")]
        [SerializeField]
        private GameObject detailButton = null;
        [SerializeField]
        [Header("受け取りボタン")]
        private GameObject receiveButton = null;
        /// <summary>
        /// Initialize overwrites this flag from the mission status, so the Inspector value does not
        /// last.
        /// </summary>
        [Header("受け取り可フラグ")]
        [SerializeField]
        private bool completeFlg = false;

        [Header("未達成時のカラー")]
        [SerializeField]
        private Color defaultColor = new Color(1.0f, 0.08235294f, 0.7725490f, 1f);
        [Header("達成時のカラー")]
        [SerializeField]
        private Color completeColor = new Color(0.972549f, 0.90588236f, 0.0f, 1f);

        [Header("残り時間オブジェクト")]
        [SerializeField]
        private GameObject remainTimeObj = null;
        [Header("達成はんこ")]
        [SerializeField]
        private GameObject completeHancoObj = null;



        #endregion

        #region work
        /// <summary>
        /// Set only at the end of Initialize, so taps before then do nothing.
        /// </summary>
        private Action<JALLELIX.Data.Mission> callback = null;

        #endregion
        private JALLELIX.Data.Mission mission;

        public void Initialize(JALLELIX.Data.Mission _mission,Action<JALLELIX.Data.Mission> _callback = null){
            mission = _mission;

            // Any status other than NOT_CLEAR (1) counts as complete, including CLEAR 9, FIX 99
            // and unlisted values.
            completeFlg = (mission.Status == (int)STATUS.NOT_CLEAR) ? false : true;

            SetMainInfo(mission.Data.mission_name,mission.ActiveTime,completeFlg);

            if(completeFlg){
                // A completed mission shows a full gauge, max over max, whatever its stored
                // progress is.
                SetProgress(mission.ProgressMax,mission.ProgressMax);
                receiveButton.SetActive(true);
                // Both branches register the same tap handler; only the visible button differs
                // between them.
                plateButton.GetComponent<UISpriteButton>().SetTapEvent(TapButtonEvent,null,null,null);
                detailButton.SetActive(false);
            }else{
                SetProgress(mission.Progress,mission.ProgressMax);
                detailButton.SetActive(true);
                plateButton.GetComponent<UISpriteButton>().SetTapEvent(TapButtonEvent,null,null,null);
                receiveButton.SetActive(false);

            }

            SetReward(mission.PrizeList);
            callback = _callback;
        }

        /// <summary>
        /// _time is in seconds, and a negative value hides the remaining-time object. The text uses
        /// the largest whole unit with integer division. For example, 90000 gives 1 day, 7200 gives
        /// 2 hours, and 3599 gives 59 minutes.
        /// </summary>
        private void SetMainInfo(string _title,int _time,bool flg = false){
            titleLabel.text = _title;
            SetComplete(flg);

            string before = string.Empty;
            string after = string.Empty;

            if(_time >= 0){
                remainTimeObj.SetActive(true);
                // The leading text differs between a mission still running and one waiting to be
                // received.
                if(!flg){
                    before = JallelixStringList.GetString(JallelixStringList.Category.Popup,JallelixStringList.Popup.MISSION_END_TIME_CONTENT);
                }else{
                    before = JallelixStringList.GetString(JallelixStringList.Category.Popup,JallelixStringList.Popup.MISSION_RECEVING_CONTENT);
                }

                int day = _time /(60*60*24);
                if(day > 0){
                    after = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup,JallelixStringList.Popup.MISSION_LAST_DAYS_CONTENT,day);
                }else{
                    int hour = _time/(60*60);
                    if(hour > 0){
                        after = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup,JallelixStringList.Popup.MISSION_LAST_HOURS_CONTENT,hour);
                    }else{
                        // Under 60 seconds this truncates to 0 minutes, which is still shown.
                        int min = _time/60;
                        after = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup,JallelixStringList.Popup.MISSION_LAST_MINUTES_CONTENT,min);
                    }
                }
                remainTimeObj.GetComponent<UILabel>().text = before + after;
            }else{
                remainTimeObj.SetActive(false);
            }


        }

        private void SetProgress(int num,int max){
            // For example, 3 of 10 shows "3/10" and sets the gauge to 3 out of 10.
            progressLabel.text = num + "/" + max;
            progressBar.MaxValue = max;
            progressBar.CurrentValue = num;
        }
        /// <summary>
        /// Every prize is visited and each one overwrites iconName and rewardAmount, so the last
        /// prize with an icon wins. GoodFeel only fills the heart label and leaves the icon
        /// untouched. Costume and EpisodeUnLock show no amount, because the amount is written only
        /// when it is above 0. An unknown category hides the icon, but a later known prize shows it
        /// again.
        /// </summary>
        private void SetReward(List<JALLELIX.Data.MissionPrize> prizeList){
            string iconName = "item_mini_heart";
            int rewardAmount = 0;
            foreach(JALLELIX.Data.MissionPrize prize in prizeList){
                
                switch((RewardCategory)prize.Category){
                case RewardCategory.GameMoney:
                    rewardIconObj.SetActive(true);
                    iconName = "item_mini_money";
                    rewardAmount = prize.Amount;
                    break;
                case RewardCategory.FriendPoint:
                    rewardIconObj.SetActive(true);
                    iconName = "item_mini_friend";
                    rewardAmount = prize.Amount;
                    break;
                case RewardCategory.Card:
                    rewardIconObj.SetActive(true);
                    // Material cards get the builder icon and other cards get the card icon.
                    if(!Data.Master.Instance.IsMaterialFromCardId(prize.Value)){
                        //魔法少女
                        iconName = "item_mini_CardIcon";
                    }else{
                        //素材
                        iconName = "item_mini_Builder";
                    }
                    rewardAmount = prize.Amount;

                    break;
                case RewardCategory.Item:
                    rewardIconObj.SetActive(true);
                    iconName = "item_mini_Evolution";
                    rewardAmount = prize.Amount;
                    break;
                case RewardCategory.Costume:
                    iconName = "item_mini_costume";
                    rewardIconObj.SetActive(true);
                    break;
                case RewardCategory.GoodFeel:
                    heartLabel.text = string.Empty + prize.Amount;
                    break;
                case RewardCategory.EpisodeUnLock:
                    iconName = "item_mini_episode";
                    rewardIconObj.SetActive(true);
                    rewardAmount = 0;
                    break;
                case RewardCategory.JallelixTicket:
                    rewardIconObj.SetActive(true);
                    iconName = "item_mini_ticket";
                    rewardAmount = prize.Amount;
                    break;
                default:
                    rewardIconObj.SetActive(false);
                    break;
                }
            }

            // activeSelf reads only this object's own flag. With an empty prize list, the icon
            // keeps whatever state it already had.
            if(rewardIconObj.activeSelf){
                rewardIconObj.GetComponent<UISprite>().spriteName = iconName;
                // When the amount is 0, the label keeps its earlier text.
                if(rewardAmount > 0){
                    rewardLabel.text = "x" + rewardAmount;
                }
            }

        }

        private void SetComplete(bool flg){
            if(!flg){
                titleObj.GetComponent<UISprite>().color = defaultColor;
                completeHancoObj.SetActive(false);
            }else{
                titleObj.GetComponent<UISprite>().color = completeColor;
                completeHancoObj.SetActive(true);
            }
        }


        private void TapButtonEvent(GameObject sender){
            // Needs a UIDragScrollView on the same object. A tap is ignored while the scroll view
            // is dragging, so releasing a scroll does not open the mission.
            UIScrollView scroll = GetComponent<UIDragScrollView>().scrollView;
            if(scroll.isDragging){
                return;
            }
            if(callback != null){
                callback(mission);
            }
        }

        private enum REWARD_TYPE{
            NONE = 0,
            HEART = 1,
            MONEY = 2,
            TICKET = 3,
            CARD = 4,

        }

        /// <summary>
        /// These values are compared as ints against the mission's Status.
        /// </summary>
        public enum STATUS{
            NOT_CLEAR = 1,
            CLEAR = 9,
            FIX = 99,
        }

        /// <summary>
        /// Plays only the stamp sound effect; the stamp's visibility is set in SetComplete.
        /// </summary>
        public void HancoFinish(){
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MISSION_STAMP);
        }




    }
}
