/*
 * Thin wrapper over an API item record that exposes its item ID, user item ID and count; setting
 * Num writes through to the wrapped record.
 */
using UnityEngine;
using JALLELIX.Api.Response;

namespace JALLELIX.Data
{
	/// <summary>
	/// アイテムデータ
	/// </summary>
	public class Item
	{
		private JALLELIX.Api.Response.Item item;

		public Item()
        {
            item = new JALLELIX.Api.Response.Item();
        }

		public Item(JALLELIX.Api.Response.Item item)
		{
			this.item = item;
		}

		public int ID { get { return item.item_id; } }
		public int Num { get { return item.num; } set { item.num = value; } }
        public int No { get { return item.user_item_id; } }
    }
}
