/*
 * Holds designer-tuned adventure presentation values as a ScriptableObject asset: fade colours,
 * location post placement and timing, character slot indices and positions, text box motion, icon
 * sprite names and zoom settings. The indexed getters return a fallback value when the index is
 * past the end of the list, so scripts may pass slot numbers beyond what the asset defines.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdventureScriptsSetting : ScriptableObject
{
	[Header("フェードイン/アウトカラー指定")]
	[SerializeField] private List<Color> fadeColor;
	/// <summary>
	/// Only this getter also accepts an unassigned list. A null list or an out-of-range index
	/// returns black; for example, index 3 with two colours gives Color.black.
	/// </summary>
	public Color GetFadeColor(int _index)
	{
		if(null != fadeColor && fadeColor.Count > _index)
			return fadeColor[_index];
		else
			return Color.black;
	}
	
    [Header("ポストの初期座標")]
	[SerializeField] private Vector3 postPos = Vector3.zero;
	public Vector3 PostPos{get{ return postPos;}}
    [SerializeField] [Header("ポストインの時間")]private float postInTime;
    public float PostInTime{ get{ return postInTime;}}
    [SerializeField] [Header("ポストアウトの時間")]private float postOutTime;
    public float PostOutTime{ get{ return postOutTime;}}

    [Header("Live2DキャラGameObjectリスト")]
	[SerializeField] private List<int> live2DObjectIndex;
	/// <summary>
	/// The index must be non-negative, because the test only checks the upper end. A result of -1
	/// marks a slot the asset does not define.
	/// </summary>
	public int GetLive2DObjectIndex(int _index)
	{
		if(live2DObjectIndex.Count > _index)
			return live2DObjectIndex[_index];
		else
			return -1;
	}

	[SerializeField] [Header("NGUIキャラGameObjectリスト")]private List<int> nguiObjectIndex;
	public int GetNguiObjectIndex(int _index)
	{
		if(nguiObjectIndex.Count > _index)
			return nguiObjectIndex[_index];
		else
			return -1;
	}

	[Header("キャラクター立ち位置")]
	[SerializeField] private List<Vector3> charaBasePosition;
	/// <summary>
	/// An out-of-range slot gives the world origin, so a character with a missing position is
	/// placed at Vector3.zero.
	/// </summary>
	public Vector3 GetCharaBasePosition(int _index)
	{
		if(charaBasePosition.Count > _index)
			return charaBasePosition[_index];
		else
			return Vector3.zero;
	}

    [SerializeField] [Header("キャラクターフェードイン/アウト時間")]
	private float charaFadeTime;
	public float CharaFadeTime{ get{ return charaFadeTime;}}

	[Header("テキストボックスの画面外座標")]
	[SerializeField] private Vector3 textBoxOutPos = Vector3.zero;
	public Vector3 TextBoxOutPos{ get{ return textBoxOutPos;}}

	[Header("テキストボックスの移動時間")]
	[SerializeField] private float textBoxMoveTime;
	public float TextBoxMoveTime{ get{ return textBoxMoveTime;}}

	[Header("ON時のアイコンスプライト名")]
	[SerializeField] private List<string> modelIconOn;
	/// <summary>
	/// Slots past the end return an empty string, and GetModelIconOff follows the same rule.
	/// </summary>
	public string GetModelIconOn(int _index)
	{
		if(modelIconOn.Count > _index)
			return modelIconOn[_index];
		else
			return string.Empty;
	}
	[Header("OFF時のアイコンスプライト名")]
	[SerializeField] private List<string> modelIconOff;
	public string GetModelIconOff(int _index)
	{
		if(modelIconOff.Count > _index)
			return modelIconOff[_index];
		else
			return string.Empty;
	}

	[SerializeField] [Header("TTSズームの拡大率")]private float ttsZoomScale = 2f;
	public float TTSZoomScale{ get{ return ttsZoomScale;}}
	[Header("TTSズームのアニメーション時間")][SerializeField]private float ttsZoomDuration = 0.25f;
	public float TTSZoomDuration{ get{ return ttsZoomDuration;}}
	[SerializeField] [Header("TTSズームのアニメーションカーブ")]private AnimationCurve ttsZoomCurrve;
	public AnimationCurve TTSZoomCurve{ get{ return ttsZoomCurrve;}}

	[Header("TTSのタイムリミット")]
	[SerializeField] private float ttsTimeLimit = 3f;
	public float TTSTimeLimit{ get{ return ttsTimeLimit;}}
	[Header("TTSのVFXスケール")]
	[SerializeField] private float ttsVfxScale = 1f;
	public float TTSVfxScale{ get{ return ttsVfxScale;}}
}
