using UnityEngine;

using JALLELIX.Api.Response;
using JALLELIX.Data;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// 錬金のステータスデータ
	/// </summary>
	public class BuilderStatusData
	{
		/// <summary>
		/// 初期化
		/// </summary>
		public BuilderStatusData()
		{
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="baseCard"></param>
		public BuilderStatusData( Data.Card baseCard )
		{
			// A fresh preview with no materials: new values equal current ones and the gain is
			// zero.
			Initialize( baseCard );
		}

		/// <summary>
		/// 現在のレベル
		/// </summary>
		public int CurrentLv { get; set; }
		/// <summary>
		/// 現在の最大のレベル
		/// </summary>
		public int CurrentMaxLv { get; set; }
		/// <summary>
		/// 次（合成後）のレベル
		/// </summary>
		public int NewLv { get; set; }
		/// <summary>
		/// 次（合成後）の最大のレベル
		/// </summary>
		public int NewMaxLv { get; set; }
		/// <summary>
		/// 現在のレベルアップの進み具合
		/// </summary>
		public float CurrentLvProgress { get; set; }
		/// <summary>
		/// 次のレベルアップの進み具合
		/// </summary>
		public float NewLvProgress { get; set; }
		/// <summary>
		/// 増加する経験値
		/// </summary>
		public int AddExp { get; set; }
		/// <summary>
		/// 次のレベルアップに必要な経験値
		/// </summary>
		public int NextExp { get; set; }
		/// <summary>
		/// 消費するゲームコイン
		/// </summary>
		public int ConsumeGameMoney { get; set; }
		/// <summary>
		/// 限界突破数
		/// </summary>
		public int LimitBreakCount { get; set; }
		/// <summary>
		/// 限界突破上限
		/// </summary>
		public int LimitBreakMax { get; set; }
		/// <summary>
		/// 限界突破させる数
		/// </summary>
		public int LimitBreakNum { get; set; }
		/// <summary>
		/// 現在のHP
		/// </summary>
		public int CurrentHp { get; set; }
		/// <summary>
		/// 更新後のHP
		/// </summary>
		public int NewHp { get; set; }
		/// <summary>
		/// 現在の攻撃力
		/// </summary>
		public int CurrentAttack { get; set; }
		/// <summary>
		/// 更新後の攻撃力
		/// </summary>
		public int NewAttack { get; set; }

		/// <summary>
		/// 現在のSealedBuffCount
		/// </summary>
		public int CurrentSealedBuffCount { get; set; }
		/// <summary>
		/// 更新後のSealedBuffCount
		/// </summary>
		public int NewSealedBuffCount { get; set; }

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="baseCard"></param>
		public void Initialize( Data.Card baseCard )
		{
			CurrentLv = baseCard.Lv;
			CurrentMaxLv = baseCard.MaxLv;
			NewLv = baseCard.Lv;
			NewMaxLv = baseCard.MaxLv;
			CurrentLvProgress = baseCard.NextLvProgress;
			// NewLvProgress starts at 0, not the card's progress, so the new gauge is empty until
			// materials are added.
			NewLvProgress = 0.0f;
			AddExp = 0;
			NextExp = baseCard.NeedNextLvExp;
			ConsumeGameMoney = 0;
			LimitBreakCount = baseCard.LimitBreakCount;
			LimitBreakMax = baseCard.LimitBreakMax;
			LimitBreakNum = 0;
			CurrentHp = baseCard.HP;
			NewHp = baseCard.HP;
			CurrentAttack = baseCard.Attack;
			NewAttack = baseCard.Attack;
			CurrentSealedBuffCount = baseCard.SealedBuffCount;
			NewSealedBuffCount = baseCard.SealedBuffCount;
		}

		/// <summary>
		/// 最大レベルの再計算含で初期化
		/// </summary>
		/// <param name="baseCard"></param>
		/// <param name="nextLv"></param>
		/// <param name="limitBreakNum"></param>
		public void Initialize( Data.Card baseCard, int nextLv, int limitBreakNum )
		{
			CurrentLv = baseCard.Lv;
			CurrentMaxLv = baseCard.MaxLv;
			NewLv = nextLv;
			// The new cap comes from the total breaks after the merge, for example 2 already made
			// plus 1 added gives GetMaxLv(3).
			NewMaxLv = baseCard.GetMaxLv( baseCard.LimitBreakCount + limitBreakNum );
			CurrentLvProgress = baseCard.NextLvProgress;
			NewLvProgress = 0.0f;
			AddExp = 0;
			// NextExp is based on the base card's current EXP and its limit breaks before this
			// merge.
			NextExp = baseCard.GetNextLvExp( nextLv, baseCard.Exp, baseCard.LimitBreakCount );
			ConsumeGameMoney = 0;
			LimitBreakCount = baseCard.LimitBreakCount;
			LimitBreakMax = baseCard.LimitBreakMax;
			LimitBreakNum = limitBreakNum;
			CurrentHp = baseCard.HP;
			// HP and attack are looked up at the predicted level, not copied from the base card.
			NewHp = baseCard.GetHp( nextLv );	// Hpには「レベルアップ」が反映されるので
			CurrentAttack = baseCard.Attack;
			NewAttack = baseCard.GetAttack( nextLv );
			CurrentSealedBuffCount = baseCard.SealedBuffCount;
			NewSealedBuffCount = baseCard.SealedBuffCount;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="baseCard"></param>
		public void Initialize( Data.Card baseCard, Data.Card newCard, int limitBreakNum )
		{
			// This overload takes the post-merge card, so every "New" value comes from the server
			// result.
			CurrentLv = baseCard.Lv;
			CurrentMaxLv = baseCard.MaxLv;
			NewLv = newCard.Lv;
			NewMaxLv = newCard.MaxLv;
			CurrentLvProgress = baseCard.NextLvProgress;
			NewLvProgress = newCard.NextLvProgress;
			AddExp = 0;
			// The limit-break count passed is the total after the merge.
			NextExp = newCard.GetNextLvExp( newCard.Lv, newCard.Exp, baseCard.LimitBreakCount + limitBreakNum );	// カードに経験値が入っているのでそれを参照して計算する
			ConsumeGameMoney = 0;
			LimitBreakCount = baseCard.LimitBreakCount;
			LimitBreakMax = baseCard.LimitBreakMax;
			LimitBreakNum = limitBreakNum;
			CurrentHp = baseCard.HP;
			NewHp = newCard.HP;
			CurrentAttack = baseCard.Attack;
			NewAttack = newCard.Attack;
			CurrentSealedBuffCount = baseCard.SealedBuffCount;
			NewSealedBuffCount = newCard.SealedBuffCount;
		}

		/// <summary>
		/// クローンを作る
		/// </summary>
		/// <returns></returns>
		public BuilderStatusData Clone()
		{
			// The copy is shallow, but every member is a value type, so the clone is fully
			// independent.
			return (BuilderStatusData)MemberwiseClone();
		}
	}
}
