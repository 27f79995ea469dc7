using UnityEngine;

namespace JALLELIX
{
	public class MemberScore
	{
		/// <summary>
		/// All counts start at zero. The battle code accumulates them, and SetMaxDamage keeps
		/// MaxDamage as the largest absolute hit.
		/// </summary>
		public MemberScore()
		{
			UseSkillCount = 0;
			// MaxDamage holds the largest absolute value passed to BattleData.SetMaxDamage, never
			// a sum.
			MaxDamage = 0;					// 最高の副ダメージ数
			FallPinCount = 0;				// ピン倒し回数
			PerfectShotCount = 0;			// パーフェクトショット回数
			WeakExcellentCount = 0;		    // 小エキセレント数
			MidiumExcellentCount = 0;	    // 中エキセレント数　
			StrongExcellentCount = 0;		// 大エキセレント数
			MaxCombCount = 0;      			// 最大コンボ数
			TotalCombCount = 0;				// 累計コンボ数
			KillCount = 0;					// キルカウント　敵を倒した数
		}


		/// <summary>
		/// スキル使用回数
		/// </summary>
		public int UseSkillCount
		{
			get;
			set;
		}

		/// <summary>
		/// 最高の副ダメージ数
		/// </summary>
		public int MaxDamage
		{
			get;
			set;
		}

		/// <summary>
		/// ピン倒し回数
		/// </summary>
		public int FallPinCount
		{
			get;
			set;
		}

		/// <summary>
		/// パーフェクトショット回数
		/// </summary>
		public int PerfectShotCount
		{
			get;
			set;
		}

		/// <summary>
		/// 小エキセレント数
		/// </summary>
		public int WeakExcellentCount
		{
			get;
			set;
		}

		/// <summary>
		/// 中エキセレント数
		/// </summary>
		public int MidiumExcellentCount
		{
			get;
			set;
		}

		/// <summary>
		/// 大エキセレント数
		/// </summary>
		public int StrongExcellentCount
		{
			get;
			set;
		}


		/// <summary>
		/// 最大コンボ数
		/// </summary>
		public int MaxCombCount
		{
			get;
			set;
		}


		/// <summary>
		/// 累計コンボ数
		/// </summary>
		public int TotalCombCount
		{
			get;
			set;
		}


		/// <summary>
		/// キルカウント　敵を倒した数
		/// </summary>
		public int KillCount
		{
			get;
			set;
		}

	}
}
