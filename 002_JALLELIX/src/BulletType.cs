/*
 * Bullet kinds numbered 1 to 6. Num is 6, the count, since values start at 1.
 */
namespace JALLELIX
{
	public enum BulletType
	{
		Attack = 1,
		RapidFire,
		Burst,
		Slash,
        Laser,
        Bomb,
        Num = 6,
    }
}
