/*
 * Serves as the base for objects that react to taps. RequireComponent makes Unity add a Collider
 * when a subclass is attached to an object without one. The five handlers for down, move, up, hold
 * and cancel are empty virtuals, so a subclass overrides only the events it needs. Each handler
 * takes TapData by ref, so an override can change the caller's own variable. Priority and LongHold
 * are read-only views of values set in the Inspector.
 */
using UnityEngine;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// オブジェクトがタップされたときのイベントを受け取るBehaviourの基底クラス
	/// Colliderが必要なので、子クラスがもっていない場合は追加する
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public abstract class JallelixTapBehaviour : JallelixBehaviour
	{
		// タップ優先順位
		[Header("タップ優先順位")]
		[SerializeField]
		private	int			priority = 10;

		// 長押し対応  0指定で長押し判定なし
		[Header("長押し対応  0指定で長押し判定なし")]
		[SerializeField, Range(0.0f, 5.0f)]
		private	float		longHold = 1.0f;

		//============================================================
		// プロパティ
		//============================================================
		public int		Priority { get { return priority; } }
		/// <summary>
		/// Range only limits the slider in the Inspector, and the getter returns the serialized
		/// value unchanged, so a value outside 0 to 5 stored in scene data passes through as is.
		/// </summary>
		public float	LongHold { get { return longHold; } }

		//============================================================
		// MonoBehaviour継承メソッドのオーバーライド
		//============================================================
		protected override void	Awake()		{}
		/// <summary>
		/// These empty overrides replace the JallelixBehaviour versions, so the base Awake, Start
		/// and Update never run for tap objects unless a subclass calls them.
		/// </summary>
		protected override void	Start()		{}
		protected override void	Update()	{}


		//============================================================
		// 公開メソッド
		//============================================================
		// タップ開始
		//------------------------------------------------------------
		public	virtual	void	OnTapDown( ref TapData _tap_data )	{}

		//------------------------------------------------------------
		// タップ開始後、移動
		//------------------------------------------------------------
		public	virtual	void	OnTapMoved( ref TapData _tap_data )	{}

		//------------------------------------------------------------
		// タップ終了
		//------------------------------------------------------------
		public	virtual	void	OnTapUp( ref TapData _tap_data )	{}

		//------------------------------------------------------------
		// 長押し
		//------------------------------------------------------------
		public	virtual	void	OnTapHold( ref TapData _tap_data )	{}

		//------------------------------------------------------------
		// タップキャンセル
		//------------------------------------------------------------
		public	virtual	void	OnTapCancel( ref TapData _tap_data ){}
	}
}
