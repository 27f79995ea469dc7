// The home's jobs, laid out as their scenes and prefabs hold them: the present box, missions and the picture book (see
// GameBoot.cs for how a scene is built).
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
		Slide(meta.AddComponent<TransitionAnimationController>(), panel);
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

	static GameObject PresentBarPrefab()
	{
		GameObject prefab = With(Prefab("PresentBar", typeof(UIDragScrollView)), typeof(UILabel), "TitleLabel", "RewardLabel", "LimitLabel");
		EngineHost.NewChild(prefab, "IconFrameBG");
		prefab.AddComponent<PresentPlate>();
		return prefab;
	}

	/// <summary>A dialog that shows a reward icon (the reward dialog, the mission rank-up dialog).</summary>
	static GameObject RewardIconDialogPrefab<T>() where T : DialogBase
	{
		GameObject prefab = EngineHost.NewPrefab(typeof(T).Name);
		T dialog = prefab.AddComponent<T>();
		Set(dialog, "rewardIconPrefab", RewardIconPrefab());
		Fill(dialog, 0);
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

	/// <summary>The missions: the members to choose from with the chosen one's Live2D model, her missions' plates, a mission's
	/// detail, the reward to receive, the member's fondness gauge and the panel of fondness rewards that slides up and down.</summary>
	static void BuildMission(GameObject root)
	{
		root.AddComponent<MissionApi>();
		EngineHost.NewChild(root, "Live2DModelController").AddComponent<Live2DModelController>();
		MissionListControll list = EngineHost.NewChild(root, "MissionList").AddComponent<MissionListControll>();
		CharacterSelectControll select = EngineHost.NewChild(root, "CharacterSelect").AddComponent<CharacterSelectControll>();
		FavoriteInfo favorite = EngineHost.NewChild(root, "FavoriteInfo").AddComponent<FavoriteInfo>();
		GameObject detailRoot = EngineHost.NewChild(root, "MissionDetail");
		detailRoot.SetActive(false);
		MissionDetailControll detail = detailRoot.AddComponent<MissionDetailControll>();
		GameObject rewardRoot = EngineHost.NewChild(root, "RewardReceive");
		rewardRoot.SetActive(false);
		RewardReceiveControll reward = rewardRoot.AddComponent<RewardReceiveControll>();
		MissionInfo info = root.AddComponent<MissionInfo>();
		Set(info, "missionListControll", list);
		Set(info, "favoriteInfo", favorite);
		Set(info, "rewardReceiveControll", reward);
		Set(info, "characterSelect", select);

		GameObject scroll = With(EngineHost.NewChild(list.gameObject, "ScrollView"), typeof(UIGrid), "Grid");
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<ScrollListControl>();
		Set(list, "missionInfo", info);
		Set(list, "scrollViewObj", scroll);
		Set(list, "scrollLimitObjList", new[] { "UpArrow", "DownArrow" }.Select(n => EngineHost.NewChild(list.gameObject, n)).ToList());
		GameObject plate = Prefab("MissionInfoPlate", typeof(UIDragScrollView), typeof(MissionInfoPlate));
		With(With(With(plate, typeof(UISprite), "titleObj", "rewardIconObj"), typeof(UILabel), "remainTimeObj"), typeof(UISpriteButton), "plateButton");
		Set(list, "infoPlatePrefab", plate);
		Set(list, "detailRoot", detail);
		Set(list, "rewardRoot", reward);
		Set(list, "favoriteInfo", favorite);
		Set(list, "characterSelect", select);
		// The back button stays shown while the list gives way to a mission's detail, which it closes.
		Set(list, "backButton", Holder(root, "backButton", typeof(UISpriteButton)).GetComponent<UISpriteButton>());
		Fill(list, 0);

		GameObject icon = Prefab("CharacterSelectIcon", typeof(UISprite), typeof(UISpriteButton), typeof(BoxCollider2D), typeof(TweenScale), typeof(CharacterSelectIcon));
		Set(select, "iconRoot", Holder(select.gameObject, "IconRoot", typeof(UIGrid)));
		Set(select, "iconPrefab", icon);
		Set(select, "loadingPrefab", Prefab("Loading"));
		Set(select, "live2DTexture", Holder(select.gameObject, "Live2DTexture", typeof(UITexture), typeof(ImageTexture)));
		Fill(select, 0);

		Set(favorite, "missionInfo", info);
		Set(favorite, "characterSelect", select);
		Set(favorite, "rewardLabel", new[] { "Reward1", "Reward2" }.Select(n => Holder(favorite.gameObject, n, typeof(UILabel)).GetComponent<UILabel>()).ToList());
		Set(favorite, "heartBeat", Holder(favorite.gameObject, "HeartBeat", typeof(Animator), typeof(HeartBeat)).GetComponent<HeartBeat>());
		Set(favorite, "leftButton", Holder(favorite.gameObject, "LeftButton", typeof(UISpriteButton)));
		Set(favorite, "rightButton", Holder(favorite.gameObject, "RightButton", typeof(UISpriteButton)));
		Set(favorite, "heartPrefab", new[] { "HeartToMember", "HeartToUser" }.Select(HeartPrefab).ToList());
		Fill(favorite, 0);

		foreach (Component part in new Component[] { detail, reward })
		{
			Set(part, "rewardObjList", new[] { "Reward1", "Reward2" }.Select(n => EngineHost.NewChild(part.gameObject, n)).ToList());
			Set(part, "rewardNumLabelList", new[] { "Reward1Num", "Reward2Num" }.Select(n => Holder(part.gameObject, n, typeof(UILabel)).GetComponent<UILabel>()).ToList());
			Set(part, "missionListControll", list);
			Set(part, "iconPrefab", RewardIconPrefab());
		}
		Fill(detail, 0);
		Set(reward, "favoriteInfoObj", favorite.gameObject);
		Set(reward, "missionInfo", info);
		Fill(reward, 0);
		Fill(EngineHost.NewChild(root, "MissionReward").AddComponent<MissionRewardControll>(), 0);
	}

	/// <summary>A child holding the components.</summary>
	static GameObject Holder(GameObject parent, string name, params Type[] components)
	{
		GameObject child = EngineHost.NewChild(parent, name);
		foreach (Type type in components)
		{
			child.AddComponent(type);
		}
		return child;
	}

	/// <summary>A heart that flies to its target (for a second at most) and is gone.</summary>
	static GameObject HeartPrefab(string name)
	{
		GameObject prefab = Prefab(name);
		HomingEffect homing = prefab.AddComponent<HomingEffect>();
		Set(homing, "deathTime", 1f);
		Fill(homing, 0);
		return prefab;
	}

	/// <summary>The picture book: the count of cards had, and an icon for each card of the book.</summary>
	static void BuildPictureBook(GameObject root)
	{
		HeaderFooter(root);
		GameObject book = With(EngineHost.NewChild(root, "MetaUI"), null, "PanelRoot/PictureBookListRoot").transform.Find("PanelRoot/PictureBookListRoot").gameObject;
		With(book, typeof(UILabel), "PictureBookPanel/PictureBookCount/CardNumLabel");
		With(book, typeof(UIGrid), "ScrollBG/ScrollView/ListBase/Grid");
		GameObject scroll = book.transform.Find("ScrollBG/ScrollView").gameObject;
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		scroll.transform.Find("ListBase").gameObject.AddComponent<PictureBookIconList>();
		book.AddComponent<PictureBookController>();
		root.AddComponent<PictureBook>();
	}
}
