/// <summary>
/// Unityレイヤー名ビットマスク
/// </summary>
public enum MaskLayerName
{
	/// <summary>
	/// One bit per member in declaration order, from 1 &lt;&lt; 0 up to Dialog at 1 &lt;&lt; 17 =
	/// 131072, so members can be OR-combined.
	/// </summary>
	Default					= 1 << 0,
	TransparentFX			= 1 << 1,
	IgnoreRaycast			= 1 << 2,
	Water					= 1 << 3,
	UI						= 1 << 4,
	UIRoot					= 1 << 5,
	Slingshot				= 1 << 6,
	Pin						= 1 << 7,
	Bullet					= 1 << 8,
	Stage					= 1 << 9,
	Sling					= 1 << 10,
	Ascension				= 1 << 11,
    Effect					= 1 << 12,
	Present					= 1 << 13,
	RigidbodyInvalid		= 1 << 14,
	NoEntityCollider		= 1 << 15,
	Fade					= 1 << 16,
	Dialog					= 1 << 17
}
