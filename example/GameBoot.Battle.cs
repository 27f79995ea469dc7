// The Battle scene and the battle's prefabs: the scene holds Battle (with its APIs) and BattleManager, whose children are
// the battle's controllers, each with blank children for its serialized fields.
using System;
using System.Linq;
using JALLELIX;
using UnityEngine;

public static partial class GameBoot
{
	/// <summary>The battle's controllers, one object each under the battle manager.</summary>
	static readonly Type[] BattleControllers =
	{
		typeof(BgController), typeof(BulletController), typeof(CombController), typeof(DropItemController), typeof(EffectController),
		typeof(EnemyAttackControll), typeof(EnemyBalloonControll), typeof(EnemyController), typeof(EnemyHpController),
		typeof(MemberAttackVFXControll), typeof(MenuController), typeof(PartyController), typeof(PartyHpViewController),
		typeof(PinController), typeof(PowerChargeController), typeof(PowerGaugeControll), typeof(PullHitAreaController),
		typeof(ShootControll), typeof(ShootTargetController), typeof(ShutterController), typeof(SkillViewControll),
		typeof(SkipPlayerTurnRoot), typeof(SlingController), typeof(SlingshotCameraController), typeof(SlingshotController),
		typeof(SlingshotUIController), typeof(StageController), typeof(TeropController), typeof(UIRootController),
	};

	static void BuildBattle(GameObject root)
	{
		root.AddComponent<BattleApi>();
		root.AddComponent<TutorialApi>();
		Battle battle = root.AddComponent<Battle>();
		GameObject managerObject = EngineHost.NewChild(root, "BattleManager");
		foreach (Type type in BattleControllers)
		{
			Fill(EngineHost.NewChild(managerObject, type.Name).AddComponent(type), 0);
		}
		BattleManager manager = managerObject.AddComponent<BattleManager>();
		Set(manager, "battleScene", battle);
		Set(manager, "battleParameter", Resources.Load<BattleParameter>("Battle/Parameter/Prefab/BattleParameter"));
		Fill(manager, 0);
		// The slingshot stands behind the board (the stage's floor), facing the shot's target beyond it.
		managerObject.transform.Find("SlingController").localPosition = new Vector3(0f, 0.15f, 2f);
		// The parts the controllers take from their own object or find there.
		managerObject.transform.Find("SlingshotCameraController").gameObject.AddComponent<Camera>();
		managerObject.transform.Find("SlingshotCameraController/warpLine").gameObject.AddComponent<ParticleSystem>();
		MenuController menu = managerObject.GetComponentInChildren<MenuController>(true);
		Set(menu, "itemLabel", Enumerable.Range(0, 3).Select(i => EngineHost.NewChild(menu.gameObject, "ItemLabel" + i).AddComponent<UILabel>()).ToList());
		Set(menu, "itemSprite", Enumerable.Range(0, 3).Select(i => EngineHost.NewChild(menu.gameObject, "ItemSprite" + i).AddComponent<UISprite>()).ToList());
		// The party's icons stay shown when their damage animation ends.
		Set(managerObject.GetComponentInChildren<PartyController>(true), "isAutoDeactive", false);
		foreach (AnimatorControll animated in managerObject.GetComponentsInChildren<AnimatorControll>(true))
		{
			Animate(animated.gameObject, BattleClips());
		}
		foreach (TriggerButton button in managerObject.transform.Find("PullHitAreaController").GetComponentsInChildren<TriggerButton>(true))
		{
			button.gameObject.AddComponent<UI2DSprite>();
		}
	}

