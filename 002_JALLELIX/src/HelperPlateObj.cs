/*
 * Shows one helper as a plate. SetParam stores the helper, fills the name, level, HP, attack,
 * skill and last-login labels from it and its card, creates the card icon once, and wires tap and
 * hold handling. Tapping the plate records the helper as the player's selection and then calls the
 * optional callback, while holding the icon opens CardDetail for that card. The getters at the end
 * all read from the stored helper, so SetParam must have run first.
 */
using UnityEngine;
using JALLELIX;
using JALLELIX.Data;
using System;

namespace JALLELIX
{
    public class HelperPlateObj : JallelixBehaviour {
        public enum STATE
        {
            NOT_OPEN,   //開催前
            NEW,        //新規(Zero)
            NONE,       //通常(クリアしていないステージ選択状態)
            CLEAR = 9,  //クリア
            EXCELLENT,
        }

        private enum STEP
        {
            INIT,   //初期化
            IN_ANIM,//入場アニメ
            WAIT,   //待機
            OUT_ANIM,//退場アニメ
            END,    //終了
        }

    	[SerializeField]
    	[Header("タイトル表示")]
    	private int index;

    	[SerializeField]
    	[Header("タイトル表示")]
    	private GameObject titleObj;

        [SerializeField]
        [Header("アイコンRoot")]
        private GameObject iconRoot;

        [SerializeField]
        [Header("プレイヤー名")]
        private UILabel nameLabel;

        [SerializeField]
        [Header("LV")]
        private UILabel lvLabel;

        [SerializeField]
        [Header("HP")]
        private UILabel hpLabel;

        [SerializeField]
        [Header("攻撃力")]
        private UILabel attackLabel;

        [SerializeField]
        [Header("スキル")]
        private UILabel skillLabel;

        [SerializeField]
        [Header("ログイン時間")]
        private UILabel loginLabel;

        [SerializeField]
        [Header("フレンドアイコン")]
        private GameObject friendIconObj;

        private JALLELIX.Data.Helper helperData;
        private System.Action<GameObject> callback;
        private UISpriteButton spriteButton;

        /// <summary>
        /// Kept across SetParam calls, so the icon is created only once per plate.
        /// </summary>
        private GameObject iconObj;
        
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

    	public bool Title {
    		set { 
    			titleObj.SetActive(value);
    		}
    	}

        public JALLELIX.Data.Helper Data {
            get { return helperData; }
        }

        public int UserID {
            get { return helperData.ID; }
        }
        
    	public void SetParam(int _index,JALLELIX.Data.Helper _data, bool _title = true, System.Action<GameObject> _callback = null, UIScrollView view = null)
    	{
            // Parameterを格納
    		Index = _index;
            helperData = _data;
            
            // _data and its CardData must be non-null, since every label below reads from them.
            JALLELIX.Data.Card card = helperData.CardData;

            nameLabel.text = helperData.Name;
            lvLabel.text = card.Lv.ToString();
            hpLabel.text = card.HP.ToString();
            attackLabel.text = card.Attack.ToString();
            skillLabel.text = card.SkillName;
            loginLabel.text = "最終ログイン:" + helperData.LastLoginText;

            // Iconの生成
            if(iconObj == null) {
                // Loaded from Resources and parented under iconRoot with unit scale and zero
                // offset, so it sits at iconRoot's origin.
                iconObj = Instantiate(Resources.Load("Meta/CardIcon/CardIconButton")) as GameObject;
                iconObj.transform.parent = iconRoot.transform;
                iconObj.transform.localScale = Vector3.one;
                iconObj.transform.localPosition = Vector3.zero;
                iconObj.GetComponent<CardIconButton>().SetDepth(100, iconObj.transform);
                
            }
            // カードの設定
            iconObj.GetComponent<CardIconButton>().Initialize(view, card, CardIcon.Type.Friend, 0);
            
            // HoldEventを受け取る
            iconObj.GetComponent<CardIconButton>().Holded += OnHoldIcon;

            // FriendStatus 0 shows the friend icon; any other value hides it.
            if(helperData.FriendStatus == 0) {
                friendIconObj.SetActive(true);
            }
            else {
                friendIconObj.SetActive(false);
            }

    		Title  = _title;
    		callback = _callback;
    		spriteButton = gameObject.GetComponent<UISpriteButton>();
    		spriteButton.SetTapEvent(OnTapedHelper);
    		// Without a callback the button is disabled, although OnTapedHelper stays registered
    		// as its tap event.
    		if(callback == null)spriteButton.SetDisable();
    	}

        void OnHoldIcon(CardIconButton sender) {
            // 該当カードを取得
            CardIcon card = sender.GetComponent<CardIcon>();

            // The card reaches the detail scene through the player's CardDetailPassingData, which
            // is set before the scene change is requested.
            SingletonMonoBehaviour<JALLELIX.GameManager>.Instance.Player.CardDetailPassingData.CardData = card.Data;

            // 変更をコールするのはシーンとヘッダ
            GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().CurrentScene.RequestChangeScene("CardDetail");
        }

        /// <summary>
        /// 助っ人ボタンタップ時の挙動
        /// </summary>
        /// <param name="sender"></param>
    	private void OnTapedHelper(GameObject sender) {
            // The selection is stored before the callback runs, so the callback can read it from
            // the player.
            SingletonMonoBehaviour<JALLELIX.GameManager>.Instance.Player.SelectedHelper = helperData;

    		if(callback != null)callback(sender);
    	}

    	public JALLELIX.Data.Card GetCard()
    	{
    		return Data.CardData;
    	}

    	public string GetUserName()
    	{
    		return Data.Name;
    	}

    	public string GetSuppertID()
    	{
    		return Data.SupportID;
    	}

    	public int GetUserID()
    	{
    		return Data.ID;
    	}

    	public int GetUserRank()
    	{
    		return Data.LV;
    	}

    	public int GetFriendNum()
    	{
    		return Data.FriendNum;
    	}

    	public int GetFriendMax()
    	{
    		return Data.FriendMax;
    	}

    	public int GetClearChapterCount()
    	{
    		return Data.ClearStageCount;
    	}

    	public int GetTotalLoginCount()
    	{
    		return Data.TotalLoginCount;
    	}

    	public int GetLastLogin()
    	{
    		return Data.LastLoginTime;
    	}

    	public int GetFriendStatus()
    	{
    		return Data.FriendStatus;
    	}
    }
}
