namespace JALLELIX
{
	/// <summary>
	/// Same member as the global ISpriteProperty, but inside namespace JALLELIX.
	/// </summary>
	public interface IUISpriteProperty
	{
		/// <summary>
		/// UISprite
		/// </summary>
		UISprite Sprite { get; set; }
	}
}
