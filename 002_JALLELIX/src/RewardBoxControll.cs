/*
 * Chooses a copper, silver or gold box prefab from a rarity value and instantiates it under this
 * object. It passes the reward to the box's RewardBox and plays a sound when the box opens.
 * IsClose and IsFinished read the RewardBox component on boxObj, so one of the Initialize methods
 * must run first.
 */
using UnityEngine;
using JALLELIX;

namespace JALLELIX
{
	public class RewardBoxControll : JallelixBehaviour
	{
		public enum BOX_RARITY
		{
			COPPER,
			SILVER,
			GOLD,
		}

		[HeaderAttribute("銅箱プレハブ")]
		[SerializeField]
		private GameObject copperBoxPrefab;
		[SerializeField, HeaderAttribute("銀箱プレハブ")]
		private GameObject silverBoxPrefab;
		[SerializeField, HeaderAttribute("金箱プレハブ")]
		private GameObject goldBoxPrefab;
		[HeaderAttribute("箱オブジェクト")]
		[SerializeField]
		private GameObject boxObj;

		public bool IsClose { get { return boxObj.GetComponent<RewardBox>().IsClose; } }
		public bool IsFinished { get { return boxObj.GetComponent<RewardBox>().IsFinished; } }


		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize( int rarity, JALLELIX.Data.RewardBase reward = null, bool isNew = false )
		{
			// GetBoxRarity only returns these three values, so boxObj is always assigned before
			// use.
			switch (GetBoxRarity(rarity))
			{
				case BOX_RARITY.COPPER:
					boxObj = Instantiate( copperBoxPrefab );
					break;
				case BOX_RARITY.SILVER:
					boxObj = Instantiate( silverBoxPrefab );
					break;
				case BOX_RARITY.GOLD:
					boxObj = Instantiate( goldBoxPrefab );
					break;
			}
			// Parenting and resetting position and scale place the box at this object's origin.
			boxObj.transform.parent = transform;
			boxObj.transform.localPosition = Vector3.zero;
			boxObj.transform.localScale = Vector3.one;

			// Without a reward, RewardBox.Initialize is skipped: no icon is made and IsNew stays
			// false.
			if( reward != null ) {
				boxObj.GetComponent<RewardBox>().Initialize( reward, isNew );
			}
		}
		/// <summary>
		/// Copies an EnemyPrize into a RewardBase. Any positive new_flg marks the reward as new.
		/// </summary>
		public void Initialize( JALLELIX.Api.Response.EnemyPrize prize )
		{
			JALLELIX.Data.RewardBase reward = new JALLELIX.Data.RewardBase();
			reward.category = prize.category;
			reward.value = prize.value;
			reward.amount = prize.amount;
			Initialize( prize.rarity, reward, prize.new_flg > 0 ? true : false );
		}


		/// <summary>
		/// 開く
		/// </summary>
		public void Open( System.Action _callback, int _openSndID = -1 )
		{
			boxObj.GetComponent<RewardBox>().Open( _callback );
			// A negative id, including the default -1, selects the standard item-open sound.
			if( _openSndID < 0 ) {
				_openSndID = AtomCueList.BGM_SE_VC.SE_BATTLE_RESULT_ITEM_OPEN;
			}
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( _openSndID );
		}


		public BOX_RARITY GetBoxRarity( int rarity )
		{
			// Rarities not listed fall back to copper. SuperRare and SuperSpecialRare both map to
			// gold.
			BOX_RARITY result = BOX_RARITY.COPPER;
			switch( rarity ) {
				case (int)Rarity.Normal:
					result = BOX_RARITY.COPPER;
					break;
				case (int)Rarity.Rare:
					result = BOX_RARITY.SILVER;
					break;
				case (int)Rarity.SuperRare:
				case (int)Rarity.SuperSpecialRare:
					result = BOX_RARITY.GOLD;
					break;
			}
			return result;
		}
	}
}
