/*
 * Item categories: Evolution is 1 and GachaTicket is 2.
 */
namespace JALLELIX
{
    public enum ItemCategory
	{
		Evolution	= 1,
		GachaTicket	= 2,
	}
}
