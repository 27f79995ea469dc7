/*
 * Shows one reward as a card, costume or item icon and builds its display name. Awake creates one
 * instance of each icon prefab as a child on the parent's layer and hides all of them. Initialize
 * then shows only the icon that fits the reward category and fills it from rewardData.value. The
 * name starts from the category's content text in the master RewardCategoryTable. SetParentDepth
 * offsets the NGUI depth of every widget under the three icons by this widget's depth.
 */
using JALLELIX.Data;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 報酬アイコンクラス.
    /// </summary>
    public class RewardIcon : JallelixBehaviour
    {
        [SerializeField]
        private GameObject cardIconPrefab = null;

        [SerializeField]
        private GameObject costumeIconPrefab = null;

        [SerializeField]
        private GameObject itemIconPrefab = null;

        private CardIcon cardIcon = null;
        private CostumeIconObj costumeIcon = null;
        private ItemIcon itemIcon = null;
        private UIWidget widget = null;
        private string itemIconName = string.Empty;
        private RewardBase data = null;

        protected override void Awake()
        {
            base.Awake();
            widget = GetComponent<UIWidget>();
            
            // Children take the parent's layer when there is a parent, otherwise this object's own
            // layer.
            GameObject parent = gameObject;
            if (transform.parent != null)
            {
                parent = transform.parent.gameObject;
            }

            // The three icons are created once and live as long as this object; Initialize only
            // toggles which one is active. Each prefab has to carry its matching icon component.
            GameObject obj = Instantiate(this.cardIconPrefab);
            NGUITools.SetLayer(obj, parent.layer);
            cardIcon = obj.GetComponent<CardIcon>();
            cardIcon.transform.SetParent(transform, false);
            cardIcon.name = "CardIconButton";

            obj = Instantiate(this.costumeIconPrefab);
            NGUITools.SetLayer(obj, parent.layer);
            costumeIcon = obj.GetComponent<CostumeIconObj>();
            costumeIcon.transform.SetParent(transform, false);
            costumeIcon.name = "CostumeIcon";

            obj = Instantiate(this.itemIconPrefab);
            NGUITools.SetLayer(obj, parent.layer);
            itemIcon = obj.GetComponent<ItemIcon>();
            itemIcon.transform.SetParent(transform, false);
            itemIcon.name = "ItemIcon";
            SetIconsActive(false);
        }

        protected override void Start()
        {
            base.Start();
            // Applies this widget's own depth to the child icons once they exist.
            SetParentDepth(widget.depth);
        }

        /// <summary>
        /// Depths are added, not assigned. A child widget at depth 2 becomes 12 after
        /// SetParentDepth(10), and 22 if it is called again with 10. Start already calls it once.
        /// </summary>
        public void SetParentDepth(int depth)
        {
            widget.depth = depth;
            SetDepthAllChildrens(cardIcon.transform, widget.depth);
            SetDepthAllChildrens(costumeIcon.transform, widget.depth);
            SetDepthAllChildrens(itemIcon.transform, widget.depth);
        }

        /// <summary>
        /// In the Costume case, enebled is not applied; every other handled category passes it to
        /// the icon's SetEnabled.
        /// </summary>
        public void Initialize(RewardBase rewardData, bool enebled = true)
        {
            data = rewardData;
            // Hiding every icon first lets a reused RewardIcon show only the one chosen now.
            SetIconsActive(false);

            // The category's content text is the base name. The Card, Item, Costume and
            // EpisodeUnLock cases may append a space and the specific name.
            itemIconName = Singleton<Master>.Instance.RewardCategoryTable[rewardData.category].content;
            // Categories not matched below leave all icons hidden but still set Category and
            // ItemName.
            Category = (RewardCategory)rewardData.category;
            switch ((RewardCategory)rewardData.category)
            {
                case RewardCategory.GameMoney:
                    itemIcon.gameObject.SetActive(true);
                    itemIcon.Initialize(ItemIcon.IconType.GameMoney, string.Empty);
                    itemIcon.SetEnabled(enebled);
                    break;
                case RewardCategory.FriendPoint:
                    itemIcon.gameObject.SetActive(true);
                    itemIcon.Initialize(ItemIcon.IconType.FriendPoint, string.Empty);
                    itemIcon.SetEnabled(enebled);
                    break;
                case RewardCategory.Card:
                    // Only a RewardGacha carries evolution_step; any other RewardBase is shown at
                    // evolution step 1.
                    RewardGacha cardData = rewardData as RewardGacha;
                    int Evolution = 1;
                    if (cardData != null)
                    {
                        Evolution = cardData.evolution_step;
                    }
                    cardIcon.gameObject.SetActive(true);
                    // Here value is the card id. In the Item, Costume and EpisodeUnLock cases it
                    // is the item, costume or episode id.
                    cardIcon.Initialize(rewardData.value, Evolution, CardIcon.Type.Reward, 0);
                    cardIcon.SetEnabled(enebled);
                    itemIconName += " " + cardIcon.Data.CardName;
                    break;
                case RewardCategory.Item:
                    itemIcon.gameObject.SetActive(true);
                    itemIcon.Initialize(ItemIcon.IconType.Item, rewardData.value.ToString());
                    itemIcon.SetEnabled(enebled);

                    // An item id missing from ItemTable leaves the name as the category text
                    // alone.
                    if (Singleton<Master>.Instance.ItemTable.ContainsKey(rewardData.value) == true)
                    {
                        itemIconName += " " + Singleton<Master>.Instance.ItemTable[rewardData.value].name;
                    }
                    break;
                case RewardCategory.Costume:
                    costumeIcon.gameObject.SetActive(true);
                    int id = rewardData.value;
                    JALLELIX.Data.Costume costume = new JALLELIX.Data.Costume(id);
                    costumeIcon.SetParam(0, costume);
                    costumeIcon.Wear = false;
                    itemIconName += " " + costume.Data.costume_name;
                    break;
                case RewardCategory.GoodFeel:
                    itemIcon.gameObject.SetActive(true);
                    itemIcon.Initialize(ItemIcon.IconType.GoodFeel, string.Empty);
                    itemIcon.SetEnabled(enebled);
                    break;
                case RewardCategory.EpisodeUnLock:
                    itemIcon.gameObject.SetActive(true);
                    itemIcon.Initialize(ItemIcon.IconType.Episode, string.Empty);
                    itemIcon.SetEnabled(enebled);

                    if (Singleton<Master>.Instance.EpisodeTable.ContainsKey(rewardData.value) == true)
                    {
                        itemIconName += " " + Singleton<Master>.Instance.EpisodeTable[rewardData.value].title;
                    }
                    break;
                case RewardCategory.JallelixTicket:
                    itemIcon.gameObject.SetActive(true);
                    itemIcon.Initialize(ItemIcon.IconType.JallelixTicket, string.Empty);
                    itemIcon.SetEnabled(enebled);
                    break;
            }
        }

        private void SetIconsActive(bool active)
        {
            itemIcon.gameObject.SetActive(active);
            cardIcon.gameObject.SetActive(active);
            costumeIcon.gameObject.SetActive(active);
        }

        private void SetDepthAllChildrens(Transform targetTransform, int depth)
        {
            var widgets = targetTransform.GetComponentsInChildren<UIWidget>();
            for (int i = 0; i < widgets.Length; i++)
            {
                widgets[i].depth += depth;
            }
        }

        /// <summary>
        /// 報酬カテゴリ
        /// </summary>
        public RewardCategory Category { get; set; }

        public string ItemName
        {
            get
            {
                return itemIconName;
            }
        }

        /// <summary>
        /// Only card rewards have a member: the card's MemberID is looked up in the player's
        /// MemberList. Other categories give an empty string.
        /// </summary>
        public string ItemUserMember
        {
            get
            {
                if (Category == RewardCategory.Card)
                {
                    return SingletonMonoBehaviour<GameManager>.Instance.Player.MemberList[this.cardIcon.Data.MemberID].Name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 生成元のデータ
        /// </summary>
        public RewardBase Data
        {
            get
            {
                return this.data;
            }
        }

        public bool Enabled { get; protected set; }

        /// <summary>
        /// Reward type that adds the evolution step read by the Card case of Initialize.
        /// </summary>
        public class RewardGacha : RewardBase
        {
            public int evolution_step { get; set; }
        }
    }
}
