/*
 * Wraps a user costume record from the API and resolves its master row through CostumeTable by
 * costume ID.
 */
using UnityEngine;
using JALLELIX.Api.Response;
using JALLELIX.Data;

namespace JALLELIX.Data
{
	public class Costume
	{
		private UserCostume costume;

        /// <summary>
        /// Leaves the wrapped record null, so ID, Data, UserCostumeID and FileID need one of the
        /// other constructors.
        /// </summary>
        public Costume()
        {
        }

        /// <summary>
        /// テスト用
        /// </summary>
        /// <param name="id">衣装ID.</param>
        public Costume(int id)
        {
            costume = new JALLELIX.Api.Response.UserCostume();
            costume.user_costume_id = 0;
            costume.costume_id = id;
        }

        public Costume(UserCostume costume)
        {
            this.costume = costume;
        }

		/// <summary>
		/// 衣装ID
		/// </summary>
		/// <value>The I.</value>
		public int ID { get { return costume.costume_id; } }

        public CostumeMaster Data { get { return Singleton<Master>.Instance.CostumeTable[ID]; } }

        /// <summary>
        /// USER衣装ID
        /// </summary>
        /// <value>The no.</value>
        public int UserCostumeID { get { return costume.user_costume_id; }}

        /// <summary>
        /// Zero-pads the member ID to at least four digits, so 7 becomes "0007"; longer IDs are
        /// kept whole.
        /// </summary>
        public string FileID { get { return string.Format("{0:D4}", Data.member_id); } }
	}
}
