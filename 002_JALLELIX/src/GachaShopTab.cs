/*
 * One tab of the gacha shop. It reports taps by ID through the callback given to Initialize. It
 * shows whether it is selected through its star, decoration, label style and sprite depth. A
 * selected tab turns its own button off, so only unselected tabs can be tapped.
 */
using UnityEngine;

namespace JALLELIX
{
	public class GachaShopTab : JallelixBehaviour {
		[SerializeField, Header("タブ自身スプライト")]
		private UISprite tabSprite;
		[SerializeField, Header("星オブジェクト")]
		private GameObject startObj;
		[SerializeField, Header("タイトルラベル")]
		private UILabel titleLabel;
		[SerializeField, Header("飾りオブジェクト")]
		private GameObject bgObject;
		[SerializeField, Header("ボタン")]
		private UISpriteButton button;
		[SerializeField, Header("ID")]
		private int id;

		private bool selectedFlg = false;

		private System.Action<int, bool> callback;

		/// <summary>
		/// 選択されているかのフラグ
		/// </summary>
		/// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
		public bool Selected{
			// When selected, the star and decoration are shown, the active font size and colour
			// are used, and the button is off. When unselected, each of these is reversed.
			set{
				this.selectedFlg = value;
				if( this.selectedFlg ){
					this.startObj.SetActive( true );
					this.bgObject.SetActive( true );
					this.titleLabel.fontSize = this.activeFontSize;
					this.titleLabel.color = this.activeFontColor;
					this.button.Enable = false;
				}else{
					this.startObj.SetActive( false );
					this.bgObject.SetActive( false );
					this.titleLabel.fontSize = this.nonActiveFontSize;
					this.titleLabel.color = this.nonActiveFontColor;
					this.button.Enable = true;
				}
			}
		}

		/// <summary>
		/// ID
		/// </summary>
		/// <value>The ID.</value>
		public int ID{
			get{
				return this.id;
			}
			set{
				this.id = value;
			}
		}

		/// <summary>
		/// Depth
		/// </summary>
		/// <value>The depth.</value>
		public int Depth{
			get{
				return this.tabSprite.depth;
			}
			set{
				this.tabSprite.depth = value;
			}
		}

		/// <summary>
		/// Awake
		/// </summary>
		protected override void Awake () {
			// Taps that arrive before Initialize find no callback and are dropped.
			this.button.SetTapEvent( this.OnTapedTab );
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="_id">_id.</param>
		/// <param name="_callback">_callback.</param>
		public void Initialize( int _id, System.Action<int,bool> _callback = null ){
			this.ID = _id;
			this.callback = _callback;
		}

		/// <summary>
		/// Label styles and the depth base read by Selected and SetDepth, set in the inspector.
		/// </summary>
		[SerializeField, Header("アクティブフォントサイズ")]
		int activeFontSize = 36;
		[SerializeField, Header("非アクティブフォントサイズ")]
		int nonActiveFontSize = 30;
		[SerializeField, Header("アクティブカラー")]
		Color activeFontColor = new Color(1.0f,1.0f,1.0f,1.0f);
		[SerializeField, Header("非アクティブカラー")]
		Color nonActiveFontColor = new Color(0.5f,0.5f,0.5f,1.0f);
		[SerializeField, Header("アクティブ時のタブdepth")]
		int activeDepth = 15;

		/// <summary>
		/// タブが押された時の挙動
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void OnTapedTab( GameObject sender ){
			if( null != this.callback ){
				// Passes false as the force flag, so GachaTabControll.Select ignores the tap while
				// that controller is disabled.
				this.callback( this.ID, false);
			}
		}

		/// <summary>
		/// 選択されてるインデックスとの差分で深さ設定
		/// </summary>
		public void SetDepth( int selectedId ){
			// Depth drops by one for each step away from the selected tab. With activeDepth 15,
			// the selected tab gets 15 and a tab two away gets 13, so nearer tabs draw above
			// farther ones.
			this.tabSprite.depth = (this.activeDepth - Mathf.Abs(this.ID - selectedId));
		}
	}
}
