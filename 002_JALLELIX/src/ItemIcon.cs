/*
 * Chooses the NGUI sprite for a reward icon from its type. Fixed types map to fixed names. Item
 * names are built from the item's category in the master ItemTable plus its id. SetEnabled
 * switches between white and the disabled color from MetaProperties.
 */
using UnityEngine;


// EBI名前空間
namespace JALLELIX
{
	public class ItemIcon : JallelixBehaviour
	{
		// アイコンタイプ
		public enum IconType
		{
			GameMoney = 0,
		    FriendPoint,
			Item,
			GoodFeel,
			JallelixTicket,
			Episode
		}

		// プロパティ
		public bool Enabled { get; protected set; }	// 有効・無効

		// メンバ変数
		private UISprite iconSprite;	// アイコンのスプライト

		// 起床時処理
		protected override void Awake()
		{
			base.Awake();

			// 変数を初期化
			iconSprite = GetComponent<UISprite>();
		}
		// 初期化
		public void Initialize(IconType type, string value = "")
		{
			// A type with no case here sets an empty sprite name.
			var spriteName = string.Empty;
			switch (type)
			{
				case IconType.GameMoney:
					spriteName = "item_common_money";
					break;
			    case IconType.FriendPoint:
			        spriteName = "item_common_friend";
			        break;
				case IconType.Item:
					spriteName = GetItemSpriteName(value);
					break;
				case IconType.GoodFeel:
					spriteName = "item_common_heart";
					break;
				case IconType.JallelixTicket:
					spriteName = "item_common_ticket";
					break;
				case IconType.Episode:
					spriteName = "item_common_episode";
					break;
			}
			iconSprite.spriteName = spriteName;
		}

		// 指定されたアイテムIDに対して、使用するスプライト名を取得する
		private string GetItemSpriteName(string itemId)
		{
			int id = 0;
			// A value that is not a number gives an empty sprite name without touching the master
			// table.
			if (!int.TryParse(itemId, out id)) return string.Empty;
			// The table is indexed by the parsed id. An Evolution item with id 12 becomes
			// item_evolution_12, and a category not listed below leaves only the bare id.
			var category = Singleton<JALLELIX.Data.Master>.Instance.ItemTable[id].item_category_id;
			var basePath = string.Empty;
			switch ((ItemCategory)category)
			{
				case ItemCategory.Evolution:
					basePath = "item_evolution_";
					break;
				case ItemCategory.GachaTicket:
					basePath = "item_gachaticket_";
					break;
			}
			return (basePath + itemId);
		}

		// 有効設定
		public void SetEnabled(bool enabled)
		{
			Enabled = enabled;
			if (Enabled)
			{
				iconSprite.color = Color.white;
			}
			else
			{
				// The disabled tint comes from the shared MetaProperties asset.
				iconSprite.color = GameManager.Instance.MetaProperties.IconDisableColor;
			}
		}
	}
}