	/// <summary>The result of a cleared battle: its controller with the leader's stand image and line, the rewards (a box
	/// for each drop), the battle's targets, the next button and the helper's dialog (its texts, plate and buttons).</summary>
	static void BuildBattleResult(GameObject root)
	{
		Fill(root.AddComponent<BattleResult>(), 0);
		GameObject result = With(EngineHost.NewChild(root, "BattleResultControll"), typeof(UILabel), "Title/Label");
		BattleRewardControll rewards = EngineHost.NewChild(result, "rewardControll").AddComponent<BattleRewardControll>();
		GameObject box = Prefab("RewardBox");
		RewardBoxControll boxes = box.AddComponent<RewardBoxControll>();
		foreach (string rank in new[] { "copperBoxPrefab", "silverBoxPrefab", "goldBoxPrefab" })
		{
			RewardBox opened = Prefab(rank).AddComponent<RewardBox>();
			Set(opened, "rewardIconPrefab", RewardIconPrefab());
			Fill(opened, 0);
			Set(boxes, rank, opened.gameObject);
		}
		Set(rewards, "rewardBoxPrefab", box);
		Fill(rewards, 0);
		BattleTargetControll targets = EngineHost.NewChild(result, "targetControll").AddComponent<BattleTargetControll>();
		Set(targets, "gridObj", With(targets.gameObject, typeof(UIGrid), "gridObj").transform.Find("gridObj").gameObject);
		GameObject info = With(With(With(Prefab("TargetInfo"), typeof(UILabel), "sentenceObj"), typeof(UISprite), "starMarkObj"), typeof(TweenScale), "checkMarkObj");
		info.transform.Find("checkMarkObj").gameObject.AddComponent<TweenAlpha>();
		info.transform.Find("checkMarkObj").gameObject.AddComponent<UISprite>();
		BattleTargetInfo target = info.AddComponent<BattleTargetInfo>();
		foreach (string part in new[] { "sentenceObj", "starMarkObj", "checkMarkObj" })
		{
			Set(target, part, info.transform.Find(part).gameObject);
		}
		Fill(target, 0);
		Set(targets, "targetInfoPrefab", info);
		Fill(targets, 0);
		BattleResultControll controll = result.AddComponent<BattleResultControll>();
		BattleResultCharacterControll character = EngineHost.NewChild(result, "characterControll").AddComponent<BattleResultCharacterControll>();
		Set(character, "characterPrefab", StandImage(EngineHost.NewPrefab("CharacterStandImage")));
		Fill(character, 0);
		Set(controll, "characterControll", character);
		Set(controll, "rewardControll", rewards);
		Set(controll, "targetControll", targets);
		Set(controll, "nextButtonObj", With(result, typeof(UISpriteButton), "nextButtonObj").transform.Find("nextButtonObj").gameObject);
		string[] texts = { "titleTextObj", "pointAndApplyTextObj", "pointTextObj", "applyEndTextObj" };
		GameObject helper = With(EngineHost.NewChild(result, "helperDialog"), typeof(UILabel), texts);
		helper.AddComponent<FriendApi>();
		HelperInfoDialog dialog = helper.AddComponent<HelperInfoDialog>();
		foreach (string text in texts)
		{
			Set(dialog, text, helper.transform.Find(text).gameObject);
		}
		Set(dialog, "helperPlate", HelperPlate(EngineHost.NewChild(helper, "helperPlate")).GetComponent<HelperPlateObj>());
		Fill(dialog, 0);
		helper.SetActive(false);
		Set(controll, "helperDialog", helper);
		Fill(controll, 0);
	}

	/// <summary>A dialog of the battle (the menu, the retire's check): its buttons and labels are blank children.</summary>
	static GameObject BattleDialogPrefab<T>() where T : DialogBase
	{
		return Prefab(typeof(T).Name, typeof(T));
	}

	/// <summary>The weapon of a held party member: its card icon, attribute, names and reload count.</summary>
	static GameObject BattleWeaponInfoDialogPrefab()
	{
		GameObject prefab = EngineHost.NewPrefab("BattleWeaponInfoDialog");
		BattleWeaponInfoDialog dialog = prefab.AddComponent<BattleWeaponInfoDialog>();
		GameObject icon = EngineHost.NewChild(prefab, "cardIcon");
		icon.AddComponent<UISprite>();
		Set(dialog, "cardIcon", CardIconParts(icon).GetComponent<CardIcon>());
		Fill(dialog, 0);
		return prefab;
	}

