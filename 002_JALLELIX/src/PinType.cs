/*
 * Pin kinds written in hex, from None 0 to ObstaclePin 6.
 */
namespace JALLELIX
{
	public enum PinType
	{
		None			= 0x00,
		EnemyPin		= 0x01,
		StrongEnemyPin	= 0x02,
		BossPin			= 0x03,
		RecoveryPin		= 0x04,
		ReloadPin		= 0x05,
		ObstaclePin		= 0x06,
	}
}
