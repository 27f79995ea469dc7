namespace JALLELIX
{
	/// <summary>
	/// ログインボーナス状態
	/// </summary>
    public enum LoginBonusStatus
    {
        /// <summary>未受取</summary>
        NotReceive = 0,
        /// <summary>受取済</summary>
        Received = 1,
        /// <summary>受取可</summary>
        Receive = 2,
        /// <summary>数</summary>
        Num = 3,

    }
}
