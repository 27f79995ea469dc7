/*
 * Static helpers that parent one GameObject under another, copying the parent's layer and setting
 * local position and scale, and that map the running platform to a folder name. Both
 * CreateUISprite overloads return null without using their arguments.
 */
using UnityEngine;

public class Utility {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Utility() { }

    public static UISprite CreateUISprite(ref GameObject _target, string _atlasPath, string _spriteName)
    {
        return null;
    }
    public static UISprite CreateUISprite(ref UISprite uiSprite, string _atlasPath, string _spriteName)
    {
        return null;
    }

    /// <summary>
    /// 親と子、親を基準に指定したPositionとScaleをセットする
    /// </summary>
    /// <param name="_parent">親</param>
    /// <param name="_child">子</param>
    public static void SetParent(GameObject _parent, GameObject _child)
    {
        // Places the child at the parent's origin with unit scale.
        SetParent(_parent, _child, Vector3.zero, Vector3.one);
    }

    /// <summary>
    /// 親と子、親を基準に指定したPositionとScaleをセットする(オーバーロード)
    /// </summary>
    /// <param name="_parent">親.</param>
    /// <param name="_child">子.</param>
    /// <param name="_pos">位置.</param>
    /// <param name="_scale">拡縮.</param>
    public static void SetParent(GameObject _parent, GameObject _child, Vector3 _pos, Vector3 _scale)
    {
        // The one-argument SetParent keeps the child's world position, but the localPosition and
        // localScale writes below replace it, so only the given values remain.
        _child.transform.SetParent(_parent.transform);
        // レイヤー変更
        _child.layer = _parent.layer;
        _child.transform.localPosition = _pos;
        _child.transform.localScale = _scale;
    }

    /// <summary>
    /// プラットフォームのフォルダ名を取得する
    /// -- Unity5.0から使用不可（ランタイムプラットフォーム取得に使えないため）--
    /// </summary>
    /// <returns>使用するプラットフォームのフォルダ名</returns>
    public static string GetPlatformFolderName()
    {
        string name = string.Empty;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                name = "Android";
                break;
            case RuntimePlatform.IPhonePlayer:
                name = "iOS";
                break;
            // Both web player platforms share one folder name; a platform not listed returns null,
            // not the empty starting value.
            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                name = "WebPlayer";
                break;
            case RuntimePlatform.WindowsPlayer:
                name = "Windows";
                break;
            case RuntimePlatform.OSXPlayer:
                name = "OSX";
                break;
            default:
                return null;
        }

        return name;
    }
}
