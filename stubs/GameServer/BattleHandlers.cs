// Stand-in for the game's server: battles on the stages of QuestStageMaster (BattleApi), with helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using Card = JALLELIX.Api.Response.Card;
using Req = JALLELIX.Api.Request;

namespace GameServer
{
	public static class BattleHandlers
	{
		/// <summary>
		/// The key of the clear data hash, as BattleApi.CreateBattleHath uses it.
		/// </summary>
		public const string HashKey = "YOUR_BATTLE_HASH_KEY";

		public static void Register( Routes r )
		{
			r.Post( "/battles/{stage_id}/start", Start );
			r.Post( "/battles/{stage_id}/clear", Clear );
			r.Post( "/battles/{stage_id}/retire", Retire );
			r.Post( "/battles/{stage_id}/continue", Continue );
			r.Get( "/battles/resume", Resume );
			r.Get( "/users/battles/helpers", Helpers );
		}

		public static QuestStageMaster Stage( Call c, int stageId )
		{
			QuestStageMaster stage = c.Master.Rows< QuestStageMaster >().FirstOrDefault( s => s.stage_id == stageId );
			if( stage == null )
			{
				throw new ApiException( Err.InvalidStageId, "no stage " + stageId );
			}
			return stage;
		}

		/// <summary>
		/// A stage is open when it has no previous stage or that one is cleared.
		/// </summary>
		public static bool IsOpen( User u, QuestStageMaster stage )
		{
			int status;
			return stage.pre_stage_id == 0 || ( u.Stages.TryGetValue( stage.pre_stage_id, out status ) && status == (int)JALLELIX.QuestPlayState.Clear );
		}

		/// <summary>
		/// Checks the stage, deck, helper, card box and stamina, spends the stamina and starts the battle.
		/// </summary>
		private static object Start( Call c )
		{
			User u = c.User;
			QuestStageMaster stage = Stage( c, c.Arg( 0 ) );
			if( !IsOpen( u, stage ) )
			{
				throw new ApiException( Err.FraudStageId, "stage " + stage.stage_id + " is not open" );
			}
			Req.BattleStartData data = c.Read< Req.BattleStart >().battle_data;
			if( data == null || data.helper_data == null )
			{
				throw new ApiException( Err.FraudUseFriend, "no helper" );
			}
			BattleHelper helper = Helper( c, data.helper_data );
			Owned.CheckCardRoom( u, 1 );
			Stamina.Use( c, u, stage.use_stamina );
			int points = helper.friend_status == FriendHandlers.Friends ? Catalog.FriendHelperPoints : Catalog.HelperPoints;
			return Begin( c, u, stage.stage_id, data.deck_no, helper, points );
		}

		/// <summary>
		/// The battle of a stage with a deck and a helper, kept as the user's battle to resume.
		/// </summary>
		public static BattleStart Begin( Call c, User u, int stageId, int deckNo, BattleHelper helper, int helperPoints )
		{
			QuestStageMaster stage = Stage( c, stageId );
			if( deckNo < 1 || deckNo > User.DeckCount )
			{
				throw new ApiException( Err.DeckNotFound, "no deck " + deckNo );
			}
			var start = new BattleStart();
			start.stage_id = stage.stage_id;
			start.add_free_point = helperPoints;
			start.cards = u.Decks[deckNo - 1].Select( s => Owned.FindCard( u, s.user_card_id ) ).Concat( new[] { helper.leader_card } ).Select( card => BattleCard( c, card ) ).ToArray();
			start.waves = Enumerable.Range( 1, Math.Max( 1, stage.wave_count ) ).Select( w => Wave( c, stage, w ) ).ToArray();
			int status;
			u.Stages.TryGetValue( stage.stage_id, out status );
			u.Stages[stage.stage_id] = Math.Max( status, (int)JALLELIX.QuestPlayState.Played );
			u.SelectDeckNo = deckNo;
			start.user_data = Views.UserData( c, u );

			u.Battle = new BattleState();
			u.Battle.StageId = stage.stage_id;
			u.Battle.DeckNo = deckNo;
			u.Battle.Helper = helper;
			u.Battle.Start = start;
			return start;
		}

