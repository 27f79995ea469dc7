/*
 * Runs a shop screen with two tab panels. Awake wires the tab buttons and finds the panels. Start
 * launches Process, which keeps a connecting indicator up while it recovers unsettled receipts,
 * loads the product list into the ticket tab and then fetches the other tab's items from ShopApi.
 * FinishedStartConnecting fires when that sequence ends, even after an error. A successful ticket
 * purchase reruns Process unless a dialog was passed in through SetDialog, and a failed one fades
 * out to a scene chosen by the ticket tab's mode.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
	public class ShopController : JallelixBehaviour
	{
		public enum MODE
		{
			SHOP,
			BATTLE
		}

		public event Action<GameObject> FinishedStartConnecting = (a) => { };

		private OtherTabControl otherTabControl;
		private JallelixTicketTabControl jallelixTicketTabControl;
		private GameObject otherTabObject = null;
		protected override void Awake ()
		{
			base.Awake ();

			// API
			this.gameObject.AddComponent<ShopApi> ();

			// タブ
			var button = base.transform.FindChild("BGMain/Grid/ShopEbitikeTab").GetComponent<UISpriteButton>();
			button.SetTapEvent(this.OnTapedJallelixTicketTab);
			button = base.transform.FindChild("BGMain/Grid/ShopStaminaTab").GetComponent<UISpriteButton>();
			button.SetTapEvent(this.OnTapedOtherTab);
			// Only the second tab button's object is kept; SetActiveOtherTabObject shows or hides
			// it.
			otherTabObject = button.gameObject;

			this.otherTabControl = base.transform.FindChild("Shop_Stamina_Window").GetComponent<OtherTabControl>();
			this.jallelixTicketTabControl = base.transform.FindChild("Shop_Ebitike_Window").GetComponent<JallelixTicketTabControl>();
			this.jallelixTicketTabControl.FinishedBuyProduct += OnFinshedBuyProduct;

			// オブジェクト切り替えの都合上、一回activeにする
			this.otherTabControl.gameObject.SetActive (true);
			this.jallelixTicketTabControl.gameObject.SetActive (true);
		}

		protected override void Start ()
		{
			base.Start ();

			this.StartCoroutine(this.Process());
		}

		private IEnumerator Process ()
		{
			// Disposing the scope at the end of the using block closes the indicator before
			// FinishedStartConnecting fires; the item list is skipped when PurchaseManager reports
			// an error.
			using (new IndicatorScope(INDICATOR_TYPE.CONNECTING)) {
				yield return this.StartCoroutine (Initialize_Coroutine ());

				if (!PurchaseManager.Instance.IsError)
					yield return this.StartCoroutine (GetShopItemList_Coroutine ());
			}
			this.FinishedStartConnecting (this.gameObject);
		}


		/// <summary>
		/// 初期化
		/// </summary>
		private IEnumerator Initialize_Coroutine ()
		{
			// レシート回収
			var purchMan = PurchaseManager.Instance;
			// After receipt recovery there are three outcomes: no error and no cancel shows an OK
			// dialog and waits for it to finish, an error stops here, and a cancel without an
			// error skips the dialog and goes on.
			yield return purchMan.RecoverUnsettleReceipt();

			// 購入処理が終わっていない購入アイテムがあったときのダイアログ
			if (!purchMan.IsError && !purchMan.IsCancel) {
				var dialog = DialogManager.Instance.AddDialog(
					DialogManager.DIALOG_TYPE.COMMON,
					DialogManager.DIALOG_BUTTON_TYPE.OK,
					JallelixStringList.GetString(JallelixStringList.Category.Common, 8),
					JallelixStringList.GetString(JallelixStringList.Category.Common, 9));
				while (!dialog.IsFinished)
					yield return null;
				DialogManager.Instance.CloseAll ();
			} else if (purchMan.IsError) {
				yield break;
			}

			// 商品価格リスト取得
			yield return purchMan.GetProductList();
			if (purchMan.IsError) {
				// An error here leaves the ticket tab uninitialised, and Process then skips the
				// item list because it checks the same IsError flag.
				yield break;
			}

			// エビチケタブ情報初期化
			this.jallelixTicketTabControl.Initialize(
				PurchaseManager.Instance.Products.ToList (),
				PurchaseManager.Instance.MonthlyTotalPurchase);
		}


		/// <summary>
		/// その他タブ情報取得
		/// </summary>
		/// <returns></returns>
		private IEnumerator GetShopItemList_Coroutine ()
		{
			var api = this.GetComponent<ShopApi> ();
			var retry = false;
			do {
				// Reset at the start of each pass, so only the timeout dialog's first callback
				// loops into a new request; success, any other error or the second callback ends
				// the loop.
				retry = false;
				using (var req = api.GetShopPointItemList ()) {
					yield return req;

					if (req.IsSuccess) {
						SingletonMonoBehaviour<PartyTrackManager>.Instance.SendModeEvent (null);
						this.otherTabControl.Initialize (req.Response);
					} else if (req.IsTimeOut) {
						yield return req.TimeOutError (
							this,
							() => {
								retry = true;
							},
							() => {
								SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("Title", false);
								// Deactivating this object also stops the coroutines running on
								// it, including this one.
								this.gameObject.SetActive(false);
							});
					} else {
						yield return req.DefaultError (this);
					}
				}
			} while (retry);
		}

		/// <summary>
		/// エビチケ移動
		/// </summary>
		/// <param name="sender">Sender.</param>
		private void OnTapedJallelixTicketTab (GameObject sender)
		{
			// Each tab handler hides one panel and shows the other, so the two panels swap.
			this.otherTabControl.Deactivate ();
			this.jallelixTicketTabControl.Activate ();
		}

		/// <summary>
		/// その他移動
		/// </summary>
		/// <param name="sender">Sender.</param>
		private void OnTapedOtherTab (GameObject sender)
		{
			this.otherTabControl.Activate ();
			this.jallelixTicketTabControl.Deactivate ();
		}

		/// <summary>
		/// エビチケ購入処理の終了時
		/// </summary>
		/// <param name="is_error">true の場合エラー.</param>
		/// <param name="is_cancel">ture の場合、キャンセル.</param>
		void OnFinshedBuyProduct (GameObject sender, bool is_error, bool is_cancel)
		{
			if (is_error) {
				// Mode is set on the ticket tab through SetMode; after the fade, SHOP loads
				// UpdateUser and BATTLE loads Title.
				switch (this.jallelixTicketTabControl.Mode) {
				case MODE.SHOP:
					SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() => { 
						SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("UpdateUser", false);
					});
					break;
				case MODE.BATTLE:
					SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() => { 
						SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("Title", false);
					});
					break;
				}
			} else if (!is_cancel) {
				// When a dialog has been set, a successful purchase does not reload the lists.
				if(jallelixTicketTabControl.Dialog == null)
				this.StartCoroutine(this.Process());
			}
		}

		/// <summary>
		/// ダイアログ情報を受け渡す
		/// </summary>
		/// <param name="dialog">Dialog.</param>
		public void SetDialog(DialogBase dialog)
		{
			// Ends with the ticket tab shown and the other tab hidden; each step is skipped when
			// its panel is null, for example before Awake has found them.
			if (this.jallelixTicketTabControl != null) {
				this.jallelixTicketTabControl.Dialog = dialog;
				this.jallelixTicketTabControl.Activate();
			}

			if (this.otherTabControl != null) {
				this.otherTabControl.Dialog = dialog;
				this.otherTabControl.Deactivate();
			}
		}

		/// <summary>
		/// ショップのモード切り替え
		/// </summary>
		/// <param name="mode">Mode.</param>
		public void SetMode(MODE mode)
		{
			if (this.jallelixTicketTabControl != null) this.jallelixTicketTabControl.Mode = mode;
			if (this.otherTabControl != null) this.otherTabControl.Mode = mode;
		}

		public void SetActiveOtherTabObject(bool vis)
		{
			if(this.otherTabObject != null)
			{
				this.otherTabObject.SetActive(vis);
			}
		}
	}
}
