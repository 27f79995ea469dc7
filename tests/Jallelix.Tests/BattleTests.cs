using System.Linq;
using JALLELIX;
using JALLELIX.Api;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>Reaches the home and starts the stage by the player's taps (the quest button, the chapter's plate, the
	/// first guest, the sortie); runs until the Battle scene's manager is there.</summary>
	static GameServer.User StartBattle(GameRun run, int stage, int group = 1, int chapter = 1)
	{
		GameServer.User user = QuestTests.EnterChapterSelect(run);
		QuestTests.ShowChapter(group, chapter);
		QuestTests.Sortie(stage, 1);
		GameRun.WaitFor<BattleManager>();
		return user;
	}

	/// <summary>Runs frames until the battle is in the phase; stops at once if the game logged an exception.</summary>
	static void WaitForPhase(GameRun run, BattleManager.BATTLE_PHASE phase, int maxFrames = 3000)
	{
		GameRun.StepUntil(() => run.Exceptions.Count > 0 || (BattleManager.Instance != null && BattleManager.Instance.Context.BattlePhase == (int)phase), maxFrames);
		Assert.Empty(run.Exceptions);
	}

	/// <summary>The player's shot: the slingshot's area pulled down to its limit and let go.</summary>
	internal static void Shoot()
	{
		PlayerInput.Drag(Object.FindObjectOfType<PullHitAreaController>().transform.Find("pullButton").gameObject, new Vector2(0f, -300f));
	}

	[Fact]
	public void ShotHitsPins()
	{
		using (GameRun run = new GameRun())
		{
			StartBattle(run, 1);
			BattleManager manager = BattleManager.Instance;
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, 5000);
			PinController pins = Object.FindObjectOfType<PinController>();
			Assert.Equal(5, pins.PinList.Count);
			Assert.All(pins.PinList, p => Assert.True(p.gameObject.activeSelf));

			// The bullet flies along the line of enemy pins and pushes them off the board's edge: each dropped enemy pin
			// gives a combo to the members of its attribute.
			Shoot();
			WaitForPhase(run, BattleManager.BATTLE_PHASE.ATTACK_MEMBER, 1000);
			BattleMember[] members = manager.Context.BattleParty.Members.ToArray();
			int[] dropped = pins.PinList.OfType<EnemyPin>().Where(p => !p.gameObject.activeSelf).Select(p => (int)p.Attribute).ToArray();
			Assert.NotEmpty(dropped);
			Assert.Equal(members.Select(m => dropped.Count(a => a == m.BattleCard.Card.attribute)), members.Select(m => m.ComboCount));

			// The first wave is beaten by that shot: the next wave starts on a board whose pins stand again.
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT);
			Assert.Equal(1, manager.Context.WaveIndex);
			pins = Object.FindObjectOfType<PinController>();
			Assert.All(pins.PinList, p => Assert.True(p.gameObject.activeSelf));
		}
	}

	/// <summary>Shoots at each turn until the battle leaves the Battle scene; fails at an exception.</summary>
	static void PlayToTheEnd(GameRun run, int maxFrames = 15000)
	{
		int last = -1;
		GameRun.StepUntil(() =>
		{
			int phase = BattleManager.Instance != null ? BattleManager.Instance.Context.BattlePhase : -1;
			if (phase != last && phase == (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT)
			{
				Shoot();
			}
			last = phase;
			return run.Exceptions.Count > 0 || (GameRun.ActiveScene != SceneName.Battle && GameRun.ActiveScene != SceneName.Loading);
		}, maxFrames);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void StageClearedToItsResult()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = StartBattle(run, 1);
			int cards = user.Cards.Count;
			PlayToTheEnd(run);

			// Two waves and the boss beaten: the server granted the stage's money and the drops, and the result shows them.
			Assert.Equal(SceneName.BattleResult, GameRun.ActiveScene);
			JALLELIX.Api.Response.BattleClear clear = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleClearData;
			Assert.Equal((int)QuestPlayState.Clear, user.Stages[1]);
			Assert.Null(user.Battle);
			Assert.Equal(clear.total_money.ToString(), GameObject.Find("BattleResultControll/rewardControll/rewardMoneyLabel").GetComponent<UILabel>().text);
			Assert.Equal(clear.drop_prize.Length, GameObject.Find("BattleResultControll/rewardControll").GetComponentsInChildren<RewardBoxControll>(true).Length);
			Assert.Equal(cards + clear.drop_prize.Where(d => d.category == (int)RewardCategory.Card).Sum(d => d.amount), user.Cards.Count);
			JALLELIX.Data.Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			Assert.Equal(user.Point.money, player.GameMoney);
			int leader = user.Decks[0][0].user_card_id;
			Assert.Equal(clear.total_exp, GameServer.Owned.FindCard(user, leader).exp);
			Assert.Equal(clear.total_exp, player.CardList[leader].Exp);

			// The leader's line of a clear; on, the guest helper's dialog tells the friend points the battle gave, as the server holds them, and offers
			// a friend request; declined, the chapters follow.
			GameObject next = Object.FindObjectOfType<BattleResultControll>().transform.Find("nextButtonObj").gameObject;
			GameRun.StepUntil(() => next.activeSelf);
			Assert.Equal("We made it!", Object.FindObjectOfType<BattleResultCharacterControll>().transform.Find("wordsBalloonLabel").GetComponent<UILabel>().text);
			GameRun.Tap(next);
			HelperInfoDialog helper = GameRun.WaitFor<HelperInfoDialog>();
			string points = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_77);
			Assert.Equal(string.Format(points, SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.add_free_point, user.Point.free_point), helper.transform.Find("pointAndApplyTextObj").GetComponent<UILabel>().text);
			GameRun.Tap(helper.transform.Find("noButton").gameObject);
			GameRun.StepUntil(() => run.Exceptions.Count > 0 || GameRun.ActiveScene == SceneName.ChapterSelect, 5000);
			Assert.Equal(SceneName.ChapterSelect, GameRun.ActiveScene);
		}
	}

	/// <summary>A shot pulled aside: it flies beside the line of pins and hits none.</summary>
	static void ShootAside()
	{
		PlayerInput.Drag(Object.FindObjectOfType<PullHitAreaController>().transform.Find("pullButton").gameObject, new Vector2(300f, -300f));
	}

	/// <summary>Taps the dialog's button of that result.</summary>
	static void Answer(DialogManager.DIALOG_RESULT result)
	{
		GameRun.StepUntil(() => Object.FindObjectsOfType<DialogButton>().Any(b => b.Result == result));
		GameRun.Tap(Object.FindObjectsOfType<DialogButton>().First(b => b.Result == result).gameObject);
	}

	[Fact]
	public void GameOverThenContinueThenRetire()
	{
		using (GameRun run = new GameRun())
		{
			// The trial's boss beats the party with one attack once the shot misses.
			GameServer.User user = StartBattle(run, 90, 2, 9);
			int tickets = user.Point.v_currency_free, money = user.Point.money;
			BattleManager manager = BattleManager.Instance;
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, 5000);
			ShootAside();
			WaitForPhase(run, BattleManager.BATTLE_PHASE.GAME_OVER);
			Assert.True(manager.Context.CurrentHp <= 0);

			// Continue: the server spends the tickets, the party is restored and the battle goes on.
			Answer(DialogManager.DIALOG_RESULT.YES);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT);
			Assert.Equal(tickets - GameServer.Catalog.ContinuePrice, user.Point.v_currency_free);
			Assert.Equal(manager.Context.BattleParty.MaxHP, manager.Context.CurrentHp);
			Assert.NotNull(user.Battle);

			// Game over again, and retire: the server ends the battle with no reward; the player is back at the chapters.
			ShootAside();
			WaitForPhase(run, BattleManager.BATTLE_PHASE.GAME_OVER);
			Answer(DialogManager.DIALOG_RESULT.NO);
			GameRun.StepUntil(() => run.Exceptions.Count > 0 || GameRun.ActiveScene == SceneName.ChapterSelect, 5000);
			Assert.Null(user.Battle);
			Assert.NotEqual((int)QuestPlayState.Clear, user.Stages[90]);
			Assert.Equal(money, user.Point.money);
		}
	}

	[Fact]
	public void TheMenuRetiresTheBattle()
	{
		using (GameRun run = new GameRun())
		{
			GameServer.User user = StartBattle(run, 1);
			int money = user.Point.money;
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, 5000);

			// The menu shows the stage's name; its retire, confirmed, ends the battle on the server with no reward.
			GameRun.Tap(Object.FindObjectOfType<MenuController>().transform.Find("menuButton").gameObject);
			BattleMenuDialog menu = GameRun.WaitFor<BattleMenuDialog>();
			Assert.Equal("First steps", menu.transform.Find("questName").GetComponent<UILabel>().text);
			GameRun.Tap(menu.transform.Find("retireButton").gameObject);
			GameRun.Tap(GameRun.WaitFor<BattleRetireDialog>().transform.Find("yesButton").gameObject);
			GameRun.StepUntil(() => run.Exceptions.Count > 0 || GameRun.ActiveScene == SceneName.ChapterSelect, 5000);
			Assert.Null(user.Battle);
			Assert.NotEqual((int)QuestPlayState.Clear, user.Stages[1]);
			Assert.Equal(money, user.Point.money);
		}
	}

	/// <summary>Shoots at the pins at each turn until the wave's first turn; fails at an exception.</summary>
	static void ShootUntilWave(GameRun run, int wave)
	{
		int last = -1;
		GameRun.StepUntil(() =>
		{
			int phase = BattleManager.Instance.Context.BattlePhase;
			bool there = BattleManager.Instance.Context.WaveIndex == wave && phase == (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT;
			if (phase != last && phase == (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT && !there)
			{
				Shoot();
			}
			last = phase;
			return run.Exceptions.Count > 0 || there;
		}, 15000);
		Assert.Empty(run.Exceptions);
	}

	[Fact]
	public void ABattleLeftInTheMiddleIsTakenUpFromTheHome()
	{
		using (GameRun run = new GameRun())
		{
			StartBattle(run, 1);
			// The first wave beaten and a turn of the second missed, the battle is saved as it stands; the game is then killed.
			ShootUntilWave(run, 1);
			ShootAside();
			WaitForPhase(run, BattleManager.BATTLE_PHASE.TURN_END);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT);
			int hp = BattleManager.Instance.Context.CurrentHp;
			Assert.True(hp < BattleManager.Instance.Context.BattleParty.MaxHP);
			int[] pins = BattleManager.Instance.Context.BattleParty.Members.Select(m => m.MemberScore.FallPinCount).ToArray();

			// The next start: the home offers the battle, and it goes on at the second wave with the party as it was.
			run.Restart();
			GameRun.TapToStart();
			GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.HomeTop, 10000);
			Answer(DialogManager.DIALOG_RESULT.YES);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, 5000);
			BattleContext context = BattleManager.Instance.Context;
			Assert.Equal(1, context.WaveIndex);
			Assert.Equal(hp, context.CurrentHp);
			Assert.Equal(pins, context.BattleParty.Members.Select(m => m.MemberScore.FallPinCount));

			// Played on (the saved reloads are those from before the turn's end), a turn comes when every member reloads:
			// the player skips it, and the enemies attack.
			int last = -1;
			GameRun.StepUntil(() =>
			{
				int phase = context.BattlePhase;
				bool stuck = phase == (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT && !BattleManager.Instance.GetController<BulletController>().IsShootable;
				if (phase != last && phase == (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT && !stuck)
				{
					Shoot();
				}
				last = phase;
				return run.Exceptions.Count > 0 || stuck;
			}, 15000);
			Assert.All(context.BattleParty.Members, m => Assert.True(m.ReloadCount > 0));
			hp = context.CurrentHp;
			GameRun.Tap(BattleManager.Instance.GetController<SkipPlayerTurnRoot>().SkipTurnButton.gameObject);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.ATTACK_ENEMY);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.TURN_END);
			Assert.True(context.CurrentHp < hp);
		}
	}

	[Fact]
	public void ASkillChargedByTurnsHitsTheEnemies()
	{
		using (GameRun run = new GameRun())
		{
			StartBattle(run, 1);
			BattleContext context = BattleManager.Instance.Context;
			// Shots beside the pins let the turns pass until a member's skill is charged.
			MemberView ready = null;
			int last = -1;
			GameRun.StepUntil(() =>
			{
				int phase = context.BattlePhase;
				if (phase != last && phase == (int)BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT)
				{
					ready = context.BattleParty.Members.Select(m => m.MemberView).FirstOrDefault(v => v.IsHaveSkill && v.IsSkillActive);
					if (ready == null)
					{
						ShootAside();
					}
				}
				last = phase;
				return run.Exceptions.Count > 0 || ready != null;
			}, 15000);
			Assert.Empty(run.Exceptions);
			BattleMember member = context.BattleParty.Members[ready.Index];
			BattleEnemy[] enemies = context.EnemyList.ToArray();
			int hp = enemies.Sum(e => e.HP);

			// The skill's button, confirmed: its cut-in plays, it hurts the enemies and its charge starts again.
			GameRun.Tap(ready.transform.Find("skillButton").gameObject);
			Answer(DialogManager.DIALOG_RESULT.YES);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.USE_SKILL);
			GameRun.WaitFor<SkillCutinAnimator>();
			GameRun.StepUntil(() => context.BattlePhase != (int)BattleManager.BATTLE_PHASE.USE_SKILL);
			Assert.Empty(run.Exceptions);
			Assert.True(enemies.Sum(e => e.HP) < hp);
			Assert.Equal(member.BattleCard.Skill.charge, member.SkillCount);
			Assert.Equal(1, member.MemberScore.UseSkillCount);
			Assert.False(ready.IsSkillActive);
		}
	}

	[Fact]
	public void AHeldMemberShowsItsWeapon()
	{
		using (GameRun run = new GameRun())
		{
			StartBattle(run, 1);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, 5000);
			BattleMember member = BattleManager.Instance.Context.BattleParty.Members[1];
			GameObject icon = member.MemberView.TriggerButton.gameObject;

			// Held, the member's icon shows its weapon's card, skill and reload count; let go, the dialog closes.
			icon.SendMessage("OnPress", true);
			BattleWeaponInfoDialog dialog = GameRun.WaitFor<BattleWeaponInfoDialog>();
			Assert.Equal(SingletonMonoBehaviour<GameManager>.Instance.Player.CardList[member.BattleCard.Card.user_card_id].CardName, dialog.transform.Find("weaponNameLabel").GetComponent<UILabel>().text);
			Assert.Equal("Strike", dialog.transform.Find("skillNameLabel").GetComponent<UILabel>().text);
			Assert.Equal(member.BattleCard.ReloadCount.ToString(), dialog.transform.Find("reloadCountLabel").GetComponent<UILabel>().text);
			icon.SendMessage("OnPress", false);
			GameRun.StepUntil(() => Object.FindObjectOfType<BattleWeaponInfoDialog>() == null);
			Assert.Equal(BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, (BattleManager.BATTLE_PHASE)BattleManager.Instance.Context.BattlePhase);
		}
	}

	[Fact]
	public void TheSidePinsHastenTheReloadAndHealTheParty()
	{
		using (GameRun run = new GameRun())
		{
			StartBattle(run, 1);
			BattleContext context = BattleManager.Instance.Context;
			GameObject pull = Object.FindObjectOfType<PullHitAreaController>().transform.Find("pullButton").gameObject;
			// A missed shot: the enemies hurt the party, and the first member reloads.
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, 5000);
			ShootAside();
			WaitForPhase(run, BattleManager.BATTLE_PHASE.TURN_END);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT);
			int reload = context.BattleParty.Members[0].ReloadCount;
			Assert.True(reload > 0 && context.CurrentHp < context.BattleParty.MaxHP);

			// The reload pin on the left takes a turn off every member's reload before the enemies attack.
			PlayerInput.Drag(pull, new Vector2(-300f, -300f));
			WaitForPhase(run, BattleManager.BATTLE_PHASE.ATTACK_ENEMY);
			Assert.Equal(reload - 1, context.BattleParty.Members[0].ReloadCount);

			// The recovery pin on the right gives back 30% of the party's HP, up to its most.
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT);
			int hp = context.CurrentHp;
			PlayerInput.Drag(pull, new Vector2(150f, -300f));
			WaitForPhase(run, BattleManager.BATTLE_PHASE.ATTACK_ENEMY);
			Assert.Equal(System.Math.Min(context.BattleParty.MaxHP, hp + context.BattleParty.MaxHP * 3 / 10), context.CurrentHp);
		}
	}

	[Fact]
	public void TheBossLeftStandingStrikesWithItsSkill()
	{
		using (GameRun run = new GameRun())
		{
			StartBattle(run, 1);
			ShootUntilWave(run, 2);
			BattleContext context = BattleManager.Instance.Context;

			// A shot beside the boss's pin: after the enemies' attack the boss plays its skill's cut-in and hurts the party.
			ShootAside();
			WaitForPhase(run, BattleManager.BATTLE_PHASE.BOSS_SKILL);
			Assert.True(context.IsBossSkill);
			GameRun.WaitFor<SkillCutinAnimator>();
			int hp = context.CurrentHp;
			WaitForPhase(run, BattleManager.BATTLE_PHASE.TURN_END);
			Assert.Equal("Boss crush", context.EnemyList[0].SkillName);
			Assert.True(context.CurrentHp < hp);
		}
	}

	[Fact]
	public void AShotLetGoInsideTheGaugesZoneIsExcellent()
	{
		using (GameRun run = new GameRun())
		{
			StartBattle(run, 1);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.PLAY_SLINGSHOT, 5000);
			BattleManager manager = BattleManager.Instance;
			PowerGaugeControll gauge = manager.GetController<PowerGaugeControll>();
			MemberScore score = manager.Context.BattleParty.Members[manager.Context.CurrentBulletIndex].MemberScore;

			// Pulled to the full and held while the gauge's cursor sweeps; let go inside the strong pull's zone.
			PlayerInput.Drag(Object.FindObjectOfType<PullHitAreaController>().transform.Find("pullButton").gameObject, new Vector2(0f, -300f), 10, () => gauge.ImpactAdjustment == 0f);
			WaitForPhase(run, BattleManager.BATTLE_PHASE.SHOOT_BULLET);
			Assert.Equal(1, score.StrongExcellentCount);
			Assert.Equal(0, score.WeakExcellentCount + score.MidiumExcellentCount);
		}
	}
}