		/// <summary>
		/// A card with its skill, sealed buff and balls from the master (SkillMaster, SealedBuffMaster,
		/// BulletMaster); one ball per power grade 1..3, its impact growing with the grade.
		/// </summary>
		private static BattleCard BattleCard( Call c, Card card )
		{
			CardDetailMaster detail = c.Master.Detail( card.card_id, card.evolution_step );
			var battle = new BattleCard();
			battle.card = card;
			battle.skill = Skill( c, detail.skill_id );
			battle.sealed_buff = MasterData.Copy< CardSealedBuff >( c.Master.Find( "SealedBuffMaster", "sealed_buff_id", detail.sealed_buff_id ) );
			object bullet = c.Master.Find( "BulletMaster", "card_detail_id", detail.card_detail_id );
			battle.balls = Enumerable.Range( 1, 3 ).Select( grade =>
			{
				Ball ball = MasterData.Copy< Ball >( bullet ) ?? new Ball();
				ball.power_grade_id = grade;
				ball.impact *= grade;
				return ball;
			} ).ToArray();
			battle.power_gauge_flg = 1;
			battle.gauge_point_speed = 100;
			battle.sweet_spot_effect = new SweetSpotEffect();
			battle.sweet_spot_effect.sweet_spot_effect_id = 1;
			battle.sweet_spot_effect.name = "Sweet spot";
			battle.sweet_spot_effect.skill_effect_id = 1;
			battle.sweet_spot_effect.p1 = 150;
			return battle;
		}

		/// <summary>
		/// A skill of SkillMaster with the catalog's cut-in; an empty skill for id 0.
		/// </summary>
		private static CardSkill Skill( Call c, int skillId )
		{
			CardSkill skill = MasterData.Copy< CardSkill >( c.Master.Find( "SkillMaster", "skill_id", skillId ) ) ?? new CardSkill();
			skill.skill_cut_in_id = skillId == 0 ? 0 : Catalog.SkillCutIn;
			return skill;
		}

		/// <summary>
		/// Wave w meets one enemy of the catalog; the last wave meets the boss.
		/// </summary>
		private static BattleWave Wave( Call c, QuestStageMaster stage, int w )
		{
			bool last = w == Math.Max( 1, stage.wave_count );
			int[] e = last ? Catalog.Boss : Catalog.Enemies[( w - 1 ) % Catalog.Enemies.Length];
			var enemy = new BattleEnemy();
			enemy.enemy_id = e[0];
			enemy.position_no = 1;
			enemy.stand_image_id = "enemy_" + e[0].ToString( "D3" );
			enemy.attribute = e[1];
			enemy.max_hp = e[2] * Math.Max( 1, stage.difficulty );
			enemy.attack = e[3] * Math.Max( 1, stage.difficulty );
			enemy.defense = e[4];
			enemy.boss_flag = last ? 1 : 0;
			enemy.boss_pin_prefab = last ? "boss_pin" : string.Empty;
			// One prize an enemy (the game shows one drop at a time): money from the waves, the card from the boss.
			enemy.prize = Catalog.Drops.Skip( last ? 1 : 0 ).Take( 1 ).Select( d =>
			{
				var prize = new EnemyPrize();
				prize.category = d[0];
				prize.value = d[1];
				prize.amount = d[2];
				prize.rarity = d[3];
				return prize;
			} ).ToArray();
			enemy.enemy_cut_in = new EnemyCutIn();
			enemy.enemy_cut_in.cut_in_id = e[0];
			// No cut-in images: BattleLoader loads only those that are not null.
			enemy.skills = e.Length > 5 ? new[] { Skill( c, e[5] ) } : new CardSkill[0];

			var background = new BattleBackground();
			background.battle_background_id = stage.stage_id;
			background.stage_file = stage.map_bg_id;
			background.camera_up = stage.camera_up;
			background.camera_down = stage.camera_down;
			background.camera_left = stage.camera_left;
			background.camera_right = stage.camera_right;
			// The board that the pins stand on: a pin that leaves this box has dropped.
			background.collider_type = Catalog.Board[0];
			background.collider_position_x = Catalog.Board[1];
			background.collider_position_y = Catalog.Board[2];
			background.collider_position_z = Catalog.Board[3];
			background.collider_parameter1 = Catalog.Board[4];
			background.collider_parameter2 = Catalog.Board[5];
			background.collider_parameter3 = Catalog.Board[6];
			var table = new PinTable();
			table.pin_table_id = w;
			table.file = "pin_table_" + w.ToString( "D3" );
			table.battle_background = background;

			var wave = new BattleWave();
			wave.wave_no = w;
			wave.pin_table_group = new PinTableGroup();
			wave.pin_table_group.pin_table_group_id = w;
			wave.pin_table_group.select_type = 1;
			wave.pin_table_group.pin_tables = new[] { table };
			wave.enemies = new[] { enemy };
			wave.atk = enemy.attack;
			return wave;
		}

