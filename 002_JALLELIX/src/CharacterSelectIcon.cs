/*
 * Represents one selectable member icon. Initialize stores the icon's list key and member ID,
 * builds its off and on sprite names from the ID padded to three digits, and keeps the
 * controller's callback. A tap fades the screen out and then passes the key back to that callback.
 * Selected switches the button's enabled state, the TweenScale and the draw depth. Tappable
 * toggles the collider only on unselected icons, and Marked shows or hides an indicator object.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// アイコン情報取得
	/// </summary>
	public class CharacterSelectIcon : JallelixBehaviour {
		#region　定義
		/// <summary>
		/// 一覧での固有ID
		/// </summary>
		public int ID
		{
			get
			{
				return id;
			}
		}
		/// <summary>
		/// アイコンが選択されていないときの画像
		/// </summary>
		[SerializeField]
		[Header ("デフォルトアイコン画像")]
		private string defaultIconName = string.Empty;
		/// <summary>
		/// 選択されているときの画像
		/// </summary>
		[SerializeField]
		[Header ("選択時アイコン画像")]
		private string selectedIconName = string.Empty;
		/// <summary>
		/// アイコンのメンバーID
		/// </summary>
		public int MemberID
		{
			get
			{
				return memberId;
			}
		}
		/// <summary>
		/// 反応可否設定
		/// </summary>
		public bool Tappable 
		{
			set
			{
				// The selected icon's collider is left as it is, and its button is already
				// disabled through Selected.
				if (selected == false)
				{
					gameObject.GetComponent<UnityEngine.BoxCollider2D>().enabled = value;
				}
			}
		}
		/// <summary>
		/// 選択状態
		/// </summary>
		public bool Selected
		{
			get 
			{
				return selected;
			}
			set
			{
				// 現在指定しているキャラを選択状態にして他を解除状態にする
				selected = value;
				UISpriteButton button = gameObject.GetComponent<UISpriteButton>();
				if(selected == false)
				{
					button.SetEnable();
					gameObject.GetComponent<TweenScale>().enabled = false;
					gameObject.GetComponent<UISprite>().depth = 200;
				}
				else
				{
					button.SetDisable();
					gameObject.GetComponent<TweenScale>().enabled = true;
					// Depth 210 draws the selected icon above its neighbours at 200.
					gameObject.GetComponent<UISprite>().depth = 210;
				}
				var sprite = gameObject.GetComponent<UISprite>();
				// MakePixelPerfect resizes the widget to its sprite's native size after the state
				// change.
				sprite.MakePixelPerfect();
			}
		}
		/// <summary>
		/// 未確認情報ありのマーク表示フラグ
		/// </summary>
		public bool Marked
		{
			get
			{
				// The mark state is read from markObj's own active flag, with no separate field.
				return markObj.activeSelf;
			}
			set
			{
				if(value == true)
				{
					markObj.SetActive(true);
				}
				else
				{
					markObj.SetActive(false);
				}
			}
		}
		#endregion
		/// <summary>
		/// 一覧での固有ID
		/// </summary>
		[SerializeField]
		[Header ("ID")]
		private int id;
		// データの管理はCharacterSelectControllが行うため、ここで持たせるのはアイコンの情報のみ（ボタン対象のデータはコントローラにしか持たせない）
		/// <summary>
		/// アイコンのメンバーID
		/// </summary>
		[SerializeField]
		[Header ("メンバーID")]
		private int memberId;
		/// <summary>
		/// 選択フラグ
		/// </summary>
		[SerializeField]
		[Header ("選択状態")]
		private bool selected;
		/// <summary>
		/// 未確認情報ありのアイコンオブジェクト
		/// </summary>
		[SerializeField]
		[Header ("達成済みアイコン")]
		private GameObject markObj;
		/// <summary>
		/// コールバック
		/// </summary>
		private Action<int> callback;

		#region 初期化
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="_id">一覧での固有ID</param>
		/// <param name="_memberId">メンバーID</param>
		/// <param name="_callback">コールバック</param>
		public void Initialize( int _id, int _memberId, Action<int> _callback = null )
		{
			id = _id;
			memberId = _memberId;
			// For memberId 7 this gives "Memberselect_icon_007_off" and
			// "Memberselect_icon_007_on"; IDs of four or more digits are not padded.
			defaultIconName = "Memberselect_icon_" + memberId.ToString("D3") + "_off";
			selectedIconName = "Memberselect_icon_" + memberId.ToString("D3") + "_on";
			gameObject.GetComponent<UISpriteButton>().SetSpriteNames(defaultIconName,string.Empty,selectedIconName);
			var sprite = gameObject.GetComponent<UISprite>();
			sprite.depth = 200;
			// With a null callback, a tap still triggers the fade-out, but nothing runs after it.
			callback = _callback;
		}
		#endregion

		protected override void Awake ()
		{
			// ボタンイベント設定
			UISpriteButton button = gameObject.GetComponent<UISpriteButton>();
			// The tap handler is registered once here, and the button's own scale animation is
			// turned off.
			button.SetTapEvent(Select);
			button.IsAnimationScale = false;
		}
		/// <summary>
		/// アイコンがタップされたら関連付けられたメンバーを表示するようにする
		/// </summary>
		/// <param name="obj">ボタンObject</param>
		public void Select (GameObject sender)
		{
			// フェード中は操作を受け付けない
			if (GameManager.Instance.IsFade() == true || GameManager.Instance.IsFadeOut() == true) 
			{
				// Taps during any fade are ignored, so a selection cannot be queued twice.
				return;
			}

			// 黒背景の表示とアニメーション完了後に実行する処理
			GameManager.Instance.FadeOut( () => 
				{
					if (callback != null) 
					{
						callback (ID);
					}
				});
		}

		/// <summary>
		/// 表示位置、サイズ、画像の変更
		/// </summary>
		/// <param name="size"></param>
		/// <param name="pos"></param>
		/// <param name="flg"></param>
		public void SetParam(int size, Vector3 pos, bool flg)
		{
			// Makes the sprite a square of the given size; flg chooses the on or off sprite name,
			// and both names are empty until Initialize has run.
			var sprite = gameObject.GetComponent<UISprite>();
			sprite.width = size;
			sprite.height = size;
			gameObject.transform.localPosition = pos;
			if (flg == false)
			{
				sprite.spriteName = defaultIconName;
			} 
			else
			{
				sprite.spriteName = selectedIconName;
			}
		}
	}
}
