/*
 * Request bodies the API classes pass as the param of PostRequest. SerialCodeApi fills
 * SerialCodeInput and ShopApi fills PurchaseReceipt. UserCostume and UserCostumeList repeat names
 * from Api.Response, so files that import both must qualify them.
 */
using System;

namespace JALLELIX
{
	namespace Api
	{
		namespace Request
		{
			[Serializable]
			public class MaterialCard
			{
				public int[] materials;
			}

			[Serializable]
			public class PurchaseReceipt
			{
				public string receipt;
				public string signature64;
			}

			[Serializable]
			public class SellCard
			{
				public int[] sell_user_card_ids;
			}
			
			public class SerialCodeInput
			{
				public string serial_code;	// シリアルコード
			}

			[Serializable]
			public class UserCardLock
			{
				public int user_card_id;
				public int lock_flg;	// 0:ロック解除 1:ロック
			}

			[Serializable]
			public class UserCardLockList
			{
				public UserCardLock[] card_locks;
			}

			[Serializable]
			public class UserCostume
			{
				public int user_member_id;
				public int user_costume_id;
			}

			[Serializable]
			public class UserCostumeList 
			{
				public UserCostume[] user_costumes;
			}
		}
	}
}
