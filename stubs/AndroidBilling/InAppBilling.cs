// Stand-in for the billing plug-in's Java class com.unity.androidnative.InAppBilling (the statics NativePurchasePlugin calls and reads): a store that declines every purchase, unless a test has called PayNextPurchase.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace AndroidBilling
{
	public static class InAppBilling
	{
		/// <summary>The request code of the store's purchase screen, handed back through the activity to onResult.</summary>
		const int PurchaseRequest = 10001;
		/// <summary>Android's Activity.RESULT_OK and RESULT_CANCELED.</summary>
		const int ResultOk = -1;
		const int ResultCanceled = 0;
		/// <summary>The store's error code for a purchase it did not make.</summary>
		const int Declined = 1;

		/// <summary>The price every product set here answers, in one fixed format: this store has no price list of its
		/// own (Google Play answers the price set in its console, formatted for the device's locale).</summary>
		public const string Price = "¥---";

		static string s_PublicKey;
		static readonly List<string> s_Products = new List<string>();
		static Activity s_Activity;
		static object s_Context;
		static bool s_PayNext;
		static string s_Buying;
		static string s_Payload;

		/// <summary>True while the billing service is being set up (the game waits while it is).</summary>
		public static bool mIsSetup;
		/// <summary>True while a purchase screen is open.</summary>
		public static bool mIsPurchase;
		/// <summary>True once the last purchase was made and consumed; its receipt and signature are then kept.</summary>
		public static bool mIsConsumed;
		/// <summary>The error code of the last purchase; 0 for none.</summary>
		public static int mIsPurchaseError;
		public static string mReceipt = string.Empty;
		public static string mSignature = string.Empty;

		/// <summary>A new app process: registers this class, UnityPlayer and the activity's class with the engine's Java bridge, with nothing set up yet.</summary>
		public static void Register()
		{
			s_PublicKey = null;
			s_Products.Clear();
			s_Activity = null;
			s_Context = null;
			s_PayNext = false;
			mIsSetup = mIsPurchase = mIsConsumed = false;
			mIsPurchaseError = 0;
			mReceipt = mSignature = string.Empty;
			UnityPlayer.currentActivity = new Activity();
			AndroidJavaClass.Register("com.unity.androidnative.InAppBilling", typeof(InAppBilling));
			AndroidJavaClass.Register("com.unity3d.player.UnityPlayer", typeof(UnityPlayer));
			AndroidJavaClass.Register("com.unity.exactivity.ExActivity", typeof(Activity));
		}

		/// <summary>For tests only: the next purchase of a product set here is paid.</summary>
		public static void PayNextPurchase()
		{
			s_PayNext = true;
		}

		public static void setPublicKey(string key)
		{
			s_PublicKey = key;
		}

		public static void clearProduct()
		{
			s_Products.Clear();
		}

		public static void setProduct(string productId)
		{
			s_Products.Add(productId);
		}

		public static void Init(Activity activity, object context)
		{
			s_Activity = activity;
			s_Context = context;
		}

		/// <summary>Connects to the billing service, which answers at once here.</summary>
		public static void setupBilling()
		{
			mIsSetup = false;
		}

		/// <summary>The price of a product set here; null for any other.</summary>
		public static string inAppPurchaseGetPrice(string productId)
		{
			return s_Products.Contains(productId) ? Price : null;
		}

		/// <summary>Opens the purchase screen; its result comes back through the activity's listener to onResult. It is
		/// paid only for a product set here after PayNextPurchase; otherwise the store declines.</summary>
		public static void onBuy(string productId, string payload)
		{
			bool paid = s_PayNext && s_Products.Contains(productId);
			s_PayNext = false;
			s_Buying = productId;
			s_Payload = payload;
			mIsPurchase = true;
			mIsConsumed = false;
			mIsPurchaseError = 0;
			s_Activity.OnActivityResult(PurchaseRequest, paid ? ResultOk : ResultCanceled);
		}

		/// <summary>The purchase screen's result: a paid purchase is consumed and leaves a Google Play-style receipt, whose
		/// signature is a digest of it (nothing here holds Google's key); any other result is the store's error.</summary>
		public static void onResult(int requestCode, int resultCode, AndroidJavaObject data)
		{
			if (requestCode != PurchaseRequest || !mIsPurchase)
			{
				return;
			}
			mIsPurchase = false;
			if (resultCode != ResultOk)
			{
				mIsPurchaseError = Declined;
				return;
			}
			mReceipt = JsonSerializer.Serialize(new Dictionary<string, object>
			{
				{ "orderId", "GPA." + Guid.NewGuid().ToString("N") },
				{ "productId", s_Buying },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 },
				{ "developerPayload", s_Payload },
			});
			mSignature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(mReceipt)));
			mIsConsumed = true;
		}

		public static void clearReceipt()
		{
			mReceipt = mSignature = string.Empty;
		}
	}
}
