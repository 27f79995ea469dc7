/*
 * Drives in-app purchases by combining a server shop API with a native store plugin.
 * getProductList fetches products from the server, registers their keys with the store, waits for
 * store initialisation and copies store prices in. buyProduct starts a store payment, then sends
 * the receipt and signature to the server to credit user points. recoverUnsettleReceipt reloads
 * the list and resends any receipt the plugin still holds. Each coroutine resets IsError and
 * IsCancel at its start, so callers should read them after the returned Coroutine completes, and
 * network failures go through RetryOrDie.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace JALLELIX
{
	public class PurchaseManager : SingletonMonoBehaviour<PurchaseManager>
	{
		public PurchaseManager()
		{
		}

		//=✄ ----------------------------------------------------------------------------
		// properties
		//=✄ ----------------------------------------------------------------------------
		public int MonthlyTotalPurchase
		{
			get
			{
				// Comes from the server's shop list and stays 0 until getProductList has
				// succeeded, because shopData starts empty.
				return shopData.purchase_total;
			}
		}
		
		public System.Collections.Generic.IEnumerable<ShopProduct> Products
		{
			get
			{
				// Prices are only filled after the native store initialises in getProductList, so
				// before then this yields nothing.
				return	shopData.products.Where( p => !string.IsNullOrEmpty(p.price) );
			}
		}
		
		public bool IsBusy
		{
			get
			{
				return isCoroutineRunning;
			}
		}
		
		public bool IsCancel
		{
			// True when the last purchase or recovery ended without credited points and without an
			// error, for example an abandoned store payment or a 403 from the server.
			get;
			protected set;
		}
		
		public bool IsError
		{
			// Set when a server request ends in a non-retryable failure or when the player
			// declines the retry offered by RetryOrDie.
			get;
			protected set;
		}

		public bool HasUnsettleReceipt
		{
			get
			{
				// Queries the plugin on every read. A non-empty receipt means a store payment
				// finished but was not cleared, because only server acceptance or a 401 clears it.
				return !string.IsNullOrEmpty( NativePurchase.inAppPurchaseGetReceipt() );
			}
		}

		//=✄ ----------------------------------------------------------------------------
		// life cycle event
		//=✄ ----------------------------------------------------------------------------
		protected override void Awake()
		{
			base.Awake();
			// Plugin creation, ShopApi attachment and listener registration happen only when
			// InstanceObjectOnAwake returns true.
			if ( InstanceObjectOnAwake( gameObject ) )
			{
                NativePurchase = new NativePurchasePlugin();

				ShopApi api = GetComponent<ShopApi>();
				if ( api == null )
				{
					gameObject.AddComponent<ShopApi>();
				}
				
				// Registers an ActivityListener on the current Android activity so activity
				// results from the store flow reach NativePurchase.inAppPurchaseOnResult.
				var unityPlayer	= new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				var activity	= unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
				activity.Call( "setListener", new ActivityListener() );

			}
			return;
		}

		public Coroutine GetProductList()
		{
			return StartCoroutine( getProductList() );
		}
		
		protected IEnumerator getProductList()
		{
			bool	isFinished	= false;
			while ( !isFinished )
			{
				// The scope is entered on each pass. continue and break leave both it and the
				// request's using block, so each retry starts with a fresh request.
				using ( new CoroutineScope( this ) )
				{	//	API通信
					IsError		= false;
					IsCancel	= false;

					ShopApi	api	= GetComponent<ShopApi>();
					if ( api == null )
					{
						api	= gameObject.AddComponent<ShopApi>();
					}

					using ( ApiRequest req = api.GetShopProductList() )
					{
						yield return req;
	
						if ( req.IsSuccess )
						{
							shopData	= req.GetResponse<ShopData>();
						}
						else if ( req.IsTimeOut || req.IsNetworkError )
						{
							// If the player accepts the retry, continue restarts the outer loop
							// and re-sends the list request. If the player declines, RetryOrDie
							// never returns.
							yield return StartCoroutine( RetryOrDie() );
							isFinished	= false;
							continue;
						}
						else
						{
							// Any other server failure ends the loop with IsError set, leaves
							// shopData unchanged and skips store setup.
							IsError		= true;
	
	                        yield return req.DefaultError( this );
							break;
						}
					}

					//商品IDリスト
					var	product_keys		= shopData.products.Select( e => e.product_key ).ToArray();

					//商品ID登録
					NativePurchase.inAppPurchaseBoot( product_keys );

					//初期化
					NativePurchase.inAppPurchaseInit();
					// inAppPurchaseIsInit is true while initialisation is still in progress, and
					// each check waits one frame.
					while  ( NativePurchase.inAppPurchaseIsInit() )
					{
						yield return null;
					}

					if ( NativePurchase.inAppPurchaseIsError() )
					{
						// A store init error retries the whole sequence, including the server
						// request.
						yield return StartCoroutine( RetryOrDie() );
						isFinished	= false;
						continue;
					}

					foreach ( var product in shopData.products )
					{
						// Prices come from the native store, looked up by product_key, and
						// Products shows only products that receive a non-empty string here.
						product.price	= NativePurchase.inAppPurchaseGetPrice( product.product_key );
					}

					isFinished	= true;
				}
            }
            yield break;
        }

        /// <summary>
        /// Shows a yes/no error dialog and waits until it is finished. YES simply returns so the
        /// caller can loop again.
        /// </summary>
        private IEnumerator RetryOrDie()
        {
            DialogBase dialog	= SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                DialogManager.DIALOG_TYPE.COMMON,
                DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
                JallelixStringList.GetString( JallelixStringList.Category.Error, 1 ),
                JallelixStringList.GetString( JallelixStringList.Category.Error, 52 )
            );

            while ( !dialog.IsFinished )
            {
                yield return null;
            }
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            if ( dialog.Result == DialogManager.DIALOG_RESULT.NO )
            {
                IsError		= true;
                IsCancel	= false;

                // NO marks an error, fades out and loads the Title scene.
                SingletonMonoBehaviour<GameManager>.Instance.FadeOut(
                    ()=>
                    {
                        SingletonMonoBehaviour<GameManager>.Instance.LoadLevel( "Title", false );
                    }
                );
                // This loop never finishes, so the calling coroutine stays suspended and never
                // reaches its retry.
                while ( true ){ yield return null; }
            }
        }
		
		public Coroutine BuyProduct( ShopProduct product )
		{
			return	StartCoroutine( buyProduct( product ) );
		}

		/// <summary>
		/// The whole body runs inside PurchaseCoroutineScope, which keeps NGUI buttons disabled
		/// until the coroutine leaves it.
		/// </summary>
		private IEnumerator buyProduct( ShopProduct product )
		{
			using ( new PurchaseCoroutineScope( this ) )
			{
				IsError		= false;
				IsCancel	= false;
				
				NativePurchase.inAppPurchaseAddPayment( product.product_key, string.Empty );

				//課金済み or エラーが起きるまで待つ
				while ( NativePurchase.inAppPurchaseIsNowPayment() && NativePurchase.inAppPurchasePaymentError() == 0 )
				{
					yield return null;
				}

				//エラー
				if ( NativePurchase.inAppPurchasePaymentError() != 0 )
				{
					// After a payment error the store is re-initialised and polled. If a receipt
					// exists afterwards it is still sent to the server, and only a missing receipt
					// counts as a cancel.
					NativePurchase.inAppPurchaseInit();
					while ( NativePurchase.inAppPurchaseIsInit() )
					{
						yield return null;
					}

					//	キャンセル
					if ( string.IsNullOrEmpty( NativePurchase.inAppPurchaseGetReceipt() ) )
					{
						IsCancel	= true;
						yield break;
					}
				}
				
				// The payment event is sent before server verification, using the product's
				// decision_price.
				SingletonMonoBehaviour<PartyTrackManager>.Instance.SendPaymentEvent( product.name, product.product_key, product.decision_price );

				// Every branch below sets isFinish, so the receipt is sent once per purchase.
				bool	isFinish	= false;
				while ( !isFinish )
				{
					string	receipt		= NativePurchase.inAppPurchaseGetReceipt();
					string	signature	= NativePurchase.inAppPurchaseGetSignature();
					
					ShopApi api	= GetComponent<ShopApi>();
					using ( ApiRequest<JALLELIX.Api.Response.UserPoint> req = api.BuyShopProduct( receipt, signature ) )
					{
						yield return req;

						if ( req.IsSuccess )
						{
							var	response	= req.Response;
							
							// The receipt is cleared only after the server accepts it. On any
							// failure it stays with the plugin, so HasUnsettleReceipt remains true
							// and recoverUnsettleReceipt can resend it.
							NativePurchase.inAppPurchaseClearReceipt();

							SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint( response );
							
							IsCancel	= false;
							IsError		= false;
							
							isFinish	= true;
						}
						else if ( req.ErrorCode == 403 )
						{
							// Buttons are enabled only while the dialog is shown so it can be
							// dismissed, then disabled again until the scope ends.
							NGUIButtonBase.PermitButton	= true;

							DialogBase dialog	= SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
								DialogManager.DIALOG_TYPE.COMMON,
								DialogManager.DIALOG_BUTTON_TYPE.OK,
								JallelixStringList.GetString( JallelixStringList.Category.Error, 61 ),
								JallelixStringList.GetString( JallelixStringList.Category.Error, 62 ) );

							while ( !dialog.IsFinished )
							{
								yield return null;
							}
							SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

							NGUIButtonBase.PermitButton	= false;
							
							// A 403 is reported as a cancel, not an error.
							IsCancel	= true;
							IsError		= false;

							isFinish	= true;
						}
						else
						{
							NGUIButtonBase.PermitButton	= true;

							DialogBase dialog	= SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
								DialogManager.DIALOG_TYPE.COMMON,
								DialogManager.DIALOG_BUTTON_TYPE.OK,
								JallelixStringList.GetString( JallelixStringList.Category.Error, 1 ),
								JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, 6, req.ErrorCode ) );
							while ( !dialog.IsFinished )
							{
								yield return null;
							}
							SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
							
							NGUIButtonBase.PermitButton	= false;
							
							// Other failures put the error code into the message and set IsError,
							// and IsCancel keeps the false set at the start.
							IsError		= true;

							isFinish	= true;
						}
					}
				}
			}
		}

        public Coroutine RecoverUnsettleReceipt()
        {
            return StartCoroutine( recoverUnsettleReceipt() );
        }

        /// <summary>
        /// Runs getProductList first as a nested coroutine so the store is booted with the current
        /// product keys. IsCancel is set true beforehand, so finishing with no receipt reads as a
        /// cancel.
        /// </summary>
        protected IEnumerator recoverUnsettleReceipt()
        {
			yield return getProductList();
			
            IsCancel        = true;
            IsError         = false;

            using ( new CoroutineScope( this ) )
            {
                bool isFinished = false;
                while( !isFinished )
                {

                    // Waits out any store initialisation still in progress.
                    while( NativePurchase.inAppPurchaseIsInit() )
                    {
                        yield return null;
                    }

                    // ストア利用できない
                    if ( NativePurchase.inAppPurchaseIsError() )
                    {
                        // After a store error and an accepted retry, the loop goes back to the
                        // init wait.
                        yield return StartCoroutine( RetryOrDie() );
                        isFinished  = false;
                        continue;
                    }

                    // 未課金レシートが残っている場合はAPIに投げて処理する
                    if ( HasUnsettleReceipt )
                    {
                        string receipt	= NativePurchase.inAppPurchaseGetReceipt();
                        if ( !string.IsNullOrEmpty( receipt ) )
                        {
                            string  signature   = NativePurchase.inAppPurchaseGetSignature();

                            ShopApi api = GetComponent<ShopApi>();
                            using ( ApiRequest<JALLELIX.Api.Response.UserPoint> req = api.BuyShopProduct( receipt, signature ) )
                            {
                                yield return req;

                                if ( req.IsSuccess )
                                {
                                    NativePurchase.inAppPurchaseClearReceipt();
                                    SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint( req.Response );

                                    IsCancel    = false;
                                    IsError     = false;
                                    isFinished  = true;
                                }
                                else
                                {
                                    if ( req.IsTimeOut || req.IsNetworkError )
                                    { // retry
                                        yield return StartCoroutine( RetryOrDie() );
                                        isFinished  = false;
                                        continue;
                                    }

                                    // A 401 discards the receipt and counts as a cancel, so that
                                    // receipt is never resent.
                                    if ( req.ErrorCode == 401 )
                                    { // '401 Unauthorized'
                                        NativePurchase.inAppPurchaseClearReceipt();
                                        IsCancel    = true;
                                        IsError     = false;
                                        isFinished  = true;
                                    }
                                    else if ( req.ErrorCode == 403 )
                                    { // '403 Forbidden'
                                        // A 403 keeps the receipt, so HasUnsettleReceipt stays
                                        // true afterwards.
                                        DialogBase dialog   = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                                            DialogManager.DIALOG_TYPE.COMMON,
                                            DialogManager.DIALOG_BUTTON_TYPE.OK,
                                            JallelixStringList.GetString( JallelixStringList.Category.Error, 61 ),
                                            JallelixStringList.GetString( JallelixStringList.Category.Error, 62 ) );

                                        while( !dialog.IsFinished )
                                        {
                                            yield return null;
                                        }
                                        SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                                        IsCancel    = true;
                                        IsError     = false;
                                        isFinished  = true;
                                    }
                                    else
                                    { // Error
                                        // Any other code sets IsError and shows the request's
                                        // default error, and the receipt is kept.
                                        IsCancel    = false;
                                        IsError     = true;
                                        yield return req.DefaultError( this );
                                        isFinished  = true;
                                    }
                                }
                            }
                        }
                    }
                    // Ends the loop after one pass. Only the retry paths above use continue to go
                    // round again.
                    isFinished  = true;
                }
            }
        }
		
		/// <summary>
		/// Created in Awake. ActivityListener reaches it through the singleton Instance to forward
		/// activity results.
		/// </summary>
		protected NativePurchasePlugin NativePurchase;

		protected bool isSuccess	= false;

		/// <summary>
		/// Starts empty so MonthlyTotalPurchase and Products work before the first successful
		/// fetch.
		/// </summary>
		protected ShopData shopData	= new ShopData();

		//=✄ ----------------------------------------------------------------------------
		// inner class
		//=✄ ----------------------------------------------------------------------------
		private class PurchaseCoroutineScope : CoroutineScope
		{
			public PurchaseCoroutineScope( JallelixBehaviour target )
			:	base( target )
			{
				// Buttons stay blocked for the whole purchase. Dispose re-enables them even when
				// the coroutine leaves early through yield break.
				NGUIButtonBase.PermitButton	= false;
			}
			
			public override void Dispose()
			{
				base.Dispose();
				
				NGUIButtonBase.PermitButton	= true;
			}
		}

		[System.Serializable]
		public new class ShopProduct : JALLELIX.Api.Response.ShopProduct
		{
			/// <summary>
			/// Stays null until getProductList copies the store price in.
			/// </summary>
			public string	price	= null;
		}
		
		[System.Serializable]
		protected class ShopData
		{
			/// <summary>
			/// Filled by GetResponse&lt;ShopData&gt; in getProductList.
			/// </summary>
			public int			purchase_total	= 0;
			public ShopProduct[]	products		= new ShopProduct[]{};
		}

		private class ActivityListener : AndroidJavaProxy
		{
			/// <summary>
			/// AndroidJavaProxy forwards calls from Java objects implementing the named interface
			/// to the same-named methods here, so these method names must match that interface.
			/// </summary>
			public ActivityListener() : base("com.unity.exactivity.ExActivityListener") {}
			
			public void onRestart() {
			}
			
			public void onStart() {
			}
			
			public void onResume() {
			}
			
			public void onPause() {
			}
			
			public void onStop() {
			}
			
			public void onActivityResult( int requestCode, int resultCode, AndroidJavaObject data ) {
				// Logs the result and passes it to the plugin. The other lifecycle callbacks do
				// nothing.
				Debug.Log( string.Format( "onActivityResult( {0}, {1}, {2}",requestCode,resultCode,data ) );
				SingletonMonoBehaviour<PurchaseManager>.Instance.NativePurchase.inAppPurchaseOnResult( requestCode, resultCode, data );
			}
		}
	}
}
