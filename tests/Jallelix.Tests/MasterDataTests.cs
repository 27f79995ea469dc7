using System;
using JALLELIX;
using JALLELIX.Data;
using UnityEngine;
using Xunit;
using Response = JALLELIX.Api.Response;

public class MasterDataTests
{
	/// <summary>
	/// Creates a user on the title; the Download scene that follows syncs the master tables from the
	/// server stand-in (the change list, each table, its CSV cache, then Master.LoadMasterTable) before
	/// it goes on to UpdateUser.
	/// </summary>
	static void SyncMaster()
	{
		PlayerInput.CreateUser("Tester");
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.UpdateUser, 10000);
	}

	[Fact]
	public void MasterApiFillsMasterTables()
	{
		using (new GameRun())
		{
			SyncMaster();
			Assert.Equal(GameServer.MasterData.Revision, LocalSave.GetInt(LocalSaveKey.MASTER_TABLE_REVISION, 0));
			Master master = Master.Instance;
			Assert.Equal("Aoi", master.CardTable[1001].card_name);
			Assert.Equal(10012, master.GetCardDetailID(1001, 2));
			Assert.Equal("Burst", master.BallTypeTable[3].name);
		}
	}

	[Fact]
	public void CardResolvesSkillSealedBuffAndBulletTypeRows()
	{
		using (new GameRun())
		{
			SyncMaster();
			Card card = new Card(1001, 2);
			// Skill 2's effect text "Deals P1% damage." takes the skill's p1; the sealed buff's p1 is in hundredths.
			Assert.Equal("Deals 200% damage.", card.SkillData.Description);
			Assert.Equal(4, card.SkillData.ChargeCount);
			Assert.Equal("Raises attack to " + 1.2f + "%.", card.SealedBuffData.Description);
			Assert.Equal(1, card.SealedBuffEnableCount);
			Assert.Equal(BulletType.RapidFire, card.BulletType);
			Assert.Equal("RapidFire", card.BulletTypeData.name);
		}
	}

	[Fact]
	public void StringTableLooksUpByCategoryAndKeyByUse()
	{
		// As GameManager does when it wakes: the Default and Error tables that ship in the game's Resources.
		JallelixStringList.LoadFromResources();
		Assert.Equal("Maintenance dialog caption", JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.ErrorTable.A_11));
	}

	[Fact]
	public void CanEvolutionChecksMaterialsByCategory()
	{
		using (new GameRun())
		{
			SyncMaster();
			// Card 1001 at step 1 and its limit level 40 needs item 1 (category Item) and 1000 money (category GameMoney).
			JALLELIX.Data.Player player = new JALLELIX.Data.Player();
			player.SetUserData(new Response.UserData { lv = 1, user_point = new Response.UserPoint { money = 999 }, user_stamina = new Response.UserStamina() });
			player.SetUserCardList(new Response.UserCard { cards = new[] { new Response.Card { user_card_id = 7, card_id = 1001, evolution_step = 1, lv = 40 } } });
			player.SetUserItemList(new Response.UserItem { items = new Response.Item[0] });
			CanEvolutionResult result;

			Assert.False(player.CanEvolution(7, out result));
			Assert.Equal(CanEvolutionResult.MeaterialShortage, result);

			player.SetUserItemList(new Response.UserItem { items = new[] { new Response.Item { item_id = 1, num = 1 } } });
			Assert.False(player.CanEvolution(7, out result));
			Assert.Equal(CanEvolutionResult.GameMoneyShortage, result);

			player.SetUserPoint(new Response.UserPoint { money = 1000 });
			Assert.True(player.CanEvolution(7, out result));
		}
	}
}
