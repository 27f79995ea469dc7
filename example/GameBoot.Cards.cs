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
		BigCard(root, "MetaUI/PanelRoot/Card");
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
		With(card, typeof(EvolutionObject), "EvolutionFrame");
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
