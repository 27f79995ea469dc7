/// <summary>
/// タグ
/// </summary>
public static class TagName
{
	/// <summary>
	/// Tag strings. The first seven are Unity's built-in tags; the rest are custom and must also
	/// exist in the project's tag list.
	/// </summary>
	public const string Untagged = "Untagged";
	public const string Respawn = "Respawn";
	public const string Finish = "Finish";
	public const string EditorOnly = "EditorOnly";
	public const string MainCamera = "MainCamera";
	public const string Player = "Player";
	public const string GameController = "GameController";
	public const string Pin = "Pin";
	public const string Bullet = "Bullet";
	public const string Stage = "Stage";
	public const string BlockSetup = "BlockSetup";
	public const string Exploder = "Exploder";
}
