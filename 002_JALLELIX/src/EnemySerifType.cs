/*
 * Enemy line kinds. The only member is BossSerif, with value 1.
 */
namespace JALLELIX
{
	public enum EnemySerifType
	{
		BossSerif = 1,
	}
}