		private static BattleState Current( Call c )
		{
			BattleState battle = c.User.Battle;
			if( battle == null || battle.StageId != c.Arg( 0 ) )
			{
				throw new ApiException( Err.StageFraudStatus, "no battle on stage " + c.Args[0] );
			}
			return battle;
		}

		/// <summary>
		/// Checks the clear hash (1007), then gives the stage money, the drops of every enemy, exp to
		/// the deck cards and the helper's friend points; marks the stage cleared.
		/// </summary>
		private static object Clear( Call c )
		{
			User u = c.User;
			BattleState battle = Current( c );
			Req.BattleClearData data = c.Read< Req.BattleClear >().clear_data;
			if( data == null || data.battle_hash != Hash( data ) )
			{
				throw new ApiException( Err.InvalidClearHash, "the clear data does not match its hash" );
			}
			QuestStageMaster stage = Stage( c, battle.StageId );
			var result = new BattleClear();
			EnemyPrize[] drops = battle.Start.waves.SelectMany( w => w.enemies ).SelectMany( e => e.prize ).ToArray();
			result.total_money = stage.money + drops.Where( d => d.category == (int)JALLELIX.RewardCategory.GameMoney ).Sum( d => d.amount );
			result.total_exp = 10 * Math.Max( 1, stage.wave_count ) * Math.Max( 1, stage.difficulty );
			Points.AddMoney( c.Master, u, stage.money );
			foreach( EnemyPrize drop in drops )
			{
				if( drop.category == (int)JALLELIX.RewardCategory.Card )
				{
					drop.new_flg = c.Master.Rows< CardDetailMaster >().Any( d => d.card_id == drop.value && d.evolution_step == 1 && !u.PictureBook.Contains( d.card_detail_id ) ) ? 1 : 0;
				}
				if( drop.category == (int)JALLELIX.RewardCategory.Card && u.Cards.Count + drop.amount > u.MaxCardNum )
				{
					PresentHandlers.Add( c, u, new[] { drop.category, drop.value, drop.amount }, "Battle drop" );
				}
				else
				{
					Owned.Give( c, u, drop.category, drop.value, drop.amount, null );
				}
			}
			result.drop_prize = drops;
			Points.AddFriendPoints( c.Master, u, battle.Start.add_free_point );

			var deck = u.Decks[battle.DeckNo - 1].Select( s => Owned.FindCard( u, s.user_card_id ) ).ToArray();
			foreach( Card card in deck )
			{
				card.exp += result.total_exp;
				Owned.Refresh( card, c.Master );
			}
			result.deck_cards = deck;
			// The leader says its member's line of a clear (serif type 3).
			result.serif_id = c.Master.Rows< MemberSerifMaster >().Where( m => m.member_id == c.Master.Card( deck[0].card_id ).member_id && m.serif_type_id == 3 ).Select( m => m.serif_id ).FirstOrDefault();

			int status;
			u.Stages.TryGetValue( stage.stage_id, out status );
			result.first_clear_flag = status == (int)JALLELIX.QuestPlayState.Clear ? 0 : 1;
			u.Stages[stage.stage_id] = (int)JALLELIX.QuestPlayState.Clear;
			u.Count( Catalog.CountStageClear );
			u.Battle = null;
			result.user_data = Views.UserData( c, u );
			return result;
		}

