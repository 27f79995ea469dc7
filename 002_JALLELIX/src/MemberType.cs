namespace JALLELIX
{
    public enum MemberType
    {
        /// <summary>
        /// None is 0. Jallelix 1 and Boss 2 are explicit values.
        /// </summary>
        None            = 0,
        Jallelix             = 1,
        Boss            = 2,
    }
}
