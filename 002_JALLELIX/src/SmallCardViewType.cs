/*
 * What a small card view shows: Lv is 0 and Attack is 1.
 */
namespace JALLELIX
{
	public enum SmallCardViewType
	{
		Lv,
		Attack,
	}
}
