using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// GUIクラス
	/// </summary>
	public class ImageUI2DSprite : Widget, IUI2DSpriteProperty
	{
		private UI2DSprite ui2dSprite;
		/// <summary>
		/// スプライト
		/// </summary>
		public Sprite Sprite 
		{
			get { return UI2DSprite.sprite2D; }
			set { UI2DSprite.sprite2D = value;}
		}


		private UI2DSprite UI2DSprite
		{
			// Looked up once and kept; Sprite needs a UI2DSprite on this object.
			get { return ui2dSprite ?? (ui2dSprite = gameObject.GetComponent<UI2DSprite>()); }
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Awake()
		{
			// Unlike ImageSprite, this does not call UpdateParam; subclasses such as
			// ImageUI2DSpriteButton call it themselves.
			base.Awake();
		}
		/// <summary>
		/// 初回の更新前処理
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}
		/// <summary>
		/// 更新処理
		/// </summary>
		protected override void Update()
		{
		}
		/// <summary>
		/// パラメータを更新
		/// </summary>
		public override void UpdateParam()
		{
			base.UpdateParam();
			//スプライトパラメータを更新
			Sprite = gameObject.GetComponent<UI2DSprite>().sprite2D;
		}
	}
}
