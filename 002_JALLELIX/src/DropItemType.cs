/*
 * Drop ranks Bronze 0, Silver 1, Gold 2. Num, 3, counts them.
 */
namespace JALLELIX
{
	public enum DropItemType
	{
		Bronze = 0,
		Silver,
		Gold,
		Num
	}
}
