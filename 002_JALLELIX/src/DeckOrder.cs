/*
 * Deck slot indexes from Reserve −1 to Third 3. DeckNum and Friend share 4, and Num is 5.
 */
namespace JALLELIX
{
	public enum DeckOrder
	{
		Reserve = -1,
		Leader = 0,
		First,
		Second,
		Third,
		DeckNum = 4,
		Friend	= 4,
        Num
	}
}
