/// <summary>
/// Unityレイヤー名定義
/// </summary>
public static class LayerName
{
	/// <summary>
	/// Unity layer indexes in the range 0 to 31. Several indexes, such as 3, 6, 7, 10 to 14 and 24
	/// to 28, have no constant here.
	/// </summary>
	public const int Default						= 0;
	public const int TransparentFX					= 1;
	public const int IgnoreRaycast					= 2;
	public const int Water							= 4;
	public const int UI								= 5;
	public const int UIRoot							= 8;
	public const int Slingshot						= 9;
	public const int Pin							= 15;
	public const int Bullet							= 16;
	public const int Stage							= 17;
	public const int Sling							= 18;
	public const int Ascension						= 19;
    public const int Effect							= 20;
	public const int Present						= 21;
	public const int RigidbodyInvalid				= 22;
	public const int NoEntityCollider				= 23;
	/// <summary>
	/// Fade 29 and Dialog 30 sit near the top of the range. DialogMask, 1 &lt;&lt; 30 = 1073741824,
	/// still fits in a positive int.
	/// </summary>
	public const int Fade							= 29;
	public const int Dialog							= 30;

	/// <summary>
	/// Each mask sets the single bit for its layer, and masks combine with |. Pin is 15, so PinMask
	/// is 32768, and PinMask | BulletMask is 32768 + 65536 = 98304.
	/// </summary>
	public const int DefaultMask					= 1 << Default;
	public const int TransparentFXMask				= 1 << TransparentFX;
	public const int IgnoreRaycastMask				= 1 << IgnoreRaycast;
	public const int WaterMask						= 1 << Water;
	public const int UIMask							= 1 << UI;
	public const int UIRootMask						= 1 << UIRoot;
	public const int SlingshotMask					= 1 << Slingshot;
	public const int PinMask						= 1 << Pin;
	public const int BulletMask						= 1 << Bullet;
	public const int StageMask						= 1 << Stage;
	public const int SlingMask						= 1 << Sling;
	public const int AscensionMask					= 1 << Ascension;
    public const int EffectMask						= 1 << Effect;
	public const int PresentMask					= 1 << Present;
	public const int RigidbodyInvalidMask			= 1 << RigidbodyInvalid;
	public const int NoEntityColliderMask			= 1 << NoEntityCollider;
	public const int FadeMask						= 1 << Fade;
	public const int DialogMask						= 1 << Dialog;
}
