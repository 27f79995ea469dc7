using System;
using System.Collections;
using System.Threading;
using JALLELIX;
using JALLELIX.Data;
using UnityEngine;
using Xunit;
using Response = JALLELIX.Api.Response;

public class MasterDataTests
{
	/// <summary>
	/// Once the game is at its title, syncs the master tables from the server stand-in with the
	/// calls the Download scene makes (SyncMasterTables_Coroutine): the change list, each table, its CSV
	/// cache, then Master.LoadMasterTable.
	/// </summary>
	static void SyncMaster()
	{
		GameRun.StepUntil(() => GameRun.ActiveScene == SceneName.Title);
		MasterApi api = new GameObject("MasterSync").AddComponent<MasterApi>();
		bool? loaded = null;
		api.StartCoroutine(Sync(api, result => loaded = result));
		// The frames wait on real HTTP answers, so each gives the server a moment.
		GameRun.StepUntil(() =>
		{
			Thread.Sleep(1);
			return loaded.HasValue;
		}, 10000);
		Assert.True(loaded.Value, "Master.LoadMasterTable failed on the tables written from the server");
	}

	static IEnumerator Sync(MasterApi api, Action<bool> done)
	{
		bool written = true;
		using (var list = api.GetChangeList(LocalSave.GetInt(LocalSaveKey.MASTER_TABLE_REVISION, 0)))
		{
			yield return list;
			if (!list.IsSuccess)
			{
				done(false);
				yield break;
			}
			foreach (Response.Resource info in list.Response.resources)
			{
				if (info.category == "table" && !string.IsNullOrEmpty(info.open_class))
				{
					using (var req = api.GetTable(info.label))
					{
						yield return req;
						Type type = typeof(Master).Assembly.GetType("JALLELIX.Data." + info.open_class);
						written &= req.IsSuccess && JallelixUtility.CSVWriter(MasterApi.GetMasterTable(req, type), type, Master.USE_CRYPT_FILE);
					}
				}
			}
		}
		done(written && Master.Instance.LoadMasterTable());
	}

	[Fact]
	public void MasterApiFillsMasterTables()
	{
		using (new GameRun())
		{
			SyncMaster();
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
