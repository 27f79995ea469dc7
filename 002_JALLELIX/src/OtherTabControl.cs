/*
 * Exchanges held tickets for three point items: stamina recovery, card capacity extension and a
 * release-buff-key purchase. Initialize must run before any tap: it writes each item's price into
 * its label and keeps the list that taps read prices, amounts and ids from. A tap maps the
 * button's tag to an item and starts Connect_Coroutine. That coroutine checks the item's own
 * precondition and the ticket balance, then hands off to one of three coroutines. Each of those
 * asks YES/NO, calls UserApi or ShopApi, stores the returned user data in the Player and shows
 * before-and-after values. Failures go through OnError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	/// <summary>
	/// その他タブコントローラ.
	/// </summary>
	public class OtherTabControl : ShopTabBase
	{
		/// <summary>
		/// Each value doubles as an index into point_items, so the list must hold at least four
		/// entries; index 2 is never read here.
		/// </summary>
		private enum PointItemType : int
		{
			Stamina = 0,
			Extension = 1,
			ReleaseBuffKey = 3,
			Num,
		};
		
		private UILabel stminaTicketLabel;
		private UILabel extensionTicketLabel;
		private UILabel releaseBuffKeyTicketLabel;
		
		private JALLELIX.Api.Response.PointItemList pointItemList;
		
		#region Initialize_Awake_Start_Finalize
		
		protected override void Awake ()
		{
			base.Awake();
			// The request coroutines fetch these components with GetComponent, so they must exist
			// before any tap.
			gameObject.AddComponent<UserApi>();
			gameObject.AddComponent<ShopApi>();
			
			UISpriteButton button = transform.FindChild("InnerFrame/ScrollView/Grid/Stamina_Frame").GetComponent<UISpriteButton>();
			button.SetTapEvent(OnTapedButton);
			// The tag carries the item type that OnTapedButton reads back.
			button.Tag = PointItemType.Stamina;
			stminaTicketLabel = button.transform.FindChild("Label_Syouhi/Label_Syouhi_Num").GetComponent<UILabel>();
			
			button = transform.FindChild("InnerFrame/ScrollView/Grid/Kakucho_Frame").GetComponent<UISpriteButton>();
			button.SetTapEvent(OnTapedButton);
			button.Tag = PointItemType.Extension;
			extensionTicketLabel = button.transform.FindChild("Label_Syouhi/Label_Syouhi_Num").GetComponent<UILabel>();
			
			button = transform.FindChild("InnerFrame/ScrollView/Grid/Releasekey_Frame").GetComponent<UISpriteButton>();
			button.SetTapEvent(OnTapedButton);
			button.Tag = PointItemType.ReleaseBuffKey;
			releaseBuffKeyTicketLabel = button.transform.FindChild("Label_Syouhi/Label_Syouhi_Num").GetComponent<UILabel>();
		}
		
		protected override void Start ()
		{
			base.Start ();
			// Starts hidden, unlike the ticket tab, which activates itself in Start.
			Deactivate();
		}
		
		#endregion
		
		public void Initialize(JALLELIX.Api.Response.PointItemList list)
		{
			// Prices are read by enum index and shown with a counter suffix appended. The list is
			// kept for the tap handlers.
			stminaTicketLabel.text = list.point_items[(int)PointItemType.Stamina].price.ToString() + "枚";
			extensionTicketLabel.text = list.point_items[(int)PointItemType.Extension].price.ToString() + "枚";
			releaseBuffKeyTicketLabel.text = list.point_items[(int)PointItemType.ReleaseBuffKey].price.ToString() + "枚";
			pointItemList = list;
		}
		
		private void OnTapedButton (GameObject sender)
		{
			// A tap that ends a drag of the scroll view is ignored. Every tagged button must carry
			// a UIDragScrollView for this lookup.
			if(sender.GetComponent<UIDragScrollView>().scrollView.isDragging)
			{
				return;
			}
			PointItemType type = (PointItemType)(int)sender.GetComponent<UISpriteButton>().Tag;
			// The price comes from the list stored by the last Initialize.
			int consumeTicket = pointItemList.point_items[(int)type].price;
			StartCoroutine(Connect_Coroutine(type, consumeTicket));
		}
		
		private IEnumerator Connect_Coroutine(PointItemType type, int consumeTicket)
		{
			JALLELIX.Data.Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			string caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 118);
			string message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 119);
			DialogBase dialog = null;
			
			if(type == PointItemType.Extension)
			{
				int cardMax = Singleton<JALLELIX.Data.Master>.Instance.GameConfigData.CardLimit;
				// Extension is refused once capacity has reached the master CardLimit. For
				// example, capacity 300 against a limit of 300 shows an OK notice and stops.
				if(player.CardNumMax >= cardMax)
				{
					caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 112);
					message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 113);
					dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
						DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
					while(!dialog.IsFinished)
					{
						yield return null;
					}
					SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					yield break;
				}
			}
			
			if(type == PointItemType.ReleaseBuffKey)
			{
				// The release-buff-key purchase adds cards, so it is refused when the box is full,
				// e.g. 120 cards with capacity 120. Answering YES fades out and loads the CardTop
				// scene.
				if (player.CurrentCardNum >= player.CardNumMax)
				{
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error, 43);
					message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 197);
					dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
						DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
					while (!dialog.IsFinished)
					{
						yield return null;
					}
					SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
					{
						SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() =>
						{
							SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("CardTop");
						});
						// Yields forever, so the flow never resumes here while the fade and scene
						// load run.
						while(true)
						{
							yield return null;
						}
					}
					yield break;
				}
			}
			
			// Checked after the item-specific checks. For example, 3 held against a price of 5
			// shows a notice formatted with 5 and stops.
			if (player.JallelixTicket < consumeTicket)
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 118);
				message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 119);
				message = string.Format(message, consumeTicket);
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
					DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
				while(!dialog.IsFinished)
				{
					yield return null;
				}
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
				yield break;
			}
			
			// Exactly one of these branches matches the type, and each is awaited until its
			// dialogs close.
			if (type == PointItemType.Stamina)
			{
				yield return StartCoroutine(RecoverUserStamina_Coroutine(consumeTicket));
			}
			
			if(type == PointItemType.Extension)
			{
				yield return StartCoroutine(ExtendCardCapacity_Coroutine(consumeTicket, pointItemList.point_items[(int)type].amount));
			}
			
			if(type == PointItemType.ReleaseBuffKey)
			{
				yield return StartCoroutine(ReleaseBuffKey_Coroutine(pointItemList.point_items[(int)type].point_item_id, consumeTicket, pointItemList.point_items[(int)type].amount));
			}
		}
		
		/// <summary>
		/// Stamina flow: the full-stamina check comes only after YES, so the player confirms before
		/// learning stamina is already at its maximum. NO closes the dialogs and stops.
		/// </summary>
		private IEnumerator RecoverUserStamina_Coroutine(int consumeTicket)
		{
			DialogBase dialog;
			string caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 114);
			string message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 115);
			message = string.Format(message, consumeTicket);
			dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
			while (!dialog.IsFinished)
			{
				yield return null;
			}
			JALLELIX.Data.Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
			{
				if (player.Stamina >= player.StaminaMax)
				{
					message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 121);
					dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
						DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
					while (!dialog.IsFinished)
					{
						yield return null;
					}
					SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					yield break;
				}
			}
			else
			{
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
				yield break;
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
			
			UserApi api = GetComponent<UserApi>();
			// Captured before the request because SetUserData overwrites the Player's values, and
			// the result message shows both before-and-after pairs.
			int beforeStamina = player.Stamina;
			int beforeTicket = player.JallelixTicket;
			
			// The using block disposes the request once its response or error is handled.
			using(var req = api.RecoverUserStamina())
			{
				yield return req;
				if (req.IsSuccess)
				{
					SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(req.Response);
				}
				else
				{
					yield return StartCoroutine(OnError(req));
					yield break;
				}
			}
			
			message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, 117, beforeStamina, player.Stamina, beforeTicket, player.JallelixTicket);
			dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
			// Hooked only for the result dialog so the sound plays as it opens, then unhooked.
			dialog.OpenComplete += OpenDialogComplete;
			while (!dialog.IsFinished)
			{
				yield return null;
			}
			dialog.OpenComplete -= OpenDialogComplete;
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
		}
		
		/// <summary>
		/// ダイアログが開いた時のコールバック.
		/// </summary>
		private void OpenDialogComplete(GameObject sender)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_HOME_STAMINA_RE);
		}
		
		/// <summary>
		/// Card-capacity flow: confirm, call UserApi, apply the result, then show the old and new
		/// capacity and balance.
		/// </summary>
		private IEnumerator ExtendCardCapacity_Coroutine(int consumeTicket, int amount)
		{
			
			string caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 108);
			string message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 109);
			JALLELIX.Data.Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			// The confirmation shows the price and the capacity before and after, e.g. 100 and 110
			// for an amount of 10.
			message = string.Format(message, consumeTicket, player.CardNumMax, player.CardNumMax + amount);
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
			while (!dialog.IsFinished)
			{
				yield return null;
			}
			// Only NO cancels; any other result goes on to the request.
			if (dialog.Result == DialogManager.DIALOG_RESULT.NO)
			{
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
				yield break;
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
			UserApi api = GetComponent<UserApi>();
			int beforeCardMax = player.CardNumMax;
			int beforeTicket = player.JallelixTicket;
			
			using(var req = api.ExtendCardCapacity())
			{
				yield return req;
				if (req.IsSuccess)
				{
					SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(req.Response);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SHOP_BOX_EXPANSION);
				}
				else
				{
					yield return StartCoroutine(OnError(req));
					yield break;
				}
			}
			
			
			
			caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 110);
			message = JallelixStringList.GetString(JallelixStringList.Category.Popup, 111);
			message = string.Format(message, beforeCardMax, player.CardNumMax, beforeTicket, player.JallelixTicket);
			dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
			while (!dialog.IsFinished)
			{
				yield return null;
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
		}
		
		/// <summary>
		/// Spends tickets through ShopApi with the item id taken from the stored list.
		/// </summary>
		private IEnumerator ReleaseBuffKey_Coroutine(int itemId, int consumeTicket, int amount)
		{
			JALLELIX.Data.Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			
			string caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 199);
			// Shows the price, the balance and the balance after paying, e.g. 5, 20 and 15.
			string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, 200, consumeTicket, player.JallelixTicket, player.JallelixTicket - consumeTicket);
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
			while (!dialog.IsFinished)
			{
				yield return null;
			}
			if (dialog.Result == DialogManager.DIALOG_RESULT.NO)
			{
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
				yield break;
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
			ShopApi api = GetComponent<ShopApi>();
			int beforeTicket = player.JallelixTicket;
			using (var req = api.BuyShopPointItems(itemId))
			{
				yield return req;
				if (req.IsSuccess)
				{
					SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(req.Response.user_data);
					// The response carries both the updated user data and the cards granted, and
					// both are applied to the Player.
					SingletonMonoBehaviour<GameManager>.Instance.Player.AddUserCards(req.Response.add_cards);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SHOP_BOX_EXPANSION);
				}
				else
				{
					yield return StartCoroutine(OnError(req));
					yield break;
				}
			}
			
			caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, 201);
			message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, 202, beforeTicket, player.JallelixTicket);
			dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
			while (!dialog.IsFinished)
			{
				yield return null;
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
		}
		
		#region Error
		
		/// <summary>
		/// Timeouts and network errors show a notice, then fade to the UpdateUser scene and yield
		/// forever so the flow never resumes. Server errors 110 and 901 get their own dialog; other
		/// server errors go to the request's DefaultError. A failure that is neither produces no
		/// dialog. Callers stop after this in every case.
		/// </summary>
		private IEnumerator OnError(ApiRequest req)
		{
			if (req.IsTimeOut || req.IsNetworkError)
			{
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
					DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK,
					JallelixStringList.GetString(JallelixStringList.Category.Error, 1), JallelixStringList.GetString(JallelixStringList.Category.Error, 4));
				while (!dialog.IsFinished)
				{
					yield return null;
				}
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
				SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() =>
				{
					SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("UpdateUser");
				});
				while(true)
				{
					yield return null;
				}
			}
			if (req.IsServerError == true)
			{
				if (req.ErrorCode == 110 ||
					req.ErrorCode == 901)
				{
					yield return StartCoroutine(Error_Coroutine(req.Error));
					yield break;
				}
				else
				{
					yield return req.DefaultError(this);
				}
			}
		}
		
		/// <summary>
		/// Starts from a generic caption and a text formatted with the error code, then swaps in
		/// fixed strings for codes 110 and 901.
		/// </summary>
		private IEnumerator Error_Coroutine(JALLELIX.Api.Response.ApiError error)
		{
			string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, 22);
			string text = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, 23, error.error_code);
			DialogManager.DIALOG_BUTTON_TYPE buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			if (error.error_code == 110)
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Error, 39);
				text = JallelixStringList.GetString(JallelixStringList.Category.Error, 40);
			}
			else if (error.error_code == 901)
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Error, 37);
				text = JallelixStringList.GetString(JallelixStringList.Category.Error, 38);
			}
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, buttonType, caption, text);
			while (!dialog.IsFinished)
			{
				yield return null;
			}
			// Closes just this dialog rather than every open one.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}
		
		#endregion
	}
}