	/// <summary>A party member's view: the card icon (a trigger button), reload count, skill count and skill button.</summary>
	static GameObject MemberTemplate()
	{
		GameObject prefab = Prefab("MemberTemplate");
		GameObject icon = EngineHost.NewChild(prefab, "cardIcon");
		icon.AddComponent<UISprite>();
		icon.AddComponent<TriggerButton>();
		CardIconParts(icon);
		GameObject reload = With(EngineHost.NewChild(prefab, "reloadCount"), typeof(UILabel), "Count");
		UILabel skillCount = EngineHost.NewChild(prefab, "skillCountLabel").AddComponent<UILabel>();
		skillCount.text = "0";
		MemberView view = prefab.AddComponent<MemberView>();
		Set(view, "cardIcon", icon.GetComponent<CardIcon>());
		Set(view, "reloadCount", reload.AddComponent<ReloadCountIcon>());
		Set(view, "skillCountLabel", skillCount);
		Fill(view, 0);
		return prefab;
	}

	/// <summary>A dropped box, with a blank sprite for each rarity (bronze, silver, gold).</summary>
	static GameObject DropBoxPrefab()
	{
		GameObject prefab = Prefab("JallelixDropBox", typeof(UI2DSprite), typeof(AnimatorControll));
		Animate(prefab, BattleClips());
		DropItemView view = prefab.AddComponent<DropItemView>();
		Set(view, "sprites", Enumerable.Range(0, 3).Select(i => Resources.Load<Sprite>("Battle/UI/Atlas/DropBox" + i)).ToArray());
		Fill(view, 0);
		return prefab;
	}

	/// <summary>The states of the battle's telops and views as the game's code plays them (the first the default state that
	/// Play starts): each clip lasts the nominal second and ends with VFXStop, but for the loops.</summary>
	static AnimatorState[] BattleClips()
	{
		string[] clips = { "Play", "MemberController", "CloseShutter", "OpenShutter", "PowerGauge_gainHP", "PowerGauge_gainreroad", "PowerGauge_Critical", "BossInsert", "BossDelete",
			"CombViewStart", "CombCountRemove", "CombAttackRemove", "BalloonIn", "BalloonRemove", "DamageToParty", "Start", "Shake", "Remove" };
		return clips.Select(name => Clip(name, "VFXStop")).Concat(new[] { "BalloonLoop", "TeropWinLoop", "TeropLoseLoop" }.Select(name => Clip(name))).ToArray();
	}

	/// <summary>A view that the battle loads from Resources, with its component; an animated one plays the battle's clips.</summary>
	static GameObject BattleView(string name, Type component)
	{
		GameObject prefab = Prefab(name);
		if (typeof(ParticleControll).IsAssignableFrom(component))
		{
			prefab.AddComponent<ParticleSystem>();
			prefab.AddComponent<ParticlePlay>();
		}
		Fill(prefab.AddComponent(component), 0);
		foreach (ParticleDrawControll particle in prefab.GetComponentsInChildren<ParticleDrawControll>(true))
		{
			particle.gameObject.AddComponent<ParticleSystem>();
		}
		if (typeof(AnimatorControll).IsAssignableFrom(component))
		{
			Animate(prefab, BattleClips());
		}
		return prefab;
	}

	/// <summary>A pin or a bullet: a body with a sphere collider of the radius.</summary>
	static GameObject Body(string name, string tag, float radius)
	{
		GameObject prefab = Prefab(name, typeof(Rigidbody), typeof(SphereCollider));
		prefab.tag = tag;
		prefab.GetComponent<SphereCollider>().radius = radius;
		return prefab;
	}

	/// <summary>A stage: the board's floor, its top at height 0, from the slingshot to the edge (z = 0) that the pins drop from.</summary>
	static GameObject StagePrefab(string name)
	{
		GameObject prefab = Prefab(name, typeof(Stage));
		BoxCollider floor = EngineHost.NewChild(prefab, "Floor").AddComponent<BoxCollider>();
		floor.center = new Vector3(0f, -0.5f, 1.75f);
		floor.size = new Vector3(2f, 1f, 3.5f);
		return prefab;
	}
}

/// <summary>Stands for the settings of a prefab's particle system (none ships): it plays on awake for one second.</summary>
public class ParticlePlay : MonoBehaviour
{
	float played;

	void OnEnable()
	{
		played = 0f;
		GetComponent<ParticleSystem>().Play();
	}

	void Update()
	{
		played += Time.deltaTime;
		if (played >= 1f)
		{
			GetComponent<ParticleSystem>().Stop();
		}
	}
}
