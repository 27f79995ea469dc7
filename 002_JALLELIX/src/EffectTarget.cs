namespace JALLELIX
{
	/// <summary>
	/// Values are implicit, from All = 0 up to PhysicalPins = 26, so inserting a member renumbers
	/// every member after it. None is explicitly -1, outside that run, so declaring it last changes
	/// no other value. These numbers are what stored target settings refer to.
	/// </summary>
	public enum EffectTarget
	{
		/// <summary>
		/// 互いの全部のメンバーピン
		/// </summary>	
		All = 0,
		/// <summary>
		/// 全部のメンバーピン
		/// </summary>
		Members,
		/// <summary>
		/// 全部のエネミーピン
		/// </summary>
		Enemys,
		/// <summary>
		/// 芸術属性の味方全員
		/// </summary>
		ArtsMembers,
		/// <summary>
		/// 科学属性の味方全員
		/// </summary>
		ScienceMembers,
		/// <summary>
		/// 物理属性の味方全員
		/// </summary>
		PhysicalMembers,
		/// <summary>
		/// 芸術属性の敵全員
		/// </summary>
		ArtsEnemys,
		/// <summary>
		/// 科学属性の敵全員
		/// </summary>
		ScienceEnemys,
		/// <summary>
		/// 物理属性の敵全員
		/// </summary>
		PhysicalEnemys,
		/// <summary>
		/// 選んだピンの味方全員 vfxid = target_offset
		/// </summary>
		CertainMembers,
		/// <summary>
		/// 選んだピンの敵全員 vfxid = target_offset
		/// </summary>
		CertainEnemys,
		/// <summary>
		/// リロードしていないランダムな自分連れ
		/// </summary>
		ReloadRandomMember,
		/// <summary>
		/// リロードしていない自分連れ全員
		/// </summary>
		ReloadMembers,
		/// <summary>
		/// リロードしていない科学属性の自分連れ全員
		/// </summary>
		ReloadScienceMember,
		/// <summary>
		/// リロードしていない芸術属性の自分連れ全員
		/// </summary>
		ReloadArtsMember,
		/// <summary>
		///リロードしていない物理属性の自分連れ全員
		///</summary>
		ReloadPhysicalMember,
		/// <summary>
		/// リロードしている自分連れ全員
		/// </summary>
		MaxReloadMembers,
		/// <summary>
		/// リロードしている敵ピン全員
		/// </summary>
		MaxReloadEnemys,
		/// <summary>
		/// リロードしているランダムな自分連れ
		/// </summary>
		NotReloadRandomMember,
		/// <summary>
		/// リロードしている自分連れ全員
		/// </summary>
		NotReloadMembers,
		/// <summary>
		/// ランダムの位置の自分の連れ
		/// </summary>
		RandomMember,
		/// <summary>
		/// ランダムの位置の敵
		/// </summary>
		RandomEnemy,
		/// <summary>
		/// 全エネミー
		/// </summary>
		Pins,
		/// <summary>
		/// ボス属性エネミー
		/// </summary>
		BossPins,
		/// <summary>
		/// 芸術属性エネミー
		/// </summary>
		ArtsPins,
		/// <summary>
		/// 科学属性エネミー
		/// </summary>
		SciencePins,
		/// <summary>
		/// 物理属性エネミー
		/// </summary>
		PhysicalPins,
		/// <summary>
		/// 設定なし
		/// </summary>
		None = -1,
	}
}
