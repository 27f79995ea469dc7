using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// GUIクラス
	/// </summary>
	public class ImageTexture : Widget, IUITextureProperty
	{
		private UITexture uiTexture;
		/// <summary>
		/// テクスチャ
		/// </summary>
		public Texture Texture 
		{
			get { return UITexture.mainTexture; }
			set { UITexture.mainTexture = value;}
		}
		/// <summary>
		/// UVの表示矩形
		/// </summary>
		public Rect UvRect
		{
			get { return UITexture.uvRect; }
			set { UITexture.uvRect = value; }
		}

		/// <summary>
		/// Looked up once and kept; there is no RequireComponent for UITexture, so Texture and
		/// UvRect need one on this object.
		/// </summary>
		private UITexture UITexture
		{
			get { return uiTexture ?? (uiTexture = gameObject.GetComponent<UITexture>()); }
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// Runs UpdateParam at wake-up, before any Start.
			UpdateParam();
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
			//テクスチャパラメータを更新
			Texture = UITexture.mainTexture;
		}
	}
}
