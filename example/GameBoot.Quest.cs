// Does Unity's part for the quest selection: what the scenes ChapterSelect, HelperSelect and GroupSelect hold, and the
// prefabs they load from Resources (stage plates, card icon buttons).
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	/// <summary>The chapter screen: chapter plates in a scroll view per chapter group, each chapter's stage plates below.</summary>
	static void BuildChapterSelect(GameObject root)
	{
		root.AddComponent<ChapterApi>();
		ChapterControll chapters = EngineHost.NewChild(root, "ChapterControll").AddComponent<ChapterControll>();
		Set(chapters, "chapterScrollViewPrefab", Prefab("ChapterScrollView", typeof(UIPanel), typeof(UIScrollView), typeof(UIGrid), typeof(UICenterOnChild)));
		Set(chapters, "chapterPrefab", Prefab("ChapterPlateObj", typeof(ChapterPlateObj), typeof(UIDragScrollView)));
		Set(chapters, "stageViewPrefab", StageViewPrefab());
		Set(chapters, "modeChangeButton", EngineHost.NewChild(chapters.gameObject, "ModeChangeButton").AddComponent<UISpriteButton>().gameObject);
		// One background for each of the two groups that the mode button switches between.
		Set(chapters, "bgObjList", new System.Collections.Generic.List<GameObject> { EngineHost.NewChild(chapters.gameObject, "BG0"), EngineHost.NewChild(chapters.gameObject, "BG1") });
		Fill(chapters, 0);
		Set(root.AddComponent<ChapterSelect>(), "chapterControllRoot", chapters);
	}

	/// <summary>A chapter's stage view: a scroll view whose grid holds the stage plates.</summary>
	static GameObject StageViewPrefab()
	{
		GameObject view = EngineHost.NewPrefab("StageScrollView");
		GameObject scroll = With(EngineHost.NewChild(view, "ScrollView"), typeof(UIGrid), "Grid");
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<ScrollListControl>();
		StageScrollView stages = view.AddComponent<StageScrollView>();
		Set(stages, "scrollObj", scroll);
		Set(stages, "gridObj", scroll.transform.Find("Grid").gameObject);
		Fill(stages, 0);
		return view;
	}

	static GameObject StagePlatePrefab()
	{
		GameObject plate = Prefab("StagePlateObj", typeof(UISpriteButton), typeof(UIDragScrollView));
		StagePlateObj stage = plate.AddComponent<StagePlateObj>();
		Set(stage, "spriteButton", plate.GetComponent<UISpriteButton>());
		Fill(stage, 0);
		return plate;
	}

	/// <summary>The helper screen: the helper plates in a scroll view, under the menus' header.</summary>
	static void BuildHelperSelect(GameObject root)
	{
		root.AddComponent<ChapterApi>();
		HeaderFooter(root);
		HelperSelectControll helpers = EngineHost.NewChild(root, "HelperSelectControll").AddComponent<HelperSelectControll>();
		Set(helpers, "helperPlatePrefab", HelperPlate(EngineHost.NewPrefab("HelperPlateObj")));
		GameObject scroll = With(EngineHost.NewChild(helpers.gameObject, "ScrollView"), typeof(UIGrid), "Grid");
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<ScrollListControl>();
		Set(helpers, "scrollView", scroll);
		Fill(helpers, 0);
		Set(root.AddComponent<HelperSelect>(), "helperSelectControll", helpers);
	}

	/// <summary>A helper's plate: the player's name, the leader card's icon and numbers, the friend mark.</summary>
	static GameObject HelperPlate(GameObject plate)
	{
		plate.AddComponent<UISpriteButton>();
		Fill(plate.AddComponent<HelperPlateObj>(), 0);
		return plate;
	}

	/// <summary>A card icon that takes taps, with the parts CardIcon finds by name.</summary>
	static GameObject CardIconButtonPrefab()
	{
		GameObject icon = With(Prefab("CardIconButton", typeof(UISprite), typeof(TriggerButton), typeof(UIDragScrollView)), typeof(UISprite), "AlignmentFrame", "BulletTypeIcon", "RarityIcon", "CheckIcon", "LimitBreakIcon", "EvolutionIcon", "NewIcon", "SelectedIcon", "LockIcon", "DisableBG", "IconBG", "ReleaseKey");
		With(With(icon, typeof(UILabel), "ValueLabel", "EquipmentLabel"), typeof(EvolutionObject), "EvolutionFrame");
		Fill(icon.AddComponent<CardIconButton>(), 0);
		return icon;
	}

	/// <summary>The party screen: the stage's name, the chosen helper's plate, the player's decks (SelectDeckController) and the
	/// sortie button; GroupSelect on the scene's object starts the battle.</summary>
	static void BuildGroupSelect(GameObject root)
	{
		root.AddComponent<BattleApi>();
		HeaderFooter(root);
		GameObject group = Child(root, "MetaUI/PanelRoot/GroupSelectRoot");
		GameObject decks = QuestDecks(group);
		GroupSelectControll control = group.AddComponent<GroupSelectControll>();
		Set(control, "deckSelectObj", decks);
		Set(control, "sortieButtonObj", EngineHost.NewChild(group, "SortieButton").AddComponent<UISpriteButton>().gameObject);
		Set(control, "helperPlateObj", HelperPlate(EngineHost.NewChild(group, "HelperPlate")));
		Fill(control, 0);
		Fill(root.AddComponent<GroupSelect>(), 0);
	}

	/// <summary>The decks: a page of four small cards for each deck, the radio buttons and arrows that turn the pages.</summary>
	static GameObject QuestDecks(GameObject parent)
	{
		GameObject decks = EngineHost.NewChild(parent, "SelectDeckController");
		With(decks, typeof(UISpriteButton), "SelectDeckPanel/LeftButton", "SelectDeckPanel/RightButton");
		With(decks, typeof(UILabel), "SelectDeckPanel/DeckNumBase/DeckNum");
		foreach (System.Type type in new[] { typeof(UIPanel), typeof(UIScrollView), typeof(UICenterOnChild) })
		{
			With(decks, type, "ScrollView");
		}
		for (int i = 1; i <= JallelixProperty.DeckNum; i++)
		{
			With(decks, typeof(UISpriteButton), "SelectDeckPanel/RadioButtonRoot/Grid/RadioButton" + i);
			GameObject deck = Child(decks, "ScrollView/Deck" + i, typeof(TriggerButton));
			With(deck, typeof(UILabel), "Deck/TotalHpBase/TotalHP");
			foreach (System.Type type in new[] { typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale), typeof(SelectFrameControl) })
			{
				With(deck, type, "Deck/SelectedFrame");
			}
			RadioButtons(deck, "Deck/TotalHpBase/ChangeTypeRoot", 2);
			Fill(deck.AddComponent<DeckControl>(), 0);
		}
		RadioButtons(decks, "SelectDeckPanel/RadioButtonRoot", 0);
		Fill(decks.AddComponent<SelectDeckController>(), 0);
		return decks;
	}
}
