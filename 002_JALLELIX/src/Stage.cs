/*
 * Holds per-stage camera placement set in the inspector: distance to the stage, a Y offset and a
 * sideways rotation amount, each limited by its Range.
 */
using UnityEngine;
namespace JALLELIX
{
public class Stage : BattleBehaviour 
{
    [Header("ステージとカメラの距離")]
    [SerializeField][Range( 0.0f , 1000.0f )] private float distanceBetweenStage = 8.0f;
    
    [Header("カメラのY方向オフセット")]
    [SerializeField][Range( 0.0f , 100.0f)] private float offsetY = 2.5f;

    [Header("カメラの横回転量")]
    [SerializeField][Range( 0.0f , 180.0f )] private float amountOfCamera = 30.0f;

    public float DistanceBetweenStage { get { return distanceBetweenStage;} }
    public float AmountOfCamera { get { return amountOfCamera; } }
    public float OffsetY { get { return offsetY; } }
}
}
