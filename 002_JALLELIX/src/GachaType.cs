namespace JALLELIX
{
    public enum GachaType
    {
        /// <summary>
        /// JallelixTicket is 1 and Friend is 2. 0 names no member.
        /// </summary>
        JallelixTicket   = 1,
        Friend,
    }
}
