// The menu's scenes (MenuTop, the friends' scenes) as the scene files would hold them: the game's behaviours with the
// objects their code finds by name.
using System;
using System.Collections;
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
