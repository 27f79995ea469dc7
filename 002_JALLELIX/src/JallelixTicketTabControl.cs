/*
 * Lists ticket products as a pooled set of buttons and runs a purchase when one is tapped. Awake
 * caches the grid and scroll components that Initialize needs. Initialize sizes the pool and gives
 * each shown button its product. A tap starts PurchaseStart_Coroutine. It refuses a buy that would
 * pass the ticket maximum, then shows an age-verification dialog and checks its spending limit.
 * Only then does it await PurchaseManager.BuyProduct and raise FinishedBuyProduct. The base-class
 * Mode and Dialog decide whether an owning dialog is hidden and restored around these popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	/// <summary>
	/// SPエビチケ交換タブコントローラ.
	/// </summary>
	public class JallelixTicketTabControl : ShopTabBase
	{
		/// <summary>
		/// Raised only after BuyProduct has run, with this tab's GameObject and PurchaseManager's
		/// IsError and IsCancel flags. The empty default handler lets it be invoked without a null
		/// check.
		/// </summary>
		public event Action<GameObject, bool, bool> FinishedBuyProduct = (a, b, c) => {};
		[SerializeField] private GameObject shopJallelixTicketButtonPrefab = null;
		private UIGrid grid = null;
		private UIScrollView scrollView = null;
		private ScrollListControl scrollListControl = null;
		/// <summary>
		/// Grows to the longest list given to Initialize and never shrinks. The button at index i
		/// is named with i and has ButtonTag i.
		/// </summary>
		private List<ShopJallelixTicketButton> buttonList = new List<ShopJallelixTicketButton>();
		private int totalPurchaseMoney = 0;
		
		#region Initialize_Awake_Start_Finalize
		
		protected override void Awake ()
		{
			base.Awake ();
			// 特定商取引法ボタン
			UISpriteButton button = transform.FindChild("Torihiki_Frame").GetComponent<UISpriteButton>();
			button.SetTapEvent(OnTapedSpecifiedCommercialTransactionLawButton);
			// グリッド
			grid = transform.FindChild("InnerFrame/ScrollView/Grid").GetComponent<UIGrid>();
			scrollView = transform.FindChild("InnerFrame/ScrollView").GetComponent<UIScrollView>();
			scrollListControl = transform.FindChild("InnerFrame/ScrollView").GetComponent<ScrollListControl>();
		}
		
		protected override void Start ()
		{
			base.Start ();
			Activate();
		}
		
		#endregion
		
		private void InstantiateButton(int index)
		{
			string buttonName = "JallelixTicketButton" + index.ToString();
			GameObject buttonObject = Instantiate(shopJallelixTicketButtonPrefab) as GameObject;
			NGUITools.SetLayer(buttonObject, gameObject.layer);
			ShopJallelixTicketButton button = buttonObject.GetComponent<ShopJallelixTicketButton>();
			button.name = buttonName;
			button.Taped += OnTapedTicketButton;
			buttonList.Add(button);
			// Passing false keeps the prefab's local position, rotation and scale under the grid
			// rather than its world transform.
			button.transform.SetParent(grid.transform, false);
			button.ButtonTag = index;
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize(List<PurchaseManager.ShopProduct> list, int total)
		{
			totalPurchaseMoney = total;
			
			// Example: 5 products with 3 pooled buttons creates buttons 3 and 4. With 2 products
			// and 5 pooled buttons, none is created, and the loop below shows 0 and 1 and hides 2
			// to 4.
			int createCount = list.Count - buttonList.Count;
			if(createCount > 0)
			{
				int num = buttonList.Count;
				for(int i = 0; i < createCount; ++i)
				{
					InstantiateButton(i + num);
				}
			}
			
			for(int i = 0; i < buttonList.Count; ++i)
			{
				if(list.Count > i)
				{
					buttonList[i].gameObject.SetActive(true);
					buttonList[i].Initialize(list[i], scrollView);
				}else
				{
					buttonList[i].gameObject.SetActive(false);
				}
			}
			
			scrollListControl.Initialize(scrollView, list.Count);
		}
		
		private void OnTapedTicketButton(GameObject sender)
		{
			// Taps are ignored while PurchaseManager reports IsBusy.
			if (SingletonMonoBehaviour<PurchaseManager>.Instance.IsBusy)
			{
				return;
			}
			PurchaseManager.ShopProduct product = sender.GetComponent<ShopJallelixTicketButton>().Product;
			StartCoroutine(PurchaseStart_Coroutine(product));
		}
		
		/// <summary>
		/// 購入の開始.
		/// </summary>
		private IEnumerator PurchaseStart_Coroutine(PurchaseManager.ShopProduct product)
		{
			string caption = string.Empty;
			string message = string.Empty;
			DialogBase dialog = null;
			
			int num = product.contents.value;
			// Example: with 95 tickets held, a product granting 10 and a maximum of 100, 105
			// exceeds the cap, so only an OK notice is shown and nothing is bought.
			if (SingletonMonoBehaviour<GameManager>.Instance.Player.JallelixTicket + num > JallelixProperty.JallelixTicketMax)
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 124);
				message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 125);
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
				while (!dialog.IsFinished)
				{
					yield return null;
				}
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
			}
			else
			{
				// The owning dialog must report its temporary close done before the
				// age-verification dialog is stacked.
				if (Dialog != null)
				{
					Dialog.TemporarilyCloseDialog();
					while (!Dialog.IsTemporarilyFinished)
					{
						yield return null;
					}
				}
				
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
					DialogManager.DIALOG_TYPE.AGE_VERIFICATION, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, string.Empty, string.Empty);
				while (!dialog.IsFinished)
				{
					yield return null;
				}
				if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
				{
					int limit = ((AgeVerificationDialog)dialog).LimitValue;
					// A limit of -1 skips this check. With limit 5000, total 4000 and price 1200,
					// 5200 exceeds it, so a notice formatted with all three values replaces the
					// purchase.
					if (limit != -1 && limit < (totalPurchaseMoney + product.decision_price))
					{
						caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 122);
						message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, 123, limit, totalPurchaseMoney, product.decision_price);
						dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
							DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
						while(!dialog.IsFinished)
						{
							yield return null;
						}
						SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					}else
					{
						// Waits for the purchase, so IsError and IsCancel are read after it ends.
						yield return SingletonMonoBehaviour<PurchaseManager>.Instance.BuyProduct(product);
						SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
						FinishedBuyProduct(gameObject, SingletonMonoBehaviour<PurchaseManager>.Instance.IsError, SingletonMonoBehaviour<PurchaseManager>.Instance.IsCancel);
					}
				}else
				{
					// On any answer but YES: in SHOP mode every dialog closes; otherwise only the
					// age dialog closes and the owning dialog reopens.
					if (Mode == ShopController.MODE.SHOP)
					{
						SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					}else
					{
						SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
						if (Dialog != null)
						{
							Dialog.TemporarilyOpenDialog();
						}
					}
				}
			}
		}
		
		#region OnTaped
		
		/// <summary>
		/// Hides the owning dialog outside SHOP mode before opening the web view. DialogResult
		/// closes the web view and reopens the owning dialog.
		/// </summary>
		private void OnTapedSpecifiedCommercialTransactionLawButton(GameObject sender)
		{
			if (Mode != ShopController.MODE.SHOP && Dialog != null)
			{
				Dialog.TemporarilyCloseDialog();
			}
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, DialogResult);
			SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.SpecifiedCommercialTransactionLaw, string.Empty, string.Empty);
		}
		
		private void DialogResult(DialogManager.DIALOG_RESULT _result)
		{
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			if (Mode != ShopController.MODE.SHOP && Dialog != null)
			{
				Dialog.TemporarilyOpenDialog();
			}
		}
		
		#endregion OnTaped
	}
}
