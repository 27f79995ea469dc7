// What the card scenes (CardTop, CardSelect, CardDetail, CardSale) and their prefabs hold, with the objects their code
// finds by name; the builder and evolution scenes likewise.
using System;
using System.Collections.Generic;
using System.Linq;
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	/// <summary>The organisation screen: the decks (five pages of four small cards), the reserve and the ways to the builder, sale and evolution.</summary>
	static void BuildCardTop(GameObject root)
	{
		HeaderFooter(root);
		Fill(root.AddComponent<TransitionAnimationController>(), 0);
		GameObject panel = EngineHost.NewChild(EngineHost.NewChild(root, "MetaUI"), "PanelRoot");
		With(panel, typeof(UISpriteButton), "ButtonsRoot/FormationButton", "ButtonsRoot/PowerUpButton", "ButtonsRoot/SaleButton", "ButtonsRoot/EvolutionButton");
		With(panel, typeof(TweenPosition), "ButtonsRoot", "SelectDeckController", "ReserveMembersController");
		GameObject decks = Child(panel, "SelectDeckController");
		With(decks, typeof(UISpriteButton), "SelectDeckPanel/LeftButton", "SelectDeckPanel/RightButton");
		With(decks, typeof(UILabel), "SelectDeckPanel/DeckNumBase/DeckNum");
		With(decks, typeof(UIPanel), "ScrollView");
		With(decks, typeof(UIScrollView), "ScrollView");
		With(decks, typeof(UICenterOnChild), "ScrollView");
		for (int i = 1; i <= JallelixProperty.DeckNum; i++)
		{
			With(decks, typeof(UISpriteButton), "SelectDeckPanel/RadioButtonRoot/Grid/RadioButton" + i);
			GameObject deck = Child(decks, "ScrollView/Deck" + i, typeof(TriggerButton));
			deck.transform.localPosition = new Vector3(640f * (i - 1), 0f, 0f);
			With(deck, typeof(UILabel), "Deck/TotalHpBase/TotalHP");
			With(deck, typeof(UISprite), "Deck/SelectedFrame");
			With(deck, typeof(TweenAlpha), "Deck/SelectedFrame");
			With(deck, typeof(TweenScale), "Deck/SelectedFrame");
			With(deck, typeof(SelectFrameControl), "Deck/SelectedFrame");
			RadioButtons(deck, "Deck/TotalHpBase/ChangeTypeRoot", 2);
			Fill(deck.AddComponent<DeckControl>(), 0);
		}
		RadioButtons(decks, "SelectDeckPanel/RadioButtonRoot", 0);
		Fill(decks.AddComponent<SelectDeckController>(), 0);
		GameObject reserve = With(Child(panel, "ReserveMembersController"), typeof(UISpriteButton), "ButtonPanel/LeftButton", "ButtonPanel/RightButton");
		With(reserve, typeof(UILabel), "GuidanceBase/PageLabel");
		With(reserve, typeof(UIPanel), "ScrollView");
		With(reserve, typeof(UIScrollView), "ScrollView");
		With(reserve, typeof(UICenterOnChild), "ScrollView");
		RadioButtons(reserve, "RadioButtonRoot", 0);
		Fill(reserve.AddComponent<ReserveMembersController>(), 0);
		Fill(panel.AddComponent<OrganizationController>(), 0);
		Fill(root.AddComponent<CardTop>(), 0);
	}

	/// <summary>A deck member's card chosen from the cards of its member: the list, the card's status beside the one chosen, the card.</summary>
	static void BuildCardSelect(GameObject root)
	{
		HeaderFooter(root);
		GameObject select = Child(root, "MetaUI/PanelRoot/CardSelectRoot");
		foreach (string label in new[] { "AttackTitleLabel/AttackCurrentLabel", "AttackTitleLabel/AttackNewtLabel", "HPTitleLabel/HPCurrentLabel", "HPTitleLabel/HPNewtLabel", "SkillNameTitleLabel/SkillNameCurrentLabel", "SkillNameTitleLabel/SkillNameNewLabel", "SkillNameTitleLabel/SkillTextCurrentLabel", "SkillNameTitleLabel/SkillTextNewLabel" })
		{
			With(select, typeof(UILabel), "StatusRoot/" + label);
		}
		With(select, typeof(UISprite), "StatusRoot/BulletTypeTitleLabel/BulletTypeCurrent", "StatusRoot/BulletTypeTitleLabel/BulletTypeNew");
		With(select, typeof(UISpriteButton), "SelectButton", "CardListRoot/SortButton");
		CardIconList(select, "CardListRoot/ScrollView");
		// The card's in and out end with VFXStop, and the card stays shown.
		GameObject card = BigCard(root, "MetaUI/PanelRoot/Card").gameObject;
		Animate(card, Clip("in", "VFXStop"), Clip("out", "VFXStop"));
		Set(card.GetComponent<AnimatorControll>(), "isAutoDeactive", false);
		Fill(select.AddComponent<CardSelectRootController>(), 0);
		Fill(root.AddComponent<CardSelect>(), 0);
	}

	/// <summary>A card's detail: its status, skill and sealed skill, the favourite (lock) button and the card.</summary>
	static void BuildCardDetail(GameObject root)
	{
		HeaderFooter(root);
		GameObject detail = Child(root, "MetaUI/PanelRoot/CardDetailRoot");
		foreach (string label in new[] { "CardStatusBase/CardNameLabel", "CardStatusBase/CardLvCaptionLabel/CardLvLabel", "CardStatusBase/CardHPCaptionLabel/CardHPLabel", "CardStatusBase/CardAttackCaptionLabel/CardAttackLabel", "CardStatusBase/CardReloadCaptionLabel/CardReloadLabel", "SkillStatusBase/SkillNameLabel", "SkillStatusBase/SkillLvCaptionLabel/SkillLvLabel", "SkillStatusBase/SkillTurnCaptionLabel/SkillTurnLabel", "SkillStatusBase/SkillDescriptionLabel", "SealSkillStatusBase/SealSkillLabel", "SealSkillStatusBase/CountLabel", "SealSkillStatusBase/SkillDescriptionLabel" })
		{
			With(detail, typeof(UILabel), "StatusRoot/" + label);
		}
		With(detail, typeof(UISprite), "StatusRoot/CardStatusBase/BulletTypeIcon", "StatusRoot/CardStatusBase/RarityIcon", "StatusRoot/LockIcon", "StatusRoot/CardStatusBase/AttributeIcon");
		With(detail, typeof(UISpriteButton), "StatusRoot/LockIcon", "CloseButton");
		With(detail, null, "StatusRoot/CardStatusBase/EvolutionBase");
		With(detail, typeof(TriggerButton), "OpenStatusButton");
		With(detail, null, "StatusRoot/SealSkillStatusBase/Hidescreen");
		Fill(Child(detail, "StatusRoot/CardStatusBase/EvolutionRoot", typeof(EvolutionObject)).GetComponent<EvolutionObject>(), 0);
		Fill(Child(detail, "StatusRoot/CardStatusBase/LimitBreak", typeof(LimitBreakObject)).GetComponent<LimitBreakObject>(), 0);
		BigCard(root, "MetaUI/PanelRoot/Card");
		Fill(detail.AddComponent<CardDetailRootController>(), 0);
		Fill(root.AddComponent<CardDetail>(), 0);
	}

	/// <summary>The sale: the card list to choose from, the numbers, the sum and the buttons; the controller on the header and footer.</summary>
	static void BuildCardSale(GameObject root)
	{
		HeaderFooter(root);
		root.AddComponent<CardApi>();
		GameObject panel = Child(root, "MetaUI/PanelRoot");
		GameObject list = Child(panel, "CardSaleList");
		CardSaleListController listController = list.AddComponent<CardSaleListController>();
		Set(listController, "m_CardIconListControl", CardIconList(list, "ScrollView"));
		Fill(listController, 0);
		CardSaleController controller = Child(panel, "CardSaleController").AddComponent<CardSaleController>();
		Set(controller, "m_CommonMenu", root.transform.Find("HeaderFooterRoot").GetComponent<CommonMenu>());
		Set(controller, "m_SaleListController", listController);
		Fill(controller, 0);
		CardSale sale = root.AddComponent<CardSale>();
		Set(sale, "m_Controller", controller);
		Fill(sale, 0);
	}

	/// <summary>The builder: the base card list, the check (materials, status to come, money) and the material choice.</summary>
	static void BuildBuilderStart(GameObject root)
	{
		HeaderFooter(root);
		GameObject panel = Child(root, "MetaUI/PanelRoot");
		GameObject list = Child(panel, "BuilderListRoot");
		BuilderList(list);
		list.AddComponent<BuilderListController>();
		GameObject check = Child(panel, "PowerupCheckRoot");
		With(check, typeof(TriggerButton), "Icon_BG");
		CardIconList(check, "Icon_BG");
		With(check, typeof(UILabel), "StatusBox/Lv/NewLevelLabel", "StatusBox/Lv/NewLevelBaseLabel", "StatusBox/Hp/CurrentHpLabel", "StatusBox/Hp/NewHpLabel", "StatusBox/Atk/CurrentAttackLabel", "StatusBox/Atk/NewAttackLabel", "Warning/Warning_Label");
		With(check, null, "StatusBox/Cursor", "StatusBox/Lv/NewSlashLabel");
		With(check, typeof(UISpriteButton), "StatusBox/DetailButton", "PowerupCheckButton");
		With(check, typeof(TweenScale), "PowerupCheckButton");
		Fill(Child(check, "StatusBox", typeof(TweenPosition), typeof(BuilderStatusControl)).GetComponent<BuilderStatusControl>(), 0);
		BigCard(check, "Card");
		Fill(check.AddComponent<BuilderCheckController>(), 0);
		GameObject materials = Child(panel, "BuilderMaterialSelectRoot");
		BuilderList(Child(materials, "BuilderListRoot"));
		With(materials, typeof(UISpriteButton), "MaterialSelectPanel/StatusBox/EnterButton", "MaterialSelectPanel/StatusBox/ClearButton");
		With(materials, typeof(UILabel), "MaterialSelectPanel/PowerupCount/CardNumLabel", "MaterialSelectPanel/MaterialCount/SelectNumLabel", "MaterialSelectPanel/StatusBox/Exp/AddExpLabel");
		Fill(Child(materials, "MaterialSelectPanel/StatusBox", typeof(BuilderStatusControl)).GetComponent<BuilderStatusControl>(), 0);
		GameObject baseIcon = UnityEngine.Object.Instantiate(CardIconButtonPrefab());
		baseIcon.name = "CardIconButton";
		baseIcon.transform.SetParent(materials.transform.Find("MaterialSelectPanel"), false);
		Fill(materials.AddComponent<BuilderMaterialSelectController>(), 0);
		Fill(panel.AddComponent<BuilderStartController>(), 0);
		Fill(root.AddComponent<BuilderStart>(), 0);
	}

	/// <summary>A card list with its sort button and card count, as the builder's base and material lists have it.</summary>
	static void BuilderList(GameObject list)
	{
		With(list, typeof(UISpriteButton), "DecorationLineBase/SortButton");
		With(list, typeof(UILabel), "PowerupPanel/PowerupCount/CardNumLabel");
		CardIconList(list, "ScrollBG/ScrollView");
	}

	/// <summary>The fusion's movie: the base card, the materials' icons, the animators of the card, the camera and the fusion, the skip button.</summary>
	static void BuildBuilderMovie(GameObject root)
	{
		HeaderFooter(root);
		BuilderMovie movie = root.AddComponent<BuilderMovie>();
		Set(movie, "smallCard", SmallCard(root, "smallCard"));
		foreach (string animator in new[] { "cardAnimator", "cameraAnimator", "builderAnimator" })
		{
			Set(movie, animator, MovieAnimator<BuilderAnimatorControll>(root, animator));
		}
		Animate(root.transform.Find("builderAnimator").gameObject, MovieClips("Kyoka"));
		Fill(movie, 0);
	}

	/// <summary>The fusion's result: the success, limit break and level-up animations, the status to come and the exp gauge, the card.</summary>
	static void BuildBuilderResult(GameObject root)
	{
		HeaderFooter(root);
		GameObject panel = Child(root, "MetaUI/PanelRoot");
		foreach (string tween in new[] { "SuccessRoot", "GreatSuccessRoot" })
		{
			Child(panel, tween, typeof(TweenScale)).SetActive(false);
		}
		GameObject limitBreak = Child(panel, "LimitBreakRoot", typeof(TweenScale));
		limitBreak.SetActive(false);
		With(panel, null, "LevelUpRoot", "BuilderResultRoot/StatusBox/Exp/NextLabelRoot");
		With(panel, typeof(UISpriteButton), "BuilderResultRoot/StatusBox/ReturnButton");
		Child(panel, "BuilderResultRoot/StatusBox/Exp/Gauge_Bg/Gauge", typeof(UIProgressBar), typeof(GaugeAnimation));
		Fill(Child(panel, "BuilderResultRoot/StatusBox", typeof(BuilderResultStatusControl)).GetComponent<BuilderResultStatusControl>(), 0);
		StandImage(Child(panel, "BuilderResultRoot/Card"));
		BuilderResultController controller = panel.AddComponent<BuilderResultController>();
		// The limit break's tween ends by telling the controller, as the scene's event does.
		EventDelegate.Add(limitBreak.GetComponent<TweenScale>().onFinished, controller.OnFinishedLimitBreakAnimation);
		Fill(controller, 0);
		Fill(root.AddComponent<BuilderResult>(), 0);
	}

	/// <summary>A card's stand image on the object: its picture, shadow and second picture.</summary>
	static GameObject StandImage(GameObject card)
	{
		CharacterStandImage image = card.AddComponent<CharacterStandImage>();
		foreach (string picture in new[] { "chara1Obj", "shadowObj", "chara2Obj" })
		{
			Set(image, picture, Child(card, picture, typeof(UI2DSprite), typeof(CardObject)));
		}
		Fill(image, 0);
		return card;
	}

	/// <summary>The evolution's card list (the cards that have a next step), with its sort and item buttons.</summary>
	static void BuildEvolutionStart(GameObject root)
	{
		HeaderFooter(root);
		GameObject list = Child(root, "MetaUI/PanelRoot/EvolutionStartRoot");
		With(list, typeof(UISpriteButton), "DecorationLineBase/SortButton", "DecorationLineBase/ItemButton");
		CardIconList(list, "ScrollBG/ScrollView");
		Fill(list.AddComponent<EvolutionStartController>(), 0);
		Fill(root.AddComponent<EvolutionStart>(), 0);
	}

	/// <summary>The evolution items the player holds (the scene's name differs from its behaviour's, EvolutionItem).</summary>
	static void BuildEvoliustionItem(GameObject root)
	{
		HeaderFooter(root);
		GameObject items = Child(root, "MetaUI/PanelRoot/EvolutionItemRoot");
		EvolutionItemController controller = items.AddComponent<EvolutionItemController>();
		Set(controller, "itemObjectList", Enumerable.Range(1, 3).Select(i =>
		{
			GameObject item = Child(items, "ItemObject" + i);
			EvolutionItemObject itemObject = item.AddComponent<EvolutionItemObject>();
			Set(itemObject, "itemIcon", Child(item, "itemIcon", typeof(UISprite), typeof(ItemIcon)).GetComponent<ItemIcon>());
			Fill(itemObject, 0);
			return itemObject;
		}).ToList());
		Fill(root.AddComponent<EvolutionItem>(), 0);
	}

	/// <summary>The evolution's check: the card before and after, the materials and money it needs, the warning and the start button.</summary>
	static void BuildEvolutionCheck(GameObject root)
	{
		HeaderFooter(root);
		GameObject check = Child(root, "MetaUI/PanelRoot/EvolutionCheckRoot");
		With(check, typeof(UISpriteButton), "EvolutionButton");
		With(check, typeof(UILabel), "Warning/Warning_Label");
		foreach (string side in new[] { "Evolution_Before", "Evolution_After" })
		{
			EvolutionDetailPanel panel = Child(check, side).AddComponent<EvolutionDetailPanel>();
			Set(panel, "smallCard", SmallCard(panel.gameObject, "smallCard"));
			Fill(panel, 0);
		}
		EvolutionCheckController controller = check.AddComponent<EvolutionCheckController>();
		Set(controller, "necessaryMaterilalList", Enumerable.Range(1, 3).Select(i =>
		{
			NecessaryMaterilalObject material = Child(check, "Material" + i).AddComponent<NecessaryMaterilalObject>();
			Set(material, "icon", RewardIcon(material.gameObject, "icon"));
			Fill(material, 0);
			return material;
		}).ToList());
		Fill(controller, 0);
		Fill(root.AddComponent<EvolutionCheck>(), 0);
	}

	/// <summary>The evolution's movie: the card before (small) and after, the animators of the card, the camera and the evolution, the skip button.</summary>
	static void BuildEvolutionMovie(GameObject root)
	{
		HeaderFooter(root);
		EvolutionMovie movie = root.AddComponent<EvolutionMovie>();
		Set(movie, "smallCard", SmallCard(root, "smallCard"));
		Set(movie, "cardRoot", Child(root, "cardRoot", typeof(TriggerButton)));
		Set(movie, "card", BigCard(root, "cardRoot/card"));
		foreach (string animator in new[] { "cardAnimator", "cameraAnimator", "evolveAnimator" })
		{
			Set(movie, animator, MovieAnimator<EvolutionAnimatorControll>(root, animator));
		}
		Animate(root.transform.Find("evolveAnimator").gameObject, MovieClips("Sinka"));
		Fill(movie, 0);
	}

	/// <summary>An animator of a movie, which stays shown when stopped.</summary>
	static T MovieAnimator<T>(GameObject root, string name) where T : AnimatorControll
	{
		T animator = Child(root, name, typeof(Animator), typeof(T)).GetComponent<T>();
		Set(animator, "isAutoDeactive", false);
		return animator;
	}

	/// <summary>The states of a movie's own animator: idle, then a clip per number of materials (e.g. Kyoka02) that ends with VFXStop.</summary>
	static AnimatorState[] MovieClips(string clip)
	{
		return new[] { new AnimatorState { name = "Idle" } }.Concat(Enumerable.Range(1, 10).Select(n => Clip(clip + n.ToString("D2"), "VFXStop"))).ToArray();
	}

	/// <summary>A small card (the prefab's copy) under the parent.</summary>
	static SmallCardObject SmallCard(GameObject parent, string name)
	{
		GameObject card = UnityEngine.Object.Instantiate(SmallCardPrefab());
		card.name = name;
		card.transform.SetParent(parent.transform, false);
		return card.GetComponent<SmallCardObject>();
	}

	/// <summary>The sort dialog: the six orders, the three attribute filters and the apply button.</summary>
	static GameObject SortDialogPrefab()
	{
		GameObject dialog = EngineHost.NewPrefab("SortDialog");
		With(dialog, typeof(UISpriteButton), "BG/ApplyButton");
		foreach (string order in new[] { "GetOrderButton", "LevelOrderButton", "RarityOrderButton", "HPOrderButton", "AttackOrderButton", "AttributeOrderButton" })
		{
			With(dialog, typeof(UISpriteButton), "BG/BottomLine/ButtonRoot/" + order);
		}
		Fill(Child(dialog, "BG/BottomLine/ButtonRoot", typeof(RadioButtonController)).GetComponent<RadioButtonController>(), 0);
		foreach (string filter in new[] { "ArtsButton", "ScienceButton", "PhysicalButton" })
		{
			With(dialog, null, "BG/TopLine/ButtonRoot/" + filter + "/CheckIcon");
			Child(dialog, "BG/TopLine/ButtonRoot/" + filter, typeof(TriggerButton), typeof(CheckBox));
		}
		Fill(dialog.AddComponent<SortDialog>(), 0);
		return dialog;
	}

	/// <summary>A scroll view at the path holding a card icon list (ListBase, its grid and the selection frame).</summary>
	static CardIconListControl CardIconList(GameObject parent, string path)
	{
		GameObject view = Child(parent, path, typeof(UIPanel), typeof(UIScrollView));
		GameObject list = Child(view, "ListBase", typeof(UIWidget));
		Child(list, "Grid", typeof(UIGrid));
		Child(list, "SelectedFrame", typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale), typeof(SelectFrameControl));
		CardIconListControl control = list.AddComponent<CardIconListControl>();
		Set(control, "grid", list.transform.Find("Grid").GetComponent<UIGrid>());
		Fill(control, 0);
		return control;
	}

	/// <summary>A card shown large, with its sprite, its rarity effects and the animator of its in and out.</summary>
	static CardObject BigCard(GameObject root, string path)
	{
		GameObject card = Child(root, path, typeof(UI2DSprite), typeof(Animator), typeof(AnimatorControll));
		With(card, null, "EffectRoot/Effect_SR", "EffectRoot/Effect_SSR");
		return card.AddComponent<CardObject>();
	}

	/// <summary>The object at the path under the parent (made where missing), with the components added.</summary>
	static GameObject Child(GameObject parent, string path, params Type[] components)
	{
		GameObject go = With(parent, null, path).transform.Find(path).gameObject;
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	/// <summary>A radio button controller at the path with the given number of buttons (Button0, Button1, ...).</summary>
	static GameObject RadioButtons(GameObject parent, string path, int count)
	{
		GameObject radio = Child(parent, path, typeof(UIGrid));
		RadioButtonController controller = radio.AddComponent<RadioButtonController>();
		Set(controller, "grid", radio.GetComponent<UIGrid>());
		Set(controller, "buttonList", Enumerable.Range(0, count).Select(i => EngineHost.NewChild(radio, "Button" + i).AddComponent<UISpriteButton>()).ToList());
		return radio;
	}

	/// <summary>A small card with the parts SmallCardObject finds by name.</summary>
	static GameObject SmallCardPrefab()
	{
		GameObject card = With(EngineHost.NewPrefab("SmallCard"), typeof(UISprite), "LeaderIcon", "BulletTypeIcon", "AlignmentFrame", "LabelBase", "RarityIcon", "LabelBase/UpperStatusBase/Mark", "LabelBase/LowerStatusBase/Mark", "SmallCardBG", "ReleseKeyIcon");
		With(card, typeof(UISpriteButton), "LabelBase");
		With(card, typeof(UILabel), "LabelBase/LowerStatusBase/Label", "LabelBase/MemberNameLabel", "LabelBase/CardNameLabel", "LabelBase/UpperStatusBase/Label");
		With(card, null, "LabelBase/Cursor");
		With(card, typeof(TriggerButton), "LargeButton");
		With(card, typeof(UI2DSprite), "LargeButton");
		Fill(Child(card, "EvolutionFrame", typeof(EvolutionObject)).GetComponent<EvolutionObject>(), 0);
		Fill(card.AddComponent<SmallCardObject>(), 0);
		return card;
	}

	/// <summary>A page of the reserve: four blank places and the selection frame.</summary>
	static GameObject ReserveGroupPrefab()
	{
		GameObject group = Prefab("ReserveGroupControl", typeof(TriggerButton));
		With(group, typeof(UISprite), "SelectedFrame");
		With(group, typeof(TweenAlpha), "SelectedFrame");
		With(group, typeof(TweenScale), "SelectedFrame");
		With(group, typeof(SelectFrameControl), "SelectedFrame");
		for (int i = 0; i < ReserveGroupControl.ReserveGroupMax; i++)
		{
			With(group, typeof(UILabel), "BlankSmallCard" + i + "/FinishedIcon/NameLabel");
			With(group, typeof(BlankSmallCard), "BlankSmallCard" + i);
		}
		Fill(group.AddComponent<ReserveGroupControl>(), 0);
		return group;
	}
}
