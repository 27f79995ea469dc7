// The home's jobs, laid out as their scenes and prefabs hold them: the present box, missions, the profile and the picture
// book (see GameBoot.cs for how a scene is built).
using System;
using System.Linq;
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	/// <summary>The present box: the list of present plates, the receive-all button and the count of presents.</summary>
	static void BuildPresent(GameObject root)
	{
		root.AddComponent<PresentBoxApi>();
		HeaderFooter(root);
		GameObject meta = With(EngineHost.NewChild(root, "MetaUI"), typeof(UI2DSprite), "BGPanel/BG_Sprite");
		GameObject panel = EngineHost.NewChild(meta, "PanelRoot");
		Slides(meta, panel);
		With(panel, typeof(UISpriteButton), "ListRoot/AllReceiveButton");
		With(panel, typeof(UILabel), "PresentLimitPanel/PresentLimit/PresentNumLabel", "ListRoot/PresentEmptyLabel", "PresentLimitPanel/LimitWarningLabel");
		With(panel, null, "ListRoot/ScroolBase");
		With(panel, typeof(UIGrid), "ListRoot/Present/Grid");
		GameObject list = panel.transform.Find("ListRoot/Present").gameObject;
		list.AddComponent<UIPanel>();
		list.AddComponent<UIScrollView>();
		list.AddComponent<ScrollListControl>();
		list.AddComponent<PresentPlateList>();
		panel.AddComponent<PresentController>();
		root.AddComponent<Present>();
	}

	/// <summary>The scene's transition animation, which slides the panel in and out.</summary>
	static void Slides(GameObject meta, GameObject panel)
	{
		TransitionAnimationController transition = meta.AddComponent<TransitionAnimationController>();
		Type slide = typeof(TransitionAnimationController).GetNestedType("AnimationObject", System.Reflection.BindingFlags.NonPublic);
		object entry = Activator.CreateInstance(slide);
		slide.GetField("targetGameObject").SetValue(entry, panel);
		System.Collections.IList group = (System.Collections.IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(slide));
		group.Add(entry);
		Set(transition, "firstObjectGroup", group);
		Fill(transition, 0);
	}

	static GameObject PresentBarPrefab()
	{
		GameObject prefab = With(Prefab("PresentBar", typeof(UIDragScrollView)), typeof(UILabel), "TitleLabel", "RewardLabel", "LimitLabel");
		EngineHost.NewChild(prefab, "IconFrameBG");
		prefab.AddComponent<PresentPlate>();
		return prefab;
	}

	/// <summary>A reward icon on its own, with the card, costume and item icons it makes from its prefabs.</summary>
	static GameObject RewardIconPrefab()
	{
		GameObject prefab = Prefab("RewardIcon", typeof(UIWidget));
		RewardIcon icon = prefab.AddComponent<RewardIcon>();
		Set(icon, "cardIconPrefab", CardIconPrefab());
		Set(icon, "costumeIconPrefab", Prefab("CostumeIcon", typeof(CostumeIconObj)));
		Set(icon, "itemIconPrefab", Prefab("ItemIcon", typeof(UISprite), typeof(ItemIcon)));
		return prefab;
	}
}
