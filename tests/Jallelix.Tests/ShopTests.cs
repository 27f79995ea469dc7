using System.Linq;
using AndroidBilling;
using JALLELIX;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>A new user, logged in from the title, in the shop once it has finished connecting; gives the user on the server.</summary>
	static GameServer.User EnterShop(GameRun run)
	{
		run.ReachHome();

		SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(SceneName.Shop);
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Shop);
		bool connected = false;
		GameRun.WaitFor<ShopController>().FinishedStartConnecting += shop => connected = true;
		GameRun.StepUntil(() => connected);
		return run.Server.Store.Find(LocalSave.GetString(LocalSaveKey.UUID));
	}

	static PurchaseManager.ShopProduct Buy(int index)
	{
		PurchaseManager purchases = SingletonMonoBehaviour<PurchaseManager>.Instance;
		PurchaseManager.ShopProduct product = GameObject.Find("JallelixTicketButton" + index).GetComponent<ShopJallelixTicketButton>().Product;
		purchases.BuyProduct(product);
		return product;
	}

	[Fact]
	public void ProductsComeFromTheServerAndTheStoreAndAnUnpaidPurchaseGrantsNothing()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterShop(run);
			PurchaseManager purchases = SingletonMonoBehaviour<PurchaseManager>.Instance;
			Assert.Equal(new[] { "jallelix.ticket.10", "jallelix.ticket.50" }, purchases.Products.Select(p => p.product_key));
			Assert.All(purchases.Products, p => Assert.Equal(InAppBilling.Price, p.price));

			Buy(0);
			GameRun.StepUntil(() => !purchases.IsBusy);
			Assert.True(purchases.IsCancel);
			Assert.False(purchases.IsError);
			Assert.False(purchases.HasUnsettleReceipt);
			Assert.Equal(0, user.Point.v_currency);
			Assert.Equal(0, user.PurchaseTotal);
		}
	}

	[Fact]
	public void APaidPurchaseIsGrantedByTheServerAndItsReceiptSettled()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = EnterShop(run);
			PurchaseManager purchases = SingletonMonoBehaviour<PurchaseManager>.Instance;
			InAppBilling.PayNextPurchase();
			Buy(1);
			// The store has paid; its receipt waits for the server's word.
			Assert.True(purchases.HasUnsettleReceipt);
			GameRun.StepUntil(() => !purchases.IsBusy);
			Assert.False(purchases.IsCancel || purchases.IsError);
			Assert.False(purchases.HasUnsettleReceipt);
			Assert.Equal(52, user.Point.v_currency);
			Assert.Equal(600, user.PurchaseTotal);
		}
	}

	[Fact]
	public void TheAgeCheckAnswersYesWithTheLimitOfTheAgeTapped()
	{
		using (GameRun run = new GameRun())
		{
			EnterShop(run);
			// As the ticket tab asks before a purchase: it buys only on YES, within LimitValue (-1 for no limit).
			foreach (var answer in new[] { ("Over16Button", DialogManager.DIALOG_RESULT.YES, 5000), ("Over20Button", DialogManager.DIALOG_RESULT.YES, -1), ("CancelButton", DialogManager.DIALOG_RESULT.NO, 0) })
			{
				DialogBase dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.AGE_VERIFICATION, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, string.Empty, string.Empty);
				GameRun.Tap(dialog.transform.Find("BG/" + answer.Item1).gameObject);
				GameRun.StepUntil(() => dialog.IsFinished);
				Assert.Equal(answer.Item2, dialog.Result);
				Assert.Equal(answer.Item3, ((AgeVerificationDialog)dialog).LimitValue);
				DialogManager.Instance.CloseAll();
			}
		}
	}
}
