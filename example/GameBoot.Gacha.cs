// Does Unity's part for the gacha scenes (Gacha, GachaMovie, GachaResult) and their dialogs: what each scene and prefab
// holds, with the objects the game's code finds by name and the serialized fields its code reads.
using System.Collections.Generic;
using System.Linq;
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	/// <summary>The lockers of the movie and the icons of the result: one for each card of a ten-card draw.</summary>
	const int GachaCards = 10;

	/// <summary>The gacha list: the header and footer, the tab control with its two tabs (tickets, friend points), the
	/// banner entry it makes per gacha group, and the display of the player's tickets or points.</summary>
	static void BuildGacha(GameObject root)
	{
		root.AddComponent<GachaApi>();
		HeaderFooter(root);
		Gacha gacha = root.AddComponent<Gacha>();
		Set(gacha, "m_CommonMenu", root.transform.Find("HeaderFooterRoot").GetComponent<CommonMenu>());
		GameObject control = EngineHost.NewChild(root, "m_controller");
		GachaTabControll tabs = control.AddComponent<GachaTabControll>();
		Set(tabs, "m_TabObjList", new[] { "TicketTab", "FriendTab" }.Select(name => GachaTab(control, name)).ToList());
		GameObject contents = Prefab("GachaContents");
		GachaContents gachaContents = contents.AddComponent<GachaContents>();
		Set(gachaContents, "m_BannerObj", EngineHost.NewChild(contents, "m_BannerObj").AddComponent<UITexture>().gameObject);
		Set(gachaContents, "m_MultiGachaText", "{0}連");
		Fill(gachaContents, 0);
		Set(tabs, "m_GachaPrefab", contents);
		Fill(tabs, 1);
		Set(gacha, "m_controller", tabs);
		Fill(gacha, 0);
	}

	static GachaShopTab GachaTab(GameObject parent, string name)
	{
		GachaShopTab tab = EngineHost.NewChild(parent, name).AddComponent<GachaShopTab>();
		Fill(tab, 1);
		return tab;
	}

	/// <summary>The draw's movie: the doors the player touches open (their animator plays the door states), the camera
	/// that turns to the lockers, one locker per card, the colour lottery and the skip button.</summary>
	static void BuildGachaMovie(GameObject root)
	{
		GachaMovie movie = root.AddComponent<GachaMovie>();
		GameObject doors = EngineHost.NewChild(root, "m_TouchController");
		GachaMovieTouchController touch = doors.AddComponent<GachaMovieTouchController>();
		Set(touch, "m_AnimatorControll", StoppedAnimator(doors));
		Animate(doors, DoorStates());
		Set(touch, "m_DoorObject", Enumerable.Range(1, 3).Select(i => EngineHost.NewChild(doors, "Door" + i)).ToArray());
		Fill(touch, 1);
		Set(movie, "m_TouchController", touch);
		Set(movie, "m_CameraAnimator", StoppedAnimator(EngineHost.NewChild(root, "m_CameraAnimator")));
		Animate(root.transform.Find("m_CameraAnimator").gameObject, Clip("GachaCamera", "VFXStop"));
		Set(movie, "m_controller", GachaLockers(root));
		Set(movie, "m_GachaColorLottery", GachaColorLottery());
		// The skip button shows once the doors can be skipped.
		GameObject skip = EngineHost.NewChild(root, "skipButton");
		Set(movie, "skipButton", skip.AddComponent<UISpriteButton>().gameObject);
		skip.SetActive(false);
		Fill(movie, 0);
	}

	/// <summary>The doors' states. For a draw of n doors (the bool DoorType0n), the shutter of n doors comes down
	/// (GachaShutter01a, b or c), then the first door lights blue (FadeControll_0{n-1}_BLUE) and waits for the player's
	/// touch (the bool DoorType0n_ of the colour drawn); each door opened ends with EndDoorAnimation and lights the next
	/// (red, then rainbow), which opens by itself.</summary>
	static AnimatorState[] DoorStates()
	{
		List<AnimatorState> states = new List<AnimatorState> { new AnimatorState { name = "Wait" } };
		string[] colours = { "BLUE", "RED", "RAINBOW" };
		for (int n = 1; n <= 3; n++)
		{
			string shutter = "GachaShutter01" + "abc"[n - 1], fade = "FadeControll_0" + (n - 1) + "_";
			states[0].when.Add("DoorType0" + n, shutter);
			states.Add(Clip(shutter, null, fade + colours[0]));
			for (int door = 0; door < n; door++)
			{
				string open = "GachaDoorOpen_0" + (n - 1) + "_" + colours[door];
				AnimatorState lit = Clip(fade + colours[door], null, door == 0 ? null : open);
				if (door == 0)
				{
					foreach (string colour in colours)
					{
						lit.when.Add("DoorType0" + n + "_" + colour, open);
					}
				}
				states.Add(lit);
				states.Add(Clip(open, "EndDoorAnimation", door + 1 < n ? fade + colours[door + 1] : null));
			}
		}
		return states.ToArray();
	}

	/// <summary>The lockers, each with its box of each colour (blue, red, rainbow) and the box shown when the colour is
	/// missing.</summary>
	static GachaMovieController GachaLockers(GameObject parent)
	{
		GameObject lockers = EngineHost.NewChild(parent, "m_controller");
		GachaMovieController controller = lockers.AddComponent<GachaMovieController>();
		Set(controller, "m_BoxList", Enumerable.Range(1, GachaCards).Select(i =>
		{
			GameObject locker = EngineHost.NewChild(lockers, "Locker" + i);
			GachaMovieBoxController box = locker.AddComponent<GachaMovieBoxController>();
			Set(box, "m_BoxObjects", new[] { "Blue", "Red", "Rainbow", "None" }.Select(color =>
			{
				GameObject boxObject = EngineHost.NewChild(locker, color);
				StoppedAnimator(boxObject);
				Animate(boxObject, Clip("gachabox_open", "VFXStop"));
				return boxObject;
			}).ToArray());
			return box;
		}).ToArray());
		return controller;
	}

	/// <summary>An animation that waits, stopped, until the movie plays it, and stays shown when its clip ends.</summary>
	static AnimatorControll StoppedAnimator(GameObject go)
	{
		go.AddComponent<Animator>().enabled = false;
		AnimatorControll animator = go.AddComponent<AnimatorControll>();
		Set(animator, "isAutoPlay", false);
		Set(animator, "isAutoDeactive", false);
		return animator;
	}

	/// <summary>The colour lottery's tables (weights of 100 per stage, by rarity): a normal or rare card shows one blue
	/// door; a super rare may turn red, a super special rare red or rainbow; the lockers follow the same rule.</summary>
	static GachaColorLottery GachaColorLottery()
	{
		GachaColorLottery lottery = ScriptableObject.CreateInstance<GachaColorLottery>();
		GachaColorLottery.LotteryTable table = new GachaColorLottery.LotteryTable { m_N = new[] { 100 }, m_R = new[] { 100 }, m_SR = new[] { 70, 30 }, m_SSR = new[] { 0, 60, 40 } };
		foreach (string field in new[] { "m_ShutterColorLottery", "m_PromotedFromBlue", "m_PromotedFromRed", "m_LockerColorLottery" })
		{
			Set(lottery, field, table);
		}
		return lottery;
	}

	/// <summary>The result: an icon per card drawn (held, it opens the card's detail), the OK button, and the opened lockers.</summary>
	static void BuildGachaResult(GameObject root)
	{
		GachaResult result = root.AddComponent<GachaResult>();
		GameObject list = EngineHost.NewChild(root, "m_controller");
		GachaResultController controller = list.AddComponent<GachaResultController>();
		Set(controller, "m_CardIcons", Enumerable.Range(1, GachaCards).Select(i => GachaCardIcon(list, "CardIcon" + i)).ToArray());
		Fill(controller, 1);
		Set(result, "m_controller", controller);
		Set(result, "m_MovieController", GachaLockers(root));
		Fill(result, 0);
	}

	static CardIconButton GachaCardIcon(GameObject parent, string name)
	{
		GameObject icon = Object.Instantiate(CardIconButtonPrefab(), parent.transform);
		icon.name = name;
		return icon.GetComponent<CardIconButton>();
	}

	/// <summary>The dialog of a card drawn: the card, its rarity, the new mark and the OK button.</summary>
	static GameObject WeaponCardDialogPrefab()
	{
		GameObject prefab = EngineHost.NewPrefab("WeaponCardDialog");
		WeaponCardDialog dialog = prefab.AddComponent<WeaponCardDialog>();
		GameObject card = EngineHost.NewChild(prefab, "cardObj");
		card.AddComponent<UI2DSprite>();
		card.AddComponent<CardObject>();
		Set(dialog, "cardObj", card);
		Set(dialog, "rarityIcon", EngineHost.NewChild(prefab, "rarityIcon").AddComponent<UISprite>().gameObject);
		Fill(dialog, 0);
		return prefab;
	}

	/// <summary>The dialog of three choices: its header, text, and three dialog buttons with their captions.</summary>
	static GameObject ThreeButtonDialogPrefab()
	{
		GameObject prefab = EngineHost.NewPrefab("3ButtonDialog");
		ThreeButtonDialog dialog = prefab.AddComponent<ThreeButtonDialog>();
		List<GameObject> buttons = Enumerable.Range(1, 3).Select(i => WithChild(EngineHost.NewChild(prefab, "Button" + i), "CaptionLabel", typeof(UILabel))).ToList();
		foreach (GameObject button in buttons)
		{
			button.AddComponent<UISprite>();
			button.AddComponent<BoxCollider2D>();
			button.AddComponent<UISpriteButton>();
			button.AddComponent<DialogButton>();
		}
		Set(dialog, "m_ButtonList", buttons.Select(b => b.GetComponent<UISpriteButton>()).ToArray());
		Set(dialog, "m_ButtonLabelList", buttons.Select(b => b.transform.Find("CaptionLabel").GetComponent<UILabel>()).ToArray());
		Fill(dialog, 0);
		return prefab;
	}
}
