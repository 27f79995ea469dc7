/// <summary>
/// シーン名
/// </summary>
public static class SceneName
{
	/// <summary>
	/// These are const strings, so every use site embeds the text at compile time. A changed value
	/// reaches other assemblies only when they are rebuilt.
	/// </summary>
	public const string Logo					= "Logo";
	/// <summary>
	/// Each value repeats its constant's name exactly, such as Title holding "Title". The
	/// identifier and the string stay in step, and a lookup by this text needs exact characters.
	/// </summary>
	public const string Title					= "Title";
	public const string HomeTop					= "HomeTop";
	public const string Episode					= "Episode";
	public const string EpisodeResult			= "EpisodeResult";
	public const string EpisodeSelect			= "EpisodeSelect";
	public const string Battle					= "Battle";
	public const string BattleResult			= "BattleResult";
    public const string BattleEnd               = "BattleEnd";
    public const string CardTop					= "CardTop";
	public const string CardSelect				= "CardSelect";
	public const string ChapterSelect			= "ChapterSelect";
	public const string GroupSelect				= "GroupSelect";
	public const string CardDetail				= "CardDetail";
	public const string BuilderStart			= "BuilderStart";
	public const string Mission					= "Mission";
	public const string Gacha					= "Gacha";
    public const string HelperSelect			= "HelperSelect";
	public const string MenuTop					= "MenuTop";
	public const string BuilderResult			= "BuilderResult";
	/// <summary>
	/// Download and Loading are listed with the feature screens. The list follows no flow order, so
	/// its position means nothing.
	/// </summary>
	public const string Download				= "Download";
	public const string Loading					= "Loading";
	public const string Present					= "Present";
	public const string CardSale				= "CardSale";
	public const string FriendTop				= "FriendTop";
	public const string FriendList				= "FriendList";
	public const string Profile					= "Profile";
	public const string Shop					= "Shop";
	public const string FriendSearch			= "FriendSearch";
	public const string DebugMenu				= "DebugMenu";
	public const string BuilderMovie			= "BuilderMovie";
	public const string GachaMovie				= "GachaMovie";
    public const string GachaResult				= "GachaResult";
    public const string EvolutionStart			= "EvolutionStart";
	public const string EvoliustionItem			= "EvoliustionItem";
	public const string EvolutionCheck			= "EvolutionCheck";
	public const string EvolutionMovie			= "EvolutionMovie";
	public const string UpdateUser				= "UpdateUser";
    public const string PictureBook				= "PictureBook";
    /// <summary>
    /// New scene names are added as one more const here, with a value equal to the name.
    /// </summary>
    public const string BattleTutorialStart     = "BattleTutorialStart";
}
