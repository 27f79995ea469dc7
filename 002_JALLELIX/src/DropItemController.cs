/*
 * Spawns the drop animations shown when an enemy drops an item or coins, and credits the reward to
 * the menu once they finish. PlayDropItem spawns one item view and PlayDropCoin spawns several
 * coin views, all parented to this object and sent toward a slot position taken from
 * MenuController. Both add the spawned objects to a shared ItemList, store a completion callback
 * and start CheckAndReleaseDropItem. That coroutine waits until every listed object has
 * deactivated itself, destroys them, runs the callback and sets IsDone. IsDone goes false at the
 * start of each drop and true when a release coroutine ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Data;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class DropItemController : BattleBehaviour, IJallelixController
	{
		/// <summary>
		/// Duration in seconds of the final move-and-shrink into the menu, read by DropViewBase.
		/// </summary>
		public static float DropItemDropTime = 0.5f;
		/// <summary>
		/// アイテムが落ちてくモーションが終わるまでの時間[s]
		/// </summary>
		public static float DropItemMoveTime = 1.0f;

		/// <summary>
		/// 処理が終わっていればTrue
		/// </summary>
		public bool IsDone { get; set; }

		/// <summary>
		/// Maps a minimum coin amount to how many coin sprites to spawn; GetCoinCount picks the
		/// entry with the largest key not above the amount.
		/// </summary>
		private readonly Dictionary<int, int> CointSpriteNum = new Dictionary<int, int>
		{
			{ 0, 5 },
			{ 10000, 10 },
			{ 50000, 20 },
		};

		/// <summary>
		/// 飛んでいく範囲
		/// </summary>
		[SerializeField]
		private int spredMin;
		public int SpredMin { get { return spredMin; } }

		/// <summary>
		/// 飛んでいく範囲
		/// </summary>
		[SerializeField]
		private int spredMax = 300;
		public int SpredMax { get { return spredMax; } }

		List<GameObject> itemList;
		List<GameObject> ItemList
		{
			get { return itemList ?? (itemList = new List<GameObject>()); }
			set { itemList = value; }
		}

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();

			this.gameObject.transform.localPosition = this.Controller<EnemyController>().gameObject.transform.localPosition;

			// No drop is in flight yet, so anything polling IsDone sees the controller as idle
			// until the first drop starts.
			IsDone = true;
		}

		protected override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// アイテムor金腹が貰えるドロップ
		/// </summary>
		public void PlayDropItem(Vector3 _drop_pos, int _rarity)
		{
			this.IsDone = false;
			
			var drop_item = UnityEngine.Object.Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(BattleLoadingEntity.DROP_ITEM_NAME)) as GameObject;
			JallelixUtility.SetParent(this.gameObject, drop_item, true);
			drop_item.transform.localPosition = _drop_pos;

			var item_controll = drop_item.GetComponent<DropItemView>();
			item_controll.SetType(JallelixUtility.GetDropItemType((Rarity)_rarity));
			// The target is the menu's item slot for this rarity, expressed relative to this
			// controller by subtracting its local position from the menu's, since the spawned item
			// is a child of this object.
			item_controll.PlayDrop(this.Controller<MenuController>().gameObject.transform.localPosition - this.gameObject.transform.localPosition + this.Controller<MenuController>().GetItemPosition(_rarity));
			
			this.ItemList.Add(drop_item);
			// The coroutine keeps the callback set here when it starts, so a later drop does not
			// replace it.
			onChangeValue = OnDropItemCompete;
			StartCoroutine(CheckAndReleaseDropItem(1, _rarity));

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ENEMY_DROP_ITEM);
		}

		/// <summary>
		/// ドロップ終了時に行われるイベント
		/// </summary>
		/// <param name="_num"></param>
		private void OnDropItemCompete(int _num, int _rarity)
		{
			this.Controller<MenuController>().AddItem(JallelixUtility.GetDropItemType((Rarity)_rarity), _num);
		}

		/// <summary>
		/// アイテムor金腹が貰えるドロップ
		/// </summary>
		public void PlayDropCoin(Vector3 _drop_pos, int _num)
		{
			this.IsDone = false;
			var count = this.GetCoinCount(_num);

			for (int i = 0; i < count; i++)
			{
				var drop_item = UnityEngine.Object.Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(BattleLoadingEntity.DROP_COIN_NAME)) as GameObject;
				JallelixUtility.SetParent(this.gameObject, drop_item, true);
				drop_item.transform.localPosition = _drop_pos;

				var item_controll = drop_item.GetComponent<DropCoinView>();
				// Spreads the coins evenly around a circle using integer division: 72 degrees
				// apart for 5 coins, 36 for 10 and 18 for 20.
				item_controll.TargetAngle = 360 / count * i;
				item_controll.PlayDrop(this.Controller<MenuController>().gameObject.transform.localPosition - this.gameObject.transform.localPosition + this.Controller<MenuController>().GetGameMoneyPosition());

				this.ItemList.Add(drop_item);
			}
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ENEMY_DROP_COIN);

			onChangeValue = OnDropCoinComplete;
			StartCoroutine(CheckAndReleaseDropItem(_num, default(int)));
		}

		private int GetCoinCount(int _num)
		{
			// For example, 30000 matches keys 0 and 10000, giving 10 coins, and exactly 50000
			// gives 20. A negative amount matches no key, so LastOrDefault returns the default
			// pair, the count is 0 and no coins spawn.
			return this.CointSpriteNum.Where(_value => _value.Key <= _num).OrderBy(_value => _value.Key).LastOrDefault().Value;
		}

		/// <summary>
		/// ドロップ終了時に行われるイベント
		/// </summary>
		/// <param name="_num"></param>
		private void OnDropCoinComplete(int _num, int _rarity)
		{
			this.Controller<MenuController>().AddGameMoney(_num);
		}

		/// <summary>
		/// ドロップアイテムが終了しているかチェックし、終了していたら削除
		/// リストはリセットして終了
		/// </summary>
		/// <returns></returns>
		private IEnumerator CheckAndReleaseDropItem(int _num, int _rarity)
		{
			var on_change_value = onChangeValue;
			// アイテムが生成されていないなら処理を終了する
			if (this.ItemList == null)
			{
				this.IsDone = true;
				yield break;
			}

			// Views deactivate themselves when their fly-in ends, and this loop waits for that.
			// Because every drop shares ItemList, it also waits for items from any other drop
			// still in flight.
			while (this.ItemList.Any(_p => _p.activeInHierarchy))
			{
				yield return null;
			}
			
			for (var i = 0; i < this.ItemList.Count; i++)
			{
				Destroy(this.ItemList[i]);
				this.ItemList[i] = null;
			}
			// The callback captured at start matches this drop: one item of the given rarity for
			// PlayDropItem, or the full money amount for PlayDropCoin.
			on_change_value(_num, _rarity);
			this.ItemList.Clear();
			// The next access through ItemList builds a fresh list through the lazy getter.
			this.ItemList = null;
			this.IsDone = true;
		}

		// ドロップ終了時のイベント
		private OnChangeValue onChangeValue;
		// ドロップ終了イベント用デリゲート
		private delegate void OnChangeValue(int _num, int _rarity);
	}
}
