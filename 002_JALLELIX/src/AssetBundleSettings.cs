/*
 * ScriptableObject asset with one flag telling whether bundle data is in StreamingAssets.
 */
using UnityEngine;

public class AssetBundleSettings : ScriptableObject
{
	// streamingasset上にデータが配置してあるかどうか
	public bool StreamingAssets;
}
