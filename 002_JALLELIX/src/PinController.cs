/*
 * Builds and manages the pins of the current wave. CreatePinTable with API records registers one
 * PinTableHolder per table id. RebuildPin then destroys the old pins and instantiates one prefab
 * per entity of the table selected by the wave data and Context.PinTableIndex, adding the
 * component that matches each pin type. All pins are frozen and thawed together. When a pin drops,
 * score, combo, reload or recovery effects are applied, and RotPinTable picks the next table
 * index.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JALLELIX.Api.Response;
using UnityEngine;

namespace JALLELIX
{
	public class PinController : BattleBehaviour,IJallelixController
	{
		/// <summary>
		/// Compared against the wave's pin_table_group.select_type in RotPinTable.
		/// </summary>
		private enum PinSelectType
		{
			Fixed = 1,					//固定ランダム
			Random = 2					//ランダム
		}
		
		public List<PinBase> PinList
		{
			get { return pinList; }
			private set { pinList = value; }
		}
		public float PinNumberRevision
		{
			get
			{
				// Example: 4 pins give 8^0.6 - (4^0.6 - 1) ≈ 3.48 - 1.30 ≈ 2.18, 1 pin gives 2^0.6
				// ≈ 1.52, and 0 pins give 1.
				return Mathf.Pow(PinList.Count * 2f, 0.6f)
					- (Mathf.Pow(PinList.Count, 0.6f) - 1);
			}
		}
		public bool IsPerfectShoot
		{
			// True once every pin is inactive, which OnDropPin causes; an empty list also counts
			// as true.
			get{return !PinList.Any(_pin=>_pin.gameObject.activeSelf == true);}
		}

		public PinTableHolder CurrentPinTableHolder
		{
			// With wave data it uses the table id at PinTableIndex in the wave's group, otherwise
			// Context.PinTableID; an id that CreatePinTable never registered throws.
			get{ return Context.CurrentWaveData != null ? pinTableList[Context.CurrentWaveData.pin_table_group.pin_tables[Context.PinTableIndex].pin_table_id] : pinTableList[Context.PinTableID]; }
		}


		Dictionary<int, PinTableHolder> pinTableList;
		List<PinBase> pinList;

		protected override void Awake ()
		{
			base.Awake ();
			pinTableList = new Dictionary<int, PinTableHolder>();
			PinList = new List<PinBase> ();
		}

		public void CreatePinTable(IEnumerable<Api.Response.PinTable> _pin_tables)
		{
			// Destroys current pin objects and drops all registered tables first; when ids repeat,
			// the first table wins.
			ClearPinTable ();
			foreach (Api.Response.PinTable table in _pin_tables) {
				if (!pinTableList.ContainsKey (table.pin_table_id))
					pinTableList.Add (table.pin_table_id, CreateTable (table));
			}
		}

		private PinTableHolder CreateTable(Api.Response.PinTable _table)
		{
			// The asset path wraps the file name around "@"; camera bounds are packed as left,
			// right, up, down into x, y, z, w.
			return new PinTableHolder () {
				Table = ResourceManager.Instance.GetResource<PinTable> (_table.file + "@" + _table.file + ".asset"),
				StageFile = _table.battle_background.stage_file,
				CameraMovableRange = new Vector4
				(
					_table.battle_background.camera_left,
					_table.battle_background.camera_right,
					_table.battle_background.camera_up,
					_table.battle_background.camera_down
				),
				Type = _table.battle_background.collider_type,
				Position = new Vector3
				(
					_table.battle_background.collider_position_x,
					_table.battle_background.collider_position_y,
					_table.battle_background.collider_position_z
				),
				Param1 = _table.battle_background.collider_parameter1,
				Param2 = _table.battle_background.collider_parameter2,
				Param3 = _table.battle_background.collider_parameter3
			};
		}

		//=============================================================
		//PinTableの生成
		private void ClearPinTable()
		{
			foreach (PinBase pin in PinList)
				Destroy(pin.gameObject);

			pinTableList.Clear(); 
		}

		private void CreatePinTable()
		{
			// Builds nothing when there is no current wave.
			var wave = Context.CurrentWaveData;
			if (wave == null)
				return;
			var table_id = wave.pin_table_group.pin_tables [Context.PinTableIndex].pin_table_id;
			var pin_table = pinTableList[table_id].Table;
			// In a boss wave, one entity flagged BossPoint is picked by ordering on random keys;
			// if none is flagged, no boss pin is made.
			var is_boss = wave.enemies.Any(_value=> _value.boss_flag != 0);
			PinTableEntity boss_point = null;
			if(is_boss)
				boss_point = pin_table.PinTables.Where(_value=> _value.BossPoint == true).OrderBy(_value=> JallelixRandom.Instance.NextFloat()).FirstOrDefault();
			foreach (PinTableEntity table_entity in pin_table.PinTables) 
			{
				var entity = table_entity;
				if (boss_point == entity) {
					// Renames the chosen entity inside the loaded PinTable to the first non-empty
					// boss_pin_prefab, so the boss prefab is instantiated there.
					boss_point.Name = wave.enemies.Where(_value=> !string.IsNullOrEmpty(_value.boss_pin_prefab)).FirstOrDefault().boss_pin_prefab;
					entity = boss_point;
				}

				var pin = JallelixUtility.GetInstantiateObject<GameObject> ("pins@" + entity.Name + ".prefab");
				JallelixUtility.SetParent (gameObject, pin);
				PinBase pinBase = null;
				switch (entity.PinType) 
				{
					case PinType.EnemyPin :
						pinBase = pin.AddComponent<EnemyPin> ();
						break;

					// A BossPin-type entity becomes a BossPin only at the chosen boss point;
					// elsewhere it is an ordinary EnemyPin.
					case PinType.BossPin :
						if(boss_point == entity)
							pinBase = pin.AddComponent<BossPin> ();
						else
							pinBase = pin.AddComponent<EnemyPin> ();
						break;
						
					case PinType.RecoveryPin :
						pinBase = pin.AddComponent<RecoveryPin> ();
						break;
						
					case PinType.ReloadPin :
						pinBase = pin.AddComponent<ReloadPin> ();
						break;
						
					case PinType.ObstaclePin :
					// Any type without its own case becomes an ObstaclePin.
					default :
						pinBase = pin.AddComponent<ObstaclePin> ();
						break;
				}
				PinList.Add (pinBase);
				// Entity must be assigned before Relocation, which returns early on null.
				pinBase.Entity = entity;
				pinBase.Relocation();
			}
			FreezeAllPin ();

			// ShootTimeOutEvent removes itself, so each build freezes the pins once on timeout.
			Context.OnTimeOutShoot += ShootTimeOutEvent;
		}

		/// <summary>
		/// CreatePinTable with the API records must have registered the table id first, or the
		/// dictionary lookup throws.
		/// </summary>
		public void RebuildPin()
		{
			CleanUpPin ();
			CreatePinTable ();
		}

		//古いピンを削除
		private void CleanUpPin()
		{
			// Removes every child object, pins included, then forgets the pin list.
			NGUITools.DestroyChildren(gameObject.transform);
			PinList.Clear ();
		}

		//=============================================================
		//全てのピンを停止
		public void FreezeAllPin()
		{
			foreach (PinBase pin in PinList)
				pin.Freeze ();
		}

		//=============================================================
		//全てのピンを停止解除
		public void ThawingAllPin()
		{
			foreach (PinBase pin in PinList)
				pin.Thawing ();
		}

		//=============================================================
		//特殊ピン落下時の処理
		public void OnDropPin<T>(ref T _pin) where T : PinBase
		{
			// Deactivating the pin is what IsPerfectShoot checks; the fall is credited to the
			// member whose bullet is current.
			_pin.gameObject.SetActive (false);
			Context.BattleParty.Members[Context.CurrentBulletIndex].MemberScore.FallPinCount++;
			// Each member whose card attribute equals the pin's attribute gains one combo and
			// shows its combo effect.
			if (_pin is EnemyPin) 
			{
				var enemy_pin = _pin as EnemyPin;
				for(var i=0;i<Context.BattleParty.Members.Count;i++)
				{
					//相性の良い属性は+1
					if(Context.BattleParty.Members[i].BattleCard.Card.attribute == (int)enemy_pin.Attribute)
					{
						Context.BattleParty.Members[i].AddComb(1);
						this.Controller<CombController>().StartCombEffect(i, Context.BattleParty.Members[i].ComboCount);
					}
				}
			}
			else if(_pin is BossPin)
			{
				// A boss pin gives one combo to every member, whatever the attribute.
				for(var i=0;i<Context.BattleParty.Members.Count;i++)
				{
					Context.BattleParty.Members[i].AddComb(1);
					this.Controller<CombController>().StartCombEffect(i, Context.BattleParty.Members[i].ComboCount);
				}
			}
			else if(_pin is ReloadPin)
			{
				var reload_pin = _pin as ReloadPin;
				// The reload count is queued as minus ReloadNum, for example -1 for a plain
				// ReloadPin.
				this.Controller<EffectController>().Add(EffectUtility.ReloadCountQueue(-reload_pin.ReloadNum, EffectTarget.Members, 0));
			}
			else if(_pin is RecoveryPin)
			{
				var recovery_pin = _pin as RecoveryPin;
				// Percent to fraction: the RecoveryPin value 30 becomes 0.3.
				var recovery_rate = recovery_pin.RecoveryRate / 100.0f;
				this.Controller<EffectController>().Add(EffectUtility.MemberHpRecoveryQueue(recovery_rate));
			}
		}

		private void ShootTimeOutEvent()
		{
			// Removes itself first, so it runs once per subscription.
			Context.OnTimeOutShoot -= ShootTimeOutEvent;
			FreezeAllPin ();
		}
		
		//=============================================================
		//ステージマップを選択
		public int RotPinTable()
		{
			var wave = Context.CurrentWaveData;
			if (wave != null) {
				// Fixed cycles through the group's tables: -1 gives 0, each index advances by one,
				// and the last index wraps to 0, so with 3 tables the order is 0, 1, 2, 0.
				if(wave.pin_table_group.select_type == (int)PinSelectType.Fixed)
				{
					if(Context.PinTableIndex == -1)
						return 0;
					var next = 0;
					if(Context.PinTableIndex < wave.pin_table_group.pin_tables.Length - 1)
						next = Context.PinTableIndex + 1;
					return next;
				}
				else if(wave.pin_table_group.select_type == (int)PinSelectType.Random)
				{
					// Random draws an index from JallelixRandom between 0 and the table count.
					var r = new JallelixRandom();
					return r.Next(0, wave.pin_table_group.pin_tables.Count());
				}
			}
			// -1 when there is no wave data or the select type matches neither value.
			return -1;
		}
	}
}
