/*
 * Holds inspector-editable stage configuration as plain serializable data: a list of per-block
 * placement records, a list of per-group colour rate sets, and reset, camera, scale and
 * hit-multiplier values. Nothing here acts at runtime, since Start is empty; other components read
 * these fields.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BlockSetupInfo
{
    public Vector3 Position;
    public Vector3 Rotation;
    /// <summary>
    /// BuildingBlock.Relocation copies this scale onto the block and swaps an all-zero value for
    /// (1,1,1).
    /// </summary>
    public Vector3 Scale;
    public string PrefabName;
    /// <summary>
    /// A plain int; nothing in this class checks it against the Groups list.
    /// </summary>
    public int AttributeGroup;
    public JALLELIX.AttributeType Alignment;
    public string BlockName;
}

[System.Serializable]
public class BlockAttributeGroup
{
    public float RateRed;
    public float RateBule;
    public float RateGreen;
    public float RateYellow;
    public float RatePurple;
}

public class BlockSetup : MonoBehaviour {

    [Header("ブロックのリセット数")]
    public int ResetNum;

    [Header("リセットターン数")]
    public int ResetTurnNum = 4;

    [Header("カメラ設定")]
    public float trackDistanceMin = 7;
    public float trackDistanceMax = 15;

    [Header("ステージのスケール")]
    public float StageScale = 1f;

    [Header("強属性に当たった場合の衝撃倍率")]
    public float StrongHitRate = 3f;

    [Header("強属性以外に当たった場合の衝撃倍率")]
    public float NotStrongHitRate = 1f;

    [Header("配置用のステージ指定")]
    public string BlockSetupStageName = "stage_00";

    [Header("ブロック配置情報")]
    public List<BlockSetupInfo> Blocks = new List<BlockSetupInfo>();

    [Header("確率グループ情報")]
    public List<BlockAttributeGroup> Groups = new List<BlockAttributeGroup>();

	void Start () {
	
	}
}
