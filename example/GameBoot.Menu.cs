// The menu's scenes (MenuTop, the friends' scenes) as the scene files would hold them: the game's behaviours with the
// objects their code finds by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	static readonly string[] MenuButtons = { "ProfileButton", "FriendButton", "OptionButton", "MovingCodeButton", "HelpButton", "PurchaseHistoryButton", "FundButton", "UseSymbolAboutButton", "PrivacyPolicyButton", "CreditButton", "PictureBookButton" };

	static void BuildMenuTop(GameObject root)
	{
		UserApi userApi = root.AddComponent<UserApi>();
		HeaderFooter(root);
		GameObject meta = With(EngineHost.NewChild(root, "MetaUI"), typeof(UI2DSprite), "BGPanel/BG_Sprite");
		GameObject menu = EngineHost.NewChild(meta, "MenuTopController");
		With(menu, typeof(UIScrollView), "ScrollView");
		foreach (string button in MenuButtons)
		{
			With(menu, typeof(UISpriteButton), "ScrollView/Grid/" + button);
		}
		With(menu, null, "ScrollView/Grid/FriendButton/IconRoot/FriendRequestIcon");
		// The menu slides in as the scene opens and out before the next scene.
		Slide(meta.AddComponent<TransitionAnimationController>(), menu);
		MenuTop menuTop = root.AddComponent<MenuTop>();
		Fill(menuTop, 0);
		MenuTopController controller = menu.AddComponent<MenuTopController>();
		Set(controller, "m_MenuTop", menuTop);
		Set(controller, "m_UserApi", userApi);
	}

	static void BuildFriendTop(GameObject root)
	{
		root.AddComponent<FriendApi>();
		GameObject top = EngineHost.NewChild(root, "FriendTopController");
		FriendTopController controller = top.AddComponent<FriendTopController>();
		// Each button with its mark (off until the code shows it), in the order of the button types.
		List<FriendTopController.ButtonEvent> buttons = new List<FriendTopController.ButtonEvent>();
		foreach (FriendTopController.BUTTON_TYPE type in Enum.GetValues(typeof(FriendTopController.BUTTON_TYPE)))
		{
			FriendTopController.ButtonEvent button = new FriendTopController.ButtonEvent();
			button.m_type = type;
			button.m_button = Part<UISpriteButton>(top, type + "Button");
			button.m_mark = EngineHost.NewChild(button.m_button.gameObject, "Mark");
			button.m_mark.SetActive(false);
			buttons.Add(button);
		}
		Set(controller, "m_ButtonEvent", buttons.ToArray());
		Set(controller, "m_FriendNumLabel", FriendNumLabel(top));
		FriendScene(root, root.AddComponent<FriendTop>(), controller);
	}

	static void BuildFriendSearch(GameObject root)
	{
		root.AddComponent<UserApi>();
		FriendSearchController controller = EngineHost.NewChild(root, "FriendSearchController").AddComponent<FriendSearchController>();
		Set(controller, "m_FriendNumLabel", FriendNumLabel(controller.gameObject));
		FriendScene(root, root.AddComponent<FriendSearch>(), controller);
	}

	static void BuildFriendList(GameObject root)
	{
		root.AddComponent<FriendApi>();
		GameObject list = EngineHost.NewChild(root, "FriendListController");
		FriendListController controller = list.AddComponent<FriendListController>();
		// The scroll view makes its plates under its grid.
		GameObject scroll = EngineHost.NewChild(list, "ScrollView");
		UIGrid grid = Part<UIGrid>(scroll, "Grid");
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<ScrollListControl>();
		FriendListScrollView view = scroll.AddComponent<FriendListScrollView>();
		Set(view, "m_HelperPlatePrefab", HelperPlate(EngineHost.NewPrefab("HelperPlateObj")));
		Set(view, "m_Grid", grid);
		Fill(view, 0);
		Set(controller, "m_ScrollView", view);
		UILabel page = Part<UILabel>(list, "PageLabel");
		page.text = "{0}/{1}";
		Set(controller, "m_PageLabel", page);
		Set(controller, "m_FriendNumLabel", FriendNumLabel(list));
		Fill(controller, 0);
		FriendScene(root, root.AddComponent<FriendList>(), controller);
	}

	/// <summary>The option dialog: a slider and its value label for each volume, and the apply button.</summary>
	static GameObject OptionDialogPrefab()
	{
		GameObject prefab = Prefab("OptionDialog", typeof(UIWidget), typeof(OptionDialog));
		With(prefab, typeof(UISpriteButton), "OptionRoot/ApplyButton");
		foreach (string volume in new[] { "BGM", "SE", "Voice" })
		{
			string path = "OptionRoot/Volume/" + volume;
			UISlider slider = Part<UISlider>(prefab, path);
			Part<UILabel>(slider.gameObject, "ValueLabel");
			// A slider's change calls the dialog's handler with the slider and its value, as the scene's event does; the
			// event finds the shown dialog (the copy of this prefab) that holds it.
			EventDelegate.Add(slider.onChange, () =>
			{
				OptionDialog shown = UnityEngine.Object.FindObjectOfType<OptionDialog>();
				Transform moved = shown.transform.Find(path);
				shown.OnSliderValueChanged(moved.gameObject, moved.GetComponent<UISlider>().value);
			});
		}
		return prefab;
	}

	/// <summary>The web view dialog: its close button and title label.</summary>
	static GameObject WebViewDialogPrefab()
	{
		return With(With(Prefab("WebViewDialog", typeof(UIWidget), typeof(WebViewDialog)), typeof(UISpriteButton), "BG/CloseButton"), typeof(UILabel), "BG/Title/TitleLabel");
	}

	/// <summary>A friend scene's behaviour with the header and footer, its controller, and its blank slide and background.</summary>
	static void FriendScene(GameObject root, MetaSceneBehaviour scene, Component controller)
	{
		HeaderFooter(root);
		Set(scene, "m_CommonMenu", root.transform.Find("HeaderFooterRoot").GetComponent<CommonMenu>());
		Set(scene, "m_controller", controller);
		Fill(scene, 0);
	}

	/// <summary>The label of the player's friends and their limit, its text the format the code fills.</summary>
	static UILabel FriendNumLabel(GameObject parent)
	{
		UILabel label = Part<UILabel>(parent, "FriendNumLabel");
		label.text = "{0}/{1}";
		return label;
	}

	/// <summary>The friend profile's buttons that SetApplicationMode shows one at a time: end the friendship, asked already, ask.</summary>
	static void FriendProfileButtons(Profile profile)
	{
		ProfileController friend = profile.transform.Find("m_FriendController").GetComponent<ProfileController>();
		Set(friend, "m_AppliButton", new[] { "ReleaseButton", "RequestButton", "AppliButton" }.Select(name => Part<UISpriteButton>(friend.gameObject, name)).ToArray());
	}

	/// <summary>Makes the path of objects under the parent, the last holding a new component of the type, and gives it.</summary>
	static T Part<T>(GameObject parent, string path) where T : Component
	{
		return With(parent, typeof(T), path).transform.Find(path).GetComponent<T>();
	}

	/// <summary>Puts the objects in the first group of a transition, the group that slides in from the left.</summary>
	static void Slide(TransitionAnimationController transition, params GameObject[] targets)
	{
		IList group = (IList)typeof(TransitionAnimationController).GetField("firstObjectGroup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(transition);
		Type entry = group.GetType().GetGenericArguments()[0];
		foreach (GameObject target in targets)
		{
			object item = Activator.CreateInstance(entry, true);
			entry.GetField("targetGameObject").SetValue(item, target);
			group.Add(item);
		}
		Fill(transition, 0);
	}
}
