using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// タップ対象のカメラ。
	/// </summary>
	public class TapTargetCamera : JallelixBehaviour
	{
		/// <summary>
		/// タップ判定するレイヤー。
		/// </summary>
		public LayerNameExt layerMask;

		/// <summary>
		/// プライオリティー。
		/// </summary>
		public int priority = 10;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake()
		{
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected override void Start()
		{
			// タップマネージャに登録
			SingletonMonoBehaviour<TapManager>.Instance.AddCamera(this);
			// Registration happens once in Start; the component is then disabled because its
			// Update has no work.
			enabled = false;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected override void Update()
		{
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		protected override void OnDestroy()
		{
			// The manager can already be destroyed at teardown, so its absence is checked before
			// unregistering.
			if( SingletonMonoBehaviour<TapManager>.Instance != null )
			{
				SingletonMonoBehaviour<TapManager>.Instance.RemoveCamera(this);
			}
		}
	}
}
