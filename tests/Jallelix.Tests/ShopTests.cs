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

	/// <summary>A new user at home (its start-up done), then the footer's shop button: runs until the shop shows its products.</summary>
	static GameServer.User ShopByFooter(GameRun run, System.Action<GameServer.User> before = null)
	{
		GameServer.User user = run.ReachReadyHome(before);
		GameRun.Tap(GameObject.Find("HeaderFooterRoot/Root/Footer/ShopButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Shop);
		// The shop fades in once it has both lists: the products, and the point items that the stamina tab prices.
		GameRun.StepUntil(() => GameObject.Find("ShopRoot/Shop_Stamina_Window/InnerFrame/ScrollView/Grid/Stamina_Frame/Label_Syouhi/Label_Syouhi_Num").GetComponent<UILabel>().text != "" && !GameManager.Instance.IsFade());
		return user;
	}

	[Fact]
	public void ATicketTappedInTheFootersShopPassesTheAgeCheckAndStaysUnpaid()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = ShopByFooter(run);
			PurchaseManager purchases = SingletonMonoBehaviour<PurchaseManager>.Instance;
			GameRun.Tap(GameObject.Find("JallelixTicketButton0"));
			GameRun.Tap(GameRun.WaitFor<AgeVerificationDialog>().transform.Find("BG/Over20Button").gameObject);
			GameRun.StepUntil(() => purchases.IsCancel && !purchases.IsBusy && DialogManager.Instance.GetDialogInfo() == null);
			Assert.Equal(0, user.Point.v_currency);
			Assert.Equal(0, user.PurchaseTotal);
		}
	}

	[Fact]
	public void TheStaminaTabSpendsTicketsOnStaminaAndTheCardBoxAndRefusesWithTooFew()
	{
		using (GameRun run = new GameRun())
		{
			// 12 tickets, and the stamina two points short of full.
			GameServer.User user = ShopByFooter(run, u =>
			{
				u.Point.v_currency_free = 12;
				u.StaminaFull = run.Server.Clock().AddSeconds(600);
			});
			GameRun.Tap(GameObject.Find("ShopRoot/BGMain/Grid/ShopStaminaTab"));
			string grid = "Shop_Stamina_Window/InnerFrame/ScrollView/Grid/";
			GameRun.Tap(GameObject.Find(grid + "Stamina_Frame"));
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			Assert.Equal("Stamina recovery completion content (18 20 12 7)", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK));
			Assert.Equal(7, user.Point.v_currency_free);
			Assert.True(user.StaminaFull <= run.Server.Clock());
			// Five tickets more extend the card box by five.
			GameRun.Tap(GameObject.Find(grid + "Kakucho_Frame"));
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			Assert.Equal(105, user.MaxCardNum);
			Assert.Equal(2, user.Point.v_currency_free);
			// Two tickets are too few: refused, nothing sent.
			GameRun.Tap(GameObject.Find(grid + "Kakucho_Frame"));
			Assert.Equal("Ebichike shortage content", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK));
			Assert.Equal(105, user.MaxCardNum);
			Assert.Equal(2, user.Point.v_currency_free);
		}
	}
}
