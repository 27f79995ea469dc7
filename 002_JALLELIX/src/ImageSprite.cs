using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// GUIクラス
	/// </summary>
	[RequireComponent(typeof(UISprite))]
	public class ImageSprite : Widget, IUISpriteProperty
	{
		/// <summary>
		/// スプライト
		/// </summary>
		public UISprite Sprite { get; set; }
		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			// Caches the UISprite at wake-up so Sprite is set before Start; RequireComponent
			// ensures the component exists.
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
		{}
		/// <summary>
		/// パラメータを更新
		/// </summary>
		public override void UpdateParam()
		{
			base.UpdateParam();
			//スプライトパラメータを更新
			Sprite = gameObject.GetComponent<UISprite>();
		}
	}
}