		/// <summary>
		/// The hash BattleApi sends: HMAC-SHA256 of "JALLELIX" and the clear numbers, lowercase hex.
		/// </summary>
		public static string Hash( Req.BattleClearData data )
		{
			string text = "JALLELIX" + data.perfect_shot_count + ( data.touch_skill_counts ?? new int[0] ).Sum() + data.max_damage + data.fall_pin_count + ( data.member_max_damages ?? new int[0] ).Sum();
			using( var hmac = new HMACSHA256( Encoding.UTF8.GetBytes( HashKey ) ) )
			{
				return Convert.ToHexString( hmac.ComputeHash( Encoding.UTF8.GetBytes( text ) ) ).ToLowerInvariant();
			}
		}

		private static object Retire( Call c )
		{
			User u = c.User;
			BattleState battle = Current( c );
			c.Read< Req.BattleRetire >();
			u.Battle = null;
			var result = new BattleRetire();
			result.user_data = Views.UserData( c, u );
			result.deck_cards = u.Decks[battle.DeckNo - 1].Select( s => Owned.FindCard( u, s.user_card_id ) ).ToArray();
			return result;
		}

		/// <summary>
		/// Continuing a lost battle costs tickets.
		/// </summary>
		private static object Continue( Call c )
		{
			Current( c );
			Points.SpendTickets( c.User, Catalog.ContinuePrice );
			return Views.Point( c.User );
		}

		private static object Resume( Call c )
		{
			BattleState battle = c.User.Battle;
			if( battle == null )
			{
				throw new ApiException( Err.BattleFraudStatus, "no battle to resume" );
			}
			battle.Start.user_data = Views.UserData( c, c.User );
			return battle.Start;
		}

		/// <summary>
		/// Friends first, then the other users, then the guests of the catalog; ten at most.
		/// </summary>
		private static object Helpers( Call c )
		{
			User u = c.User;
			var list = new BattleHelperList();
			list.helpers = c.Store.Users.Where( o => o != u && Views.Leader( o ) != null )
				.OrderBy( o => FriendHandlers.Status( u, o ) == FriendHandlers.Friends ? 0 : 1 )
				.Select( o => UserHelper( c, o ) )
				.Concat( Catalog.Guests.Select( g => Guest( c, g[0] ) ) )
				.Take( 10 ).ToArray();
			return list;
		}

		private static BattleHelper UserHelper( Call c, User other )
		{
			var helper = new BattleHelper();
			helper.user_id = other.Id;
			helper.lv = other.Lv;
			helper.nick_name = other.Name;
			helper.leader_card = Views.Leader( other );
			helper.last_login = (int)Math.Max( 0, ( c.Now - other.LastLogin ).TotalSeconds );
			helper.friend_status = FriendHandlers.Status( c.User, other );
			return helper;
		}

		/// <summary>
		/// A guest helper of the catalog, with a card made from its card_id and level.
		/// </summary>
		public static BattleHelper Guest( Call c, int id )
		{
			int[] guest = Catalog.Guests.First( g => g[0] == id );
			var card = new Card();
			card.card_id = guest[2];
			card.evolution_step = 1;
			card.exp = c.Master.Rows< CardLvMaster >().Where( l => l.lv == guest[1] ).Select( l => l.need_exp ).FirstOrDefault();
			Owned.Refresh( card, c.Master );
			var helper = new BattleHelper();
			helper.user_id = guest[0];
			helper.lv = guest[1];
			helper.nick_name = "Guest " + guest[0];
			helper.leader_card = card;
			helper.friend_status = FriendHandlers.None;
			return helper;
		}

		/// <summary>
		/// The helper the game chose (helper_id, the card_id of its leader card): a user whose deck 1
		/// leader is that card, or a guest; 1004 otherwise.
		/// </summary>
		private static BattleHelper Helper( Call c, Req.HelperData data )
		{
			User other = c.Store.FindId( data.helper_id );
			if( other != null && other != c.User && Views.Leader( other ) != null && Views.Leader( other ).card_id == data.helper_card_id )
			{
				return UserHelper( c, other );
			}
			int[] guest = Catalog.Guests.FirstOrDefault( g => g[0] == data.helper_id && g[2] == data.helper_card_id );
			if( guest != null )
			{
				return Guest( c, guest[0] );
			}
			throw new ApiException( Err.FraudUseFriend, "no such helper" );
		}
	}
}
