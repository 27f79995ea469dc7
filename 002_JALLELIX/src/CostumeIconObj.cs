/*
 * Controls one costume icon. SetParam stores the index, costume record and ownership flag, picks
 * the sprite whose name is built from the record's icon number, and routes the button's tap and
 * hold to callbacks supplied by the owner. The worn state is held only by the active flag of the
 * worn mark: setting Wear shows or hides the mark and disables the button while worn, and IsWear
 * reads that flag back. CostumeID, UserCostumeID and CostumeName all read the stored record, so
 * SetParam must run before them.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 衣装アイコンオブジェクトを制御する.
	/// </summary>
	public class CostumeIconObj : JallelixBehaviour
	{

		/// <summary>
		/// ID.
		/// </summary>
		[SerializeField]
		[Header("ID")]
		private int index = 0;
		public int Index { get{ return this.index; } }

		/// <summary>
		/// アイコン絵.
		/// </summary>
		[SerializeField]
		[Header("アイコン絵")]
		private UISprite costumeSprite;

		/// <summary>
		/// ボタン.
		/// </summary>
		[SerializeField]
		[Header("ボタン")]
		private UISpriteButton spriteButton;

		/// <summary>
		/// 「着」マークオブジェクト.
		/// </summary>
		[SerializeField]
		[Header("「着」マーク")]
		private GameObject wearIcon;

		/// <summary>
		/// 衣装ID.
		/// </summary>
		public int CostumeID {
			// Returns the record's ID, which CostumeChangeControll compares with a member's
			// CostumeID to find the worn icon.
			get { return this.data.ID; }
		}
		public int UserCostumeID
		{
			get { return this.data.UserCostumeID; }
		}
		public string CostumeName
		{
			get { return this.data.Data.costume_name; }
		}


		/// <summary>
		/// 衣装テーブル.
		/// </summary>
		private Data.Costume data;

		/// <summary>
		/// 装着状態管理.
		/// </summary>
		public bool Wear
		{
			// One value sets two things: the worn mark is shown and the button is disabled, or the
			// mark is hidden and the button is enabled.
			set { this.wearIcon.SetActive(value);

				// 着ているものは押せなくする
				this.spriteButton.Enable = (value) ? false : true;
			}
		}
		public bool IsWear
		{
			// Reads the mark's own active flag, so it reflects the last Wear value even when a
			// parent is inactive.
			get { return this.wearIcon.activeSelf; }
		}

		/// <summary>
		/// 親のタップ時コールバック.
		/// </summary>
		private Action<GameObject> tapCallback;

		/// <summary>
		/// 親のホールド時コールバック.
		/// </summary>
		private Action<GameObject> holdCallback;

		/// <summary>
		/// 取得済みフラグ.
		/// </summary>
		[SerializeField]
		[Header("取得済みフラグ")]
		private bool isExist = true;
		public bool IsExist { get { return this.isExist; } }

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="_data">Data.</param>
		public void SetParam(
			int _id, Data.Costume _data,
			Action<GameObject> _tapCallback = null, Action<GameObject> _holdCallback = null, bool exist = false)
		{
			this.index = _id;
			this.data = _data;
			// The default here is false, so callers must pass exist explicitly to mark a costume
			// as owned.
			this.isExist = exist;

			// コスチュームアイコン設定
			int iconNo = this.data.Data.icon_id;
			// D3 pads to at least three digits, so icon_id 7 gives "costume_007" and 1234 gives
			// "costume_1234".
			string icon = "costume_" + string.Format("{0:D3}", iconNo);
			UIAtlas iconAtlas = SingletonMonoBehaviour<IconManager>.Instance.GetCostumeIconAtlas(icon);
			// When no atlas is found, the sprite keeps the prefab's atlas and sprite name, and
			// that name is what the button receives below.
			if ( iconAtlas != null )
			{
				this.costumeSprite.atlas = iconAtlas;
				this.costumeSprite.spriteName = icon;
			}

			// ボタン情報をセット
			this.tapCallback = _tapCallback;
			this.holdCallback = _holdCallback;

			// ボタンの状態を接続
			this.spriteButton.SetSpriteNames(this.costumeSprite.spriteName,
			                                  this.costumeSprite.spriteName,
			                                  this.costumeSprite.spriteName);
			// ボタンコールバック設定
			this.spriteButton.SetTapEvent(OnCostumeTap, null, OnCostumeHold);
		}

		/// <summary>
		/// ボタンのタップフック.
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void OnCostumeTap(GameObject sender)
		{
			// A tap is forwarded only when a callback was supplied; otherwise it is dropped.
			if (this.tapCallback != null) this.tapCallback(sender);
		}

		/// <summary>
		/// ボタンのホールドフック.
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void OnCostumeHold(GameObject sender)
		{
			// Holds are forwarded the same way. CostumeChangeControll passes null, so its icons
			// ignore holds.
			if (this.holdCallback != null) this.holdCallback(sender);
		}
	}
}
