using UnityEngine;

/// <summary>
/// Same member as JALLELIX.IUISpriteProperty, but declared in the global namespace.
/// </summary>
public interface ISpriteProperty
{
    UISprite Sprite { get; set; }
}
