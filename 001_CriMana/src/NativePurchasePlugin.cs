using UnityEngine;
#if UNITY_ANDROID
#endif

public class NativePurchasePlugin {
	private const string RECEIPT_KEY = "jallelix.receipt";
	private const string SIGNATURE_KYE = "jallelix.signature";
	
#if UNITY_ANDROID && !UNITY_EDITOR
	
	private static string JAVA_CLASS_NAME = "com.unity.androidnative.InAppBilling";

	public  void inAppPurchaseBoot(string[] productids) {
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			cls.CallStatic("setPublicKey", "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
			cls.CallStatic("clearProduct");
			int _count = productids.Length;
			for (int i = 0; i < _count; i++) {
				cls.CallStatic("setProduct", productids [i]);
			}
		}
	}
	
	public  void inAppPurchaseInit() {
		Debug.Log ("inAppPurchaseInit()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
			cls.CallStatic("Init", activity, context);
			cls.CallStatic("setupBilling");
		}
	}
	
	public bool inAppPurchaseIsError() {
		Debug.Log ("inAppPurchaseIsError()");
		return false;
	}
	
	public  bool inAppPurchaseIsInit() {
		Debug.Log ("inAppPurchaseIsInit()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			bool isSetup = cls.GetStatic<bool> ("mIsSetup");
			return isSetup;
		}
	}
	
	public string inAppPurchaseGetPrice(string product) {
		Debug.Log ("inAppPurchaseGetPrice()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			string price = cls.CallStatic<string> ("inAppPurchaseGetPrice",product);
			if(!string.IsNullOrEmpty(price) && price != "null"){
				return price;
			}else{
				return null;
			}
		}
	}
	
	public  void inAppPurchaseAddPayment(string product, string payload="") {
		Debug.Log ("inAppPurchaseAddPayment()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			cls.CallStatic("onBuy", product, payload);
		}
	}
	
	public  bool inAppPurchaseIsNowPayment() {
		Debug.Log ("inAppPurchaseIsNowPayment()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			bool isPurchase = cls.GetStatic<bool> ("mIsPurchase");
			bool isConsumed = cls.GetStatic<bool> ("mIsConsumed");
			
			if (!isPurchase && isConsumed) {
				string receipt = cls.GetStatic<string> ("mReceipt");
				string signature = cls.GetStatic<string> ("mSignature");
				Debug.Log ("inAppPurchaseIsNowPayment() receipt => " + receipt);
				Debug.Log ("inAppPurchaseIsNowPayment() signature => " + signature);
				PlayerPrefs.SetString (RECEIPT_KEY, receipt);
				PlayerPrefs.SetString (SIGNATURE_KYE, signature);
				PlayerPrefs.Save ();
				
				return false;
			}
			return true;
		}
	}
	
	public  int inAppPurchasePaymentError() {
		Debug.Log ("inAppPurchasePaymentError()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			int isError = cls.GetStatic<int> ("mIsPurchaseError");
			return isError;
		}
	}
	
	public  string inAppPurchaseGetReceipt() {
		Debug.Log ("inAppPurchaseGetReceipt()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			string receipt = PlayerPrefs.GetString (RECEIPT_KEY, string.Empty);
			if (receipt != null && receipt.Length > 0) {
				Debug.Log ("inAppPurchaseGetReceipt()1 => " + receipt);
				return receipt;
			}
			
			receipt = cls.GetStatic<string> ("mReceipt");
			Debug.Log ("inAppPurchaseGetReceipt()2 => " + receipt);
			
			if (receipt != null && receipt.Length > 0) {
				string signature = cls.GetStatic<string> ("mSignature");
				PlayerPrefs.SetString (RECEIPT_KEY, receipt);
				PlayerPrefs.SetString (SIGNATURE_KYE, signature);
				PlayerPrefs.Save ();
			}
			return receipt;
		}
	}
	
	public  string inAppPurchaseGetSignature() {
		Debug.Log ("inAppPurchaseGetSignature()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			string signature = PlayerPrefs.GetString (SIGNATURE_KYE, string.Empty);
			if (signature != null && signature.Length > 0) {
				Debug.Log ("inAppPurchaseGetSignature()1 => " + signature);
				return signature;
			}
			
			signature = cls.GetStatic<string> ("mSignature");
			Debug.Log ("inAppPurchaseGetSignature()2 => " + signature);
			
			if (signature != null && signature.Length > 0) {
				PlayerPrefs.SetString (SIGNATURE_KYE, signature);
				PlayerPrefs.Save ();
			}
			return signature;
		}
	}
	
	public  void inAppPurchaseClearReceipt() {
		Debug.Log ("inAppPurchaseClearReceipt()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			cls.CallStatic("clearReceipt");
			PlayerPrefs.SetString (RECEIPT_KEY, string.Empty);
			PlayerPrefs.SetString (SIGNATURE_KYE, string.Empty);
		}
	}
	
	public  void inAppPurchaseOnResult(int requestCode, int resultCode, AndroidJavaObject data) {
		Debug.Log ("inAppPurchaseOnResult()");
		using (AndroidJavaClass cls = new AndroidJavaClass (JAVA_CLASS_NAME)) {
			cls.CallStatic("onResult", requestCode, resultCode, data);
		}
	}
#endif
}
