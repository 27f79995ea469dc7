using System;
using JALLELIX;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string Footer = "HeaderFooterRoot/Root/Footer/";

	static string Label(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>From a scene with the footer, its menu button: runs until the menu has slid in.</summary>
	public static MenuTop OpenMenu()
	{
		GameRun.Tap(GameObject.Find(Footer + "MenuButton"));
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.MenuTop);
		MenuTop menu = GameRun.WaitFor<MenuTop>();
		// The menu starts off screen once the scene has started, and slides in after the fade.
		Transform list = GameObject.Find("MetaUI/MenuTopController").transform;
		GameRun.StepUntil(() => list.localPosition.x < 0f);
		GameRun.StepUntil(() => list.localPosition.x == 0f);
		return menu;
	}

	/// <summary>A button of the menu's list.</summary>
	public static GameObject MenuButton(string name)
	{
		return GameObject.Find("MenuTopController/ScrollView/Grid/" + name);
	}

	[Fact]
	public void TheFootersMenuButtonOpensTheMenuAndItsHomeButtonLeavesIt()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachReadyHome();
			OpenMenu();
			Assert.Equal("Other top title", Label("HeaderFooterRoot/Root/Header/Title/TitleLabel"));
			// No friend request waits: the badges of the menu's friend button and of the footer are off.
			Assert.False(MenuButton("FriendButton/IconRoot/FriendRequestIcon").activeSelf);
			Assert.False(GameObject.Find(Footer + "MenuButton/IconRoot/FriendRequestIcon").activeSelf);

			// The menu slides out before the home opens.
			GameRun.Tap(GameObject.Find(Footer + "HomeButton"));
			GameRun.StepUntil(() => GameObject.Find("MetaUI/MenuTopController").transform.localPosition.x < 0f);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop);
		}
	}

	[Fact]
	public void OptionsSetTheVolumesWhichTheNextStartKeeps()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachReadyHome();
			OpenMenu();
			GameRun.Tap(MenuButton("OptionButton"));
			OptionDialog dialog = GameRun.WaitFor<OptionDialog>();
			UISlider bgm = dialog.transform.Find("OptionRoot/Volume/BGM").GetComponent<UISlider>();
			UILabel value = bgm.transform.Find("ValueLabel").GetComponent<UILabel>();
			// Open: the apply button takes taps and the sliders show.
			NGUIButtonBase apply = dialog.transform.Find("OptionRoot/ApplyButton").GetComponent<NGUIButtonBase>();
			GameRun.StepUntil(() => apply.Enable && bgm.gameObject.activeInHierarchy);
			Assert.Equal("5", value.text);
			// The player drags the BGM slider to 3: the BGM plays at that volume at once, and applying saves it.
			bgm.value = 0.3f;
			Assert.Equal("3", value.text);
			Assert.Equal(0.3f, AudioManager.Instance.BgmVolume, 3);
			GameRun.Tap(apply.gameObject);
			GameRun.StepUntil(() => dialog == null);

			Assert.Equal(0.3f, LocalSave.GetFloat(LocalSaveKey.BGM_VOLUME), 3);

			// The player quits (Unity writes the preferences then; the engine stand-in's restart forgets what is not
			// written) and starts again: the volume is back.
			PlayerPrefs.Save();
			run.Restart();
			GameRun.WaitForTitle();
			Assert.Equal(0.3f, AudioManager.Instance.BgmVolume, 3);
			Assert.Equal(AudioManager.VolumeDefaultValue, AudioManager.Instance.SEVolume, 3);
		}
	}

	[Fact]
	public void TheMovingCodeComesFromTheServerAndMovesTheAccountToANewDevice()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = run.ReachReadyHome();
			OpenMenu();
			// The notice answered no: no code is made.
			GameRun.Tap(MenuButton("MovingCodeButton"));
			Assert.Equal("Takeover pass issue content", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.NO));
			Assert.Null(user.MovingCode);
			// Answered yes: the server's code and the support id are shown.
			GameRun.Tap(MenuButton("MovingCodeButton"));
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.YES);
			string shown = AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			string code = user.MovingCode;
			Assert.Equal("Takeover pass confirmation content (" + code + " " + user.SupportId + ")", shown);

			// On a new device's title, the support id and the code take the account over.
			run.NewDevice();
			GameRun.WaitForTitle();
			GameRun.Tap(GameObject.Find("InheritingBtn"));
			TakeOverDialog takeOver = GameRun.WaitFor<TakeOverDialog>();
			takeOver.InputUserId = user.SupportId;
			takeOver.InputPassword = code;
			GameRun.Tap(takeOver.transform.Find("m_TakeOverButton").gameObject);
			AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK);
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Download);
			Assert.Equal(user.Uuid, LocalSave.GetString(LocalSaveKey.UUID));
		}
	}

	[Fact]
	public void TheMenusWebPagesOpenInTheWebViewAndClose()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachReadyHome();
			OpenMenu();
			foreach (var page in new[] { ("HelpButton", "/faq.html", "Webview qa caption"), ("FundButton", "/settlement.html", "Webview settlement caption"), ("UseSymbolAboutButton", "/agreement.html", "Webview acceptable caption"), ("PrivacyPolicyButton", "/privacy_policy.html", "Webview privacy policy caption"), ("CreditButton", "/credit.html", "Webview credit caption") })
			{
				GameRun.Tap(MenuButton(page.Item1));
				WebViewDialog dialog = GameRun.WaitFor<WebViewDialog>();
				WebViewObject view = GameRun.WaitFor<WebViewObject>();
				Assert.Equal("https://view.game.example" + page.Item2, view.Url);
				Assert.Equal(page.Item3, dialog.transform.Find("BG/Title/TitleLabel").GetComponent<UILabel>().text);
				// Shown once the dialog has opened; the close button ends the page and the dialog.
				GameRun.StepUntil(() => view.Visible);
				GameRun.Tap(dialog.transform.Find("BG/CloseButton").gameObject);
				GameRun.StepUntil(() => dialog == null && view == null);
			}
		}
	}

	[Fact]
	public void ThePurchaseHistoryShowsThePaidAndFreeTicketsTheServerKeeps()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachReadyHome(u => u.Point.v_currency = 12);
			OpenMenu();
			GameRun.Tap(MenuButton("PurchaseHistoryButton"));
			Assert.Equal("Purchase history content (12 50)", AccountTests.TapDialog(DialogManager.DIALOG_RESULT.OK));
		}
	}

	[Fact]
	public void EachFooterButtonLeadsToItsScene()
	{
		using (GameRun run = new GameRun())
		{
			run.ReachReadyHome();
			foreach (var step in new[] { ("MenuButton", SceneName.MenuTop), ("GachaButton", SceneName.Gacha), ("ShopButton", SceneName.Shop), ("HomeButton", SceneName.HomeTop), ("OrganizeButton", SceneName.CardTop) })
			{
				// The footer takes taps once the scene has faded in and turned it on.
				GameRun.StepUntil(() => !GameManager.Instance.IsFade() && GameRun.WaitFor<CommonMenu>().IsFooterEnabled);
				GameRun.Tap(GameObject.Find(Footer + step.Item1));
				GameRun.StepUntil(() => GameRun.ActiveScene == step.Item2);
			}
		}
	}
}
