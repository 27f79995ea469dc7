using System.Linq;
using UnityEngine;

/// <summary>
/// GameObjectの拡張メソッドを一元管理するクラス
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// 自身が持つ子要素をGameObject[]で取得する
    /// </summary>
    public static GameObject[] GetAllChildren(this GameObject _self, bool _includeInactive = false)
    {
        // GetComponentsInChildren includes the object itself and descendants at every depth. Self
        // is filtered out, so the result holds all descendants, not just direct children.
        return _self.GetComponentsInChildren<Transform>(_includeInactive).Where(c => c != _self.transform).Select(c => c.gameObject).ToArray();
    }

    /// <summary>
    /// 子要素を追加する (the child keeps its world pose when _worldPositionStays is true)
    /// </summary>
    public static void SetParent(this GameObject _self, GameObject _child, bool _worldPositionStays)
    {
        _child.transform.SetParent(_self.transform, _worldPositionStays);
    }
}

/// <summary>
/// Componentの拡張メソッドを一元管理するクラス
/// </summary>
public static class ComponentExtensions
{
    /// <summary>
    /// 自身が持つ子要素をGameObject[]で取得する
    /// </summary>
    public static GameObject[] GetAllChildren(this Component _self, bool _includeInactive = false)
    {
        // Same as the GameObject version, measured from the component's own transform.
        return _self.GetComponentsInChildren<Transform>(_includeInactive).Where(c => c != _self.transform).Select(c => c.gameObject).ToArray();
    }
}

/// <summary>
/// NGUIの型の拡張メソッドを一元管理するクラス
/// </summary>
public static class NGUIExtensions
{
    /// <summary>
    /// 自身をピクセルパーフェクトに見える状態にする(≒ 拡縮をなくす)
    /// </summary>
    public static UI2DSprite Snap(this UI2DSprite _self)
    {
        // Returns the same instance so calls can be chained.
        _self.MakePixelPerfect();
        return _self;
    }

    /// <summary>
    /// 自身をピクセルパーフェクトに見える状態にする(≒ 拡縮をなくす)
    /// </summary>
    public static UITexture Snap(this UITexture _self)
    {
        _self.MakePixelPerfect();
        return _self;
    }
}

public static class ColorExtensions
{
    /// <summary>
    /// 輝度を1.5倍する
    /// </summary>
    public static Color Brighter(this Color self)
    {
        // RGB is not clamped, so 0.8 becomes 1.2; alpha is unchanged.
        return self = self * new Vector4(1.5f, 1.5f, 1.5f, 1.0f);
    }

    /// <summary>
    /// 輝度を0.5倍する
    /// </summary>
    public static Color Darker(this Color self)
    {
        // RGB is halved (0.8 becomes 0.4); alpha is unchanged.
        return self = self * new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
    }
}
