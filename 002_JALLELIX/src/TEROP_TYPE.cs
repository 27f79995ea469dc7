/*
 * Five TEROP_TYPE values from 0 to 4. NUM, 5, counts them.
 */
namespace JALLELIX
{
	public enum TEROP_TYPE
	{
		GAME_START = 0,
		BATTLE_LOSE,
		BATTLE_WIN,
		BOSS_APPEAR,
		WAVE_EFFECT,
		NUM	// 要素数
	}
}
