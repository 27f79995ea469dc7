/*
 * Displays one evolution item as an icon and an owned count. Initialize stores the id and count
 * and updates only the parts that are assigned in the inspector.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 進化アイテムオブジェクト
    /// </summary>
    public class EvolutionItemObject : JallelixBehaviour
    {
        [SerializeField]
        private UILabel numLabel;

        [SerializeField]
        private ItemIcon itemIcon;

        private int itemId;
        private int num;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        public void Initialize(int itemId, int num)
        {
            this.itemId = itemId;
            this.num = num;
     
            if (itemIcon != null)
            {
                // The icon is looked up by the item id converted to a string.
                itemIcon.Initialize(ItemIcon.IconType.Item, this.itemId.ToString());
            }
            if (numLabel != null)
            {
                numLabel.text = this.num.ToString();
            }
        }
    }
}
