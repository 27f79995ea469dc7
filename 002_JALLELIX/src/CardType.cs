/*
 * Card is kind 0 and the three material kinds are 1 to 3. Num is 4.
 */
namespace JALLELIX
{
    public enum CardType
    {
        Card = 0,
        BuilderMaterial = 1,
        LimitBreakMaterial = 2,
        SealedBuffMaterial = 3,
        Num
    }
}
