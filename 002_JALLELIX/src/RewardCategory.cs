namespace JALLELIX
{
	public enum RewardCategory
	{
		/// <summary>
		/// Values 1 to 7 are consecutive, and JallelixTicket jumps to 99.
		/// </summary>
		GameMoney		= 1,
		FriendPoint		= 2,
		Card			= 3,
		Item			= 4,
		Costume			= 5,
		GoodFeel		= 6,
		EpisodeUnLock	= 7,
		JallelixTicket       = 99,        
	}
}
