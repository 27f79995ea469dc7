/*
 * Read-only application settings: version strings, frame step lengths in seconds, how many decks
 * one check shows, the currency cap and two encryption key values.
 */
using UnityEngine;

namespace JALLELIX
{
	public static class JallelixProperty
	{
	
		public static string AppVersion
		{
			get
			{
				return "1.0.3";
			}
		}
		
		public static string SaveVersion
		{
			get
			{
				return "1";
			}
		}
	
		public static string CompanyName
		{
			get
			{
				return "EXAMPLE MUSIC";
			}
		}
		//---------------------------------.
		//	フレームレート取得用定数.
		//---------------------------------.
		public static float NormalTimeRate
		{
			get{
				// One step at 30 frames per second, about 0.0333 seconds.
				return 1.0f/30.0f;
			}
		}
		
		public static float CollisionTimeRate
		{
			get{
				// One step at 60 frames per second, about 0.0167 seconds.
				return 1.0f/60.0f;
			}
		}

		//----------------------------------.
		//	1度のチェックに何個デッキ出すか.
		//----------------------------------.
		public static int DeckNum
		{
			get{
				return 5;
			}
		}

		//----------------------------------.
		//	エビチップのマックス値.
		//----------------------------------.
		public static int JallelixTicketMax
		{
			// Not cached; each read goes to the master data singleton, so its data must already be
			// loaded.
			get{ return Singleton<JALLELIX.Data.Master>.Instance.GameConfigData.CurrencyLimit; }
		}

		//----------------------------------.
		//	暗号化キー.
		//----------------------------------.
		public static string CryptKey1
		{
			get{
				return "CRYPT_KEY_PLACEHOLDER";
			}
		}
		public static uint CryptKey2
		{
			get{
				return 0u;
			}
		}
	}
}
