/*
 * Wraps the required UIWidget, keeping color and depth in serialized fields while size and alpha
 * go straight to the UIWidget. UpdateParam records the transform and color as start values;
 * position and scale tasks offset from these values, and Relocate restores them.
 */
using UnityEngine;

namespace JALLELIX
{
	[RequireComponent(typeof(UIWidget))]
	public class Widget : JallelixBehaviour, IBaseProperty, INameObjectProperty {
		[SerializeField,Header("WidgetSetting")]
		int nameID;
		[SerializeField]
		int depth;
		[SerializeField]
		Color color;

		/// <summary>
		/// ウィジェットの生成時位置
		/// </summary>
		/// <value>The initial position.</value>
		public Vector3 InitialPosition {
			get;
			private set;
		}

		/// <summary>
		/// ウィジェットの生成時回転値
		/// </summary>
		/// <value>The initial rotate.</value>
		public Quaternion InitialRotate {
			get;
			private set;
		}

		/// <summary>
		/// ウィジェットの生成時サイズ
		/// </summary>
		/// <value>The initial scale.</value>
		public Vector3 InitialScale {
			get;
			private set;
		}

		/// <summary>
		/// ウィジェットの生成時色
		/// </summary>
		/// <value>The initial color.</value>
		public Color InitialColor {
			get;
			private set;
		}

		UIWidget uiWidget;

		public int NameID
		{
			set { nameID = value; }
			get { return nameID; }
		}

		UIWidget WidgetProperty 
		{
			// Caches the UIWidget on first use; RequireComponent keeps one present on the object.
			get { return uiWidget ?? (uiWidget = gameObject.GetComponent<UIWidget>()); } 
		}

		public int Width 
		{
			set { 
				WidgetProperty.width = value; 
			}
			get { return WidgetProperty.width; }
		}

		public int Height 
		{
			set { WidgetProperty.height = value; }
			get { return WidgetProperty.height; }
		}

		// 各拡張色を対象
		public Color Color
		{
			set { 
				color = value;
				WidgetProperty.color = value;
			}
			// Returns the cached field, so a color set directly on the UIWidget is not seen here
			// until UpdateParamWidget copies it in.
			get { return color; }
		}

		// 各拡張色のアルファ値を対象
		public float Alpha
		{
			set { 
				WidgetProperty.alpha = value; 
			}
			// Alpha has no cached field and always reads and writes the UIWidget.
			get { return WidgetProperty.alpha; }
		}

		public int Depth {
			set { 
				depth = value;
				WidgetProperty.depth = value;
			}
			get { return depth; }
		}

		/// <summary>
		/// アップデートパラメータ
		/// </summary>
		public virtual void UpdateParam()
		{
			UpdateParamWidget();
		}

		#region IBaseProperty implementation

		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Start ()
		{
			base.Start ();
		}

		protected override void Update ()
		{
		}

		/// <summary>
		/// 再配置 リセット
		/// </summary>
		public void Relocate() {
			this.gameObject.transform.localPosition = this.InitialPosition;
			this.gameObject.transform.localRotation = this.InitialRotate;
			this.gameObject.transform.localScale = this.InitialScale;
			this.Color = this.InitialColor;
		}

		/// <summary>
		/// ウィジェットのパラメータアップデート
		/// </summary>
		public void UpdateParamWidget() {
			InitialPosition = this.gameObject.transform.localPosition;
			InitialRotate = this.gameObject.transform.localRotation;
			InitialScale = this.gameObject.transform.localScale;
			// Reading through WidgetProperty also fills the uiWidget cache that the following
			// lines use directly, so those lines must stay below this one.
			InitialColor = WidgetProperty.color;

			// Pushes the serialized depth into the UIWidget, while width, height and color flow
			// the other way, from the UIWidget into this wrapper.
			Depth = depth;
			Width = uiWidget.width;
			Height = uiWidget.height;
			Color = uiWidget.color;
		}

		/// <summary>
		/// ウィジェットのアルファ値変更
		/// </summary>
		/// <param name="alpha">Alpha.</param>
		public void SetAlpha(float alpha) {
			// Named to match the onupdate message that AlphaTo's tween sends each frame.
			Alpha = alpha;
		}
		
		#endregion
	}
}
