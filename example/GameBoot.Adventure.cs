// What the adventure scenes hold (Episode, EpisodeSelect, EpisodeResult and the episode's prefabs): the script engine
// with the objects its commands name by number (AdventureObjectName), the episode's UI controller, the Live2D controller
// and the settings the scene gives.
using System;
using System.Collections.Generic;
using System.Reflection;
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	/// <summary>A widget of the episode's screen: a child holding the components, numbered in the script engine's object
	/// table. Their serialized fields stay empty (a button's notify target and link are set by the script's tasks, or below).</summary>
	static GameObject Part(ScenarioScripts engine, GameObject parent, string name, int id, params Type[] components)
	{
		GameObject part = EngineHost.NewChild(parent, name);
		foreach (Type type in components)
		{
			Component c = part.AddComponent(type);
			// Only widgets take the number; the part's other components are left as added.
			if (c is Widget)
			{
				Set(c, "nameID", id);
			}
		}
		// Id 0 keeps a part out of the engine's object table. Such parts (the timer gauge, touch
		// prompt, perfect, balloon) are reached through the controller's fields instead.
		if (id != 0)
		{
			engine.Objects.SetValue(id, part);
			engine.Objects.Apply();
		}
		return part;
	}

	static void BuildEpisode(GameObject root)
	{
		root.AddComponent<EpisodeApi>();
		EngineHost.NewChild(root, "Live2DModelController").AddComponent<Live2DModelController>();
		GameObject engineObject = EngineHost.NewChild(root, "ScriptEngine");
		ScenarioScriptsAdventure engine = engineObject.AddComponent<ScenarioScriptsAdventure>();
		// The scene's settings: the Live2D and NGUI character slots, the standing places (centre, left, right), a black fade.
		AdventureScriptsSetting setting = ScriptableObject.CreateInstance<AdventureScriptsSetting>();
		// FromJsonOverwrite sets only the fields named in the text; every other field of the asset
		// keeps its default.
		JsonUtility.FromJsonOverwrite("{ \"fadeColor\": [ { \"r\": 0, \"g\": 0, \"b\": 0, \"a\": 1 } ], \"postPos\": { \"x\": -400, \"y\": 0, \"z\": 0 }, \"postInTime\": 0.3, \"postOutTime\": 0.3,"
			+ " \"live2DObjectIndex\": [ 100, 200 ], \"nguiObjectIndex\": [ 500, 600 ], \"charaBasePosition\": [ { \"x\": 0, \"y\": 0, \"z\": 0 }, { \"x\": -200, \"y\": 0, \"z\": 0 }, { \"x\": 200, \"y\": 0, \"z\": 0 } ],"
			+ " \"charaFadeTime\": 0.2, \"textBoxOutPos\": { \"x\": 0, \"y\": -400, \"z\": 0 }, \"textBoxMoveTime\": 0.2, \"modelIconOn\": [], \"modelIconOff\": [] }", setting);
		Set(engine, "setting", setting);

		GameObject ui = EngineHost.NewChild(engineObject, "UI");
		ui.AddComponent<UIWidget>();
		Part(engine, ui, "BG", AdventureObjectName.BG_Image, typeof(UI2DSprite), typeof(ImageUI2DSpriteButton));
		Part(engine, ui, "Live2DChara1", AdventureObjectName.Chr_Live2D_1_Image, typeof(UITexture), typeof(ImageTexture));
		Part(engine, ui, "Live2DChara2", AdventureObjectName.Chr_Live2D_2_Image, typeof(UITexture), typeof(ImageTexture));
		Part(engine, ui, "NGUIChara1", AdventureObjectName.Chr_NGUI_1_Image, typeof(UI2DSprite), typeof(ImageUI2DSprite));
		Part(engine, ui, "NGUIChara2", AdventureObjectName.Chr_NGUI_2_Image, typeof(UI2DSprite), typeof(ImageUI2DSprite));
		GameObject message = Part(engine, ui, "Message", AdventureObjectName.Message, typeof(ImageSprite));
		Part(engine, message, "MessageText", AdventureObjectName.Message_Text, typeof(UILabel), typeof(MessageLabelButton));
		Part(engine, message, "MessagePrompt", AdventureObjectName.Message_Prompt, typeof(ImageSprite)).SetActive(false);
		GameObject name = Part(engine, ui, "Name", AdventureObjectName.Name, typeof(ImageSprite));
		Part(engine, name, "NameText", AdventureObjectName.Name_Text, typeof(UILabel), typeof(MessageLabel));
		GameObject location = Part(engine, ui, "Location", AdventureObjectName.Location, typeof(ImageSprite));
		Part(engine, location, "LocationText", AdventureObjectName.Location_Text, typeof(UILabel), typeof(MessageLabel));
		GameObject hide = Part(engine, ui, "HideButton", AdventureObjectName.HideButton, typeof(ImageSprite));
		Part(engine, hide, "HideButtonImage", AdventureObjectName.HideButton_Image, typeof(ImageSpriteButton));
		GameObject home = Part(engine, ui, "HomeButton", AdventureObjectName.Home_Button, typeof(ImageSpriteButton), typeof(TweenAlpha));
		// HomeButton is added after Part, so it gets no nameID. Its tweener is the TweenAlpha that
		// Part put on the same object.
		Set(home.AddComponent<HomeButton>(), "tweener", home.GetComponent<TweenAlpha>());
		GameObject skip = Part(engine, ui, "SkipButton", AdventureObjectName.Skip_Button, typeof(ImageSpriteButton), typeof(TweenAlpha));
		Set(skip.AddComponent<SkipButton>(), "tweener", skip.GetComponent<TweenAlpha>());
		// The home and skip buttons tell the script engine (their notify target in the scene).
		Set(home.GetComponent<ImageSpriteButton>(), "notifyTarget", engine);
		Set(skip.GetComponent<ImageSpriteButton>(), "notifyTarget", engine);
		home.SetActive(false);
		skip.SetActive(false);
		List<GameObject> choosers = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			// Each chooser's numbers step by 100 from the first. The third chooser is Select1 +
			// 200, its window Select1_Window + 200, and its text Select1_Text + 200.
			GameObject select = Part(engine, ui, "Select" + (i + 1), AdventureObjectName.Select1 + i * 100, typeof(ImageSprite));
			Part(engine, select, "Window", AdventureObjectName.Select1_Window + i * 100, typeof(ImageSprite));
			Part(engine, select, "Text", AdventureObjectName.Select1_Text + i * 100, typeof(UILabel), typeof(MessageLabelButton));
			choosers.Add(select);
		}
		Part(engine, ui, "EmotionIcon", AdventureObjectName.EmotionIcon, typeof(UIWidget), typeof(CriManaPlayer)).SetActive(false);
		Part(engine, ui, "Fade", AdventureObjectName.Fade_Image, typeof(ImageSprite));

		GameObject timer = Part(engine, ui, "TimerGauge", 0, typeof(ImageSprite), typeof(TimerGauge));
		Fill(timer.GetComponent<TimerGauge>(), 0);
		timer.SetActive(false);
		GameObject prompt = Part(engine, ui, "TouchPrompt", 0, typeof(UIWidget), typeof(TweenAlpha));
		TouchPrompt touchPrompt = prompt.AddComponent<TouchPrompt>();
		Set(touchPrompt, "holdIcon", EngineHost.NewChild(prompt, "HoldIcon").AddComponent<HoldIcon>());
		StrokeIcon strokeIcon = EngineHost.NewChild(prompt, "StrokeIcon").AddComponent<StrokeIcon>();
		// With hands back the object it was given, so the new child is found again by name.
		Set(strokeIcon, "hand", With(strokeIcon.gameObject, typeof(TweenRotation), "hand").transform.Find("hand").gameObject);
		Set(touchPrompt, "strokeIcon", strokeIcon);
		Set(touchPrompt, "ringGauge", With(prompt, typeof(UISprite), "RingGauge").transform.Find("RingGauge").gameObject);
		// Each sprite child gets a UISprite and two tweens under one name. The field holds the
		// child that Find gives for that name.
		foreach (string sprite in new[] { "successSprite", "failSprite" })
		{
			With(prompt, typeof(UISprite), sprite);
			With(prompt, typeof(TweenPosition), sprite);
			Set(touchPrompt, sprite, With(prompt, typeof(TweenAlpha), sprite).transform.Find(sprite).gameObject);
		}
		prompt.SetActive(false);
		GameObject vfx = Prefab("TouchAreaVFX", typeof(ParticleSystem), typeof(ParticleDrawControll), typeof(TouchAreaVFX));
		// The prefab takes both labels as children and is the object passed on as the title's
		// prefab.
		GameObject insert = With(Prefab("InsertTitle", typeof(UIWidget), typeof(AnimatorControll)), typeof(UILabel), "EpisodenumberLabel", "EpisodeTitleLabel");
		Animate(insert, Clip("InsertTitle", "VFXStop"));
		GameObject insertTitle = EngineHost.NewChild(ui, "InsertTitle");
		insertTitle.AddComponent<UIWidget>();
		Set(insertTitle.AddComponent<InsertTitle>(), "prefab", insert);
		insertTitle.SetActive(false);
		EpisodeUIController controller = ui.AddComponent<EpisodeUIController>();
		Set(controller, "scriptEngine", engine);
		Set(controller, "nameWindow", name);
		Set(controller, "messageWindow", message);
		Set(controller, "choosers", choosers.ToArray());
		Set(controller, "homeButton", home.GetComponent<HomeButton>());
		Set(controller, "skipButton", skip.GetComponent<SkipButton>());
		Set(controller, "timerGauge", timer.GetComponent<TimerGauge>());
		Set(controller, "touchPropmpt", touchPrompt);
		Set(controller, "insertTitle", insertTitle.GetComponent<InsertTitle>());
		Set(controller, "touchAreaVFXPrefab", vfx);
		Set(controller, "perfect", Part(engine, ui, "Perfect", 0, typeof(UIWidget), typeof(Perfect)).GetComponent<Perfect>());
		// The feeling balloons the script names (@feeling good): an animation each, inactive until shown.
		Type entryType = typeof(EpisodeUIController).GetNestedType("FeelingBalloonEntry", BindingFlags.NonPublic);
		// The array must be typed as the entry type to fit the field, hence Array.CreateInstance.
		// It holds a single entry, for good.
		Array balloons = Array.CreateInstance(entryType, 1);
		object entry = Activator.CreateInstance(entryType);
		Set(entry, "Feeling", "good");
		GameObject balloon = Part(engine, ui, "FeelingGood", 0, typeof(UIWidget), typeof(AnimatorControll));
		// It shows until the trigger Exit, whose clip ends with VFXStop.
		Animate(balloon, new AnimatorState { name = "In", when = { { "Exit", "Exit" } } }, Clip("Exit", "VFXStop"));
		balloon.SetActive(false);
		Set(entry, "Balloon", balloon.GetComponent<AnimatorControll>());
		balloons.SetValue(entry, 0);
		Set(controller, "feelingBalloons", balloons);
		Fill(controller, 0);
		Set(engine, "uiController", controller);

		Set(root.AddComponent<Episode>(), "scriptEngine", engine);
	}

	/// <summary>The Live2D character's hit areas (Episode/HitAreaNGUI): a button for each body part, named by the part.</summary>
	static GameObject HitAreaPrefab()
	{
		GameObject prefab = EngineHost.NewPrefab("HitAreaNGUI");
		// Children are named HitArea. plus the part, such as HitArea.HAND_R.
		foreach (string part in new[] { "HEAD", "FACE", "BODY", "HAND_R", "HAND_L" })
		{
			EngineHost.NewChild(prefab, "HitArea." + part).AddComponent<ImageSpriteButton>();
		}
		return prefab;
	}

	/// <summary>The stroke effect (Episode/Effect/Prefabs/JallelixTouch).</summary>
	static GameObject TouchEffectPrefab()
	{
		return Prefab("JallelixTouch", typeof(ParticleSystem), typeof(ParticleDrawControll));
	}

	/// <summary>A button child with the sprite button the code sets taps on.</summary>
	static GameObject Button(GameObject parent, string name)
	{
		return With(parent, typeof(UISpriteButton), name).transform.Find(name).gameObject;
	}

	/// <summary>The episode selection: the character list with its Live2D character, the menu (episodes, profile, costumes),
	/// the episode list with its plates, the profile and the costume change, each pointing at the others as the scene does.</summary>
	static void BuildEpisodeSelect(GameObject root)
	{
		root.AddComponent<EpisodeApi>();
		root.AddComponent<UserApi>();
		HeaderFooter(root);
		EngineHost.NewChild(root, "Live2DModelController").AddComponent<Live2DModelController>();
		GameObject live2D = EngineHost.NewChild(root, "Live2DTexture");
		live2D.AddComponent<UITexture>();
		live2D.AddComponent<ImageTexture>();
		EpisodeSelect select = root.AddComponent<EpisodeSelect>();
		// All five panels exist before any controller is set up, because the controllers point at
		// one another (the menu at the list, the list back at the menu).
		GameObject menu = EngineHost.NewChild(root, "EpisodeMenu");
		GameObject characters = EngineHost.NewChild(root, "CharacterList");
		GameObject list = EngineHost.NewChild(root, "EpisodeList");
		GameObject profile = EngineHost.NewChild(root, "CharacterProfile");
		GameObject costumes = EngineHost.NewChild(root, "CostumeChange");
		// The arrow buttons are shared: the character list takes their sprite buttons, and the
		// menu takes the objects themselves.
		GameObject left = Button(root, "LeftButton");
		GameObject right = Button(root, "RightButton");

		CharacterSelectControll characterSelect = characters.AddComponent<CharacterSelectControll>();
		Set(characterSelect, "iconRoot", With(characters, typeof(UIGrid), "IconRoot").transform.Find("IconRoot").gameObject);
		Set(characterSelect, "leftButton", left.GetComponent<UISpriteButton>());
		Set(characterSelect, "rightButton", right.GetComponent<UISpriteButton>());
		GameObject icon = Prefab("CharacterSelectIcon", typeof(UISpriteButton), typeof(TweenScale), typeof(CharacterSelectIcon));
		Set(characterSelect, "iconPrefab", icon);
		Fill(icon.GetComponent<CharacterSelectIcon>(), 0);
		Set(characterSelect, "live2DTexture", live2D);
		Set(characterSelect, "loadingPrefab", Prefab("Loading"));
		Fill(characterSelect, 0);

		EpisodeMenuControll menuControll = menu.AddComponent<EpisodeMenuControll>();
		Set(menuControll, "episodeSelect", select);
		Set(menuControll, "episodeListObj", list);
		Set(menuControll, "characterListObj", characters);
		Set(menuControll, "profileObj", profile);
		Set(menuControll, "dressListObj", costumes);
		Set(menuControll, "leftButton", left);
		Set(menuControll, "rightButton", right);
		Fill(menuControll, 0);

		EpisodeListControll listControll = list.AddComponent<EpisodeListControll>();
		Set(listControll, "episodeSelect", select);
		Set(listControll, "episodeMenu", menu);
		GameObject plate = Prefab("EpisodePlate", typeof(UISpriteButton), typeof(EpisodePlateObj));
		Set(plate.GetComponent<EpisodePlateObj>(), "spriteButton", plate.GetComponent<UISpriteButton>());
		Fill(plate.GetComponent<EpisodePlateObj>(), 0);
		Set(listControll, "episodePlatePrefab", plate);
		// The scroll view child takes a panel and then a scroll view under the same name.
		// ScrollListControl goes on the child that Find gives.
		GameObject scroll = With(With(list, typeof(UIPanel), "ScrollView"), typeof(UIScrollView), "ScrollView").transform.Find("ScrollView").gameObject;
		scroll.AddComponent<ScrollListControl>();
		Set(listControll, "scrollView", scroll.GetComponent<UIScrollView>());
		Set(listControll, "gridObj", With(scroll, typeof(UIGrid), "Grid").transform.Find("Grid").gameObject);
		Set(listControll, "characterListObj", characters);
		Fill(listControll, 0);

		CharacterProfile profileControll = profile.AddComponent<CharacterProfile>();
		Set(profileControll, "episodeMenu", menu);
		Set(profileControll, "characterSelectControll", characterSelect);
		Fill(profileControll, 0);

		CostumeChangeControll costumeControll = costumes.AddComponent<CostumeChangeControll>();
		Set(costumeControll, "episodeSelect", select);
		Set(costumeControll, "episodeMenu", menu);
		Set(costumeControll, "characterSelectControll", characterSelect);
		Set(costumeControll, "live2DTexture", live2D);
		GameObject costumeIcon = Prefab("CostumeIcon", typeof(UISpriteButton), typeof(CostumeIconObj));
		// The icon's own button takes the taps (the tap's sender is the icon).
		Set(costumeIcon.GetComponent<CostumeIconObj>(), "spriteButton", costumeIcon.GetComponent<UISpriteButton>());
		Set(costumeControll, "costumeIconPrefab", costumeIcon);
		GameObject costumeScroll = With(With(costumes, typeof(UIPanel), "ScrollView"), typeof(UIScrollView), "ScrollView").transform.Find("ScrollView").gameObject;
		costumeScroll.AddComponent<ScrollListControl>();
		With(costumeScroll, typeof(UIGrid), "Grid");
		Set(costumeControll, "gridObj", costumeScroll);
		Fill(costumeControll, 0);
		// The curtain waits open; its triggers close it and open it again, and it waits once more.
		Animate(costumes.transform.Find("curtain/animator").gameObject, new AnimatorState { name = "Wait", when = { { "CloseTrigger", "Close" } } },
			new AnimatorState { name = "Close", when = { { "OpenTrigger", "Open" } } }, Clip("Open", null, "Wait"));

		Set(select, "live2DTexture", live2D);
		Set(select, "episodeListControll", listControll);
		Set(select, "episodeMenuControll", menuControll);
		Set(select, "costumeChangeControll", costumeControll);
		Fill(select, 0);
		// The character list is left out of this loop, so it is the only one of these panels
		// active at the start.
		foreach (GameObject panel in new[] { menu, list, profile, costumes })
		{
			panel.SetActive(false);
		}
	}

	/// <summary>The episode's result: the stamp, the rewards' window, the character, and the screen the player taps to go on.</summary>
	static void BuildEpisodeResult(GameObject root)
	{
		EngineHost.NewChild(root, "Live2DModelController").AddComponent<Live2DModelController>();
		EpisodeResultControll controll = EngineHost.NewChild(root, "EpisodeResultControll").AddComponent<EpisodeResultControll>();
		// Good comes first in the list and very good second; the two differ in their tween.
		Set(controll, "stampPrefabList", new List<GameObject> { Prefab("StampGood", typeof(UISprite), typeof(TweenAlpha)), Prefab("StampVeryGood", typeof(UISprite), typeof(TweenColor)) });
		Set(controll, "rewardIconPrefab", RewardIconPrefab());
		GameObject present = EngineHost.NewChild(controll.gameObject, "presentRootObj");
		Set(controll, "presentRootObj", present);
		Set(controll, "presentGridObj", With(present, typeof(UIGrid), "Grid").transform.Find("Grid").gameObject);
		GameObject live2D = EngineHost.NewChild(controll.gameObject, "live2DTexture");
		live2D.AddComponent<UITexture>();
		live2D.AddComponent<ImageTexture>();
		Set(controll, "live2DTexture", live2D);
		Fill(controll, 0);
		// The screen's button sends its taps to the result (the scene's click event).
		GameObject screen = EngineHost.NewChild(root, "TapScreen");
		// The tap's sender is ignored; every tap goes to TapEvent.
		screen.AddComponent<TriggerButton>().SetTapEvent(sender => controll.TapEvent());
		root.AddComponent<EpisodeResult>();
	}
}
