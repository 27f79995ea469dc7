using UnityEngine;

/// <summary>
/// Same members as JALLELIX.IUITextureProperty, but declared in the global namespace.
/// </summary>
public interface ITextureProperty
{
    Texture Texture { get; set; }
    Rect UvRect { get; set; }
}
