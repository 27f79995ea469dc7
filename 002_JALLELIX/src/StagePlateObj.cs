/*
 * One stage plate in a scrolling list. It shows as many stars as the stage's difficulty, the
 * stamina cost, the name, and a Clear, New or Excellent mark chosen from the stage status. The
 * public SetParam stores the Data.Stage, passes its fields to the private SetParam, and enables
 * the plate's button only when a callback is given. A tap records the stage as the player's
 * selected stage and passes it to the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// スクローラブル：スクロールするステージプレートと、コールバック
	/// </summary>
	public class StagePlateObj : JallelixBehaviour 
	{
		/// <summary>
		/// Values come from casting stageData.Status; NOT_OPEN and any value not listed match no
		/// case in the mark switch, so the marks keep whatever state they already had.
		/// </summary>
		public enum STATE : int
		{
			NOT_OPEN = 0,
			NEW = 1,
			NONE,
			CLEAR = 9,
			EXCELLENT = 10,
		}

		// 内部用処理ステップ
		enum STEP : int
		{
			INIT = 0,		// 初期化
			IN_ANIM,		// 展開アニメ
			WAIT,			// 待機
			OUT_ANIM,		// 収束アニメ	
			END,			// 終了
		}

		// ID
		[SerializeField]
		[HeaderAttribute("ID")]
		private int id;

		// ステージデータ
		private Data.Stage stageData;

		// ☆
		[HeaderAttribute("☆")]
		[SerializeField]
		private List<GameObject> starObjList;

		// スタミナ数値
		[HeaderAttribute("スタミナ数値")]
		[SerializeField]
		private UILabel staminaParamLabel;

		// ステージ名
		[SerializeField]
		[HeaderAttribute("ステージ名")]
		private UILabel stageNameLabel;

		// Clearマーク
		[SerializeField]
		[HeaderAttribute("Clearマーク")]
		private GameObject clearMarkObj;

		// Newマーク
		[HeaderAttribute("Newマーク")]
		[SerializeField]
		private GameObject newMarkObj;

		// Excellentマーク
		[HeaderAttribute("Excellentマーク")]
		[SerializeField]
		private GameObject excellentMarkObj;

		// ステージ選択時呼ばれるコールバック
		private System.Action<Data.Stage> callback;

		// ボタン
		[SerializeField]
		[HeaderAttribute("ボタン")]
		private UISpriteButton spriteButton;

		// ID
		public int ID 
		{
			get { return this.id; }
		}

		public Data.Stage StageData
		{
			get{return this.stageData;}
		}

		public int Stamina
		{
			get{return this.stageData.Data.use_stamina;}
		}

		// パラメータ設定
		public void SetParam(int _id,Data.Stage _data,System.Action<Data.Stage> _callback = null)
		{
			// ステージデータ取得
			this.stageData = _data;

			// ステージデータより反映
			SetParam(
				this.stageData.ID,
				this.stageData.Data.stage_id,
				this.stageData.Data.chapter_id,
				this.stageData.Data.stage_name,
				this.stageData.Data.use_stamina,
				this.stageData.Data.difficulty,
				(STATE)this.stageData.Status
			);

			// スプライトボタン登録
			this.spriteButton.SetTapEvent(this.OnStageButton);

			// コールバックがないなら選択不可能設定
			if(_callback != null)
			{
				this.callback = _callback;
				// Enable is set on the UISpriteButton of this object, while the tap event is
				// always registered on the spriteButton field.
				this.gameObject.GetComponent<UISpriteButton>().Enable = true;
			}
			else
			{
				this.gameObject.GetComponent<UISpriteButton>().Enable = false;
			}
		}

		// パラメータ設定
		private void SetParam(int _id,int _stageId,int _chapterId,string _title,int _stamina,int _starNum,STATE _state)
		{
			// The public overload passes stageData.ID here, so ID becomes the stage's own ID and
			// not the index the caller gave.
			this.id = _id;

			// ☆描画
			for(int i=0 ; i<this.starObjList.Count ; i++)
			{
				// Example: difficulty 3 with five star objects shows the first three and hides the
				// last two.
				if(i < _starNum)
				{
					this.starObjList[i].SetActive(true);
				}
				else
				{
					this.starObjList[i].SetActive(false);
				}
			}

			// スタミナ描画
			this.staminaParamLabel.text = _stamina.ToString();

			// 名前描画
			this.stageNameLabel.text = _title;

			// マーク表示
			switch(_state)
			{
				// Every case sets all three marks, so exactly one mark, or none for NONE, is
				// shown.
				case STATE.NONE:
					this.clearMarkObj.SetActive(false);
					this.newMarkObj.SetActive(false);
					this.excellentMarkObj.SetActive(false);
					break;
				case STATE.CLEAR:
					this.clearMarkObj.SetActive(true);
					this.newMarkObj.SetActive(false);
					this.excellentMarkObj.SetActive(false);
					break;
				case STATE.NEW:
					this.clearMarkObj.SetActive(false);
					this.newMarkObj.SetActive(true);
					this.excellentMarkObj.SetActive(false);
					break;
				case STATE.EXCELLENT:
					this.clearMarkObj.SetActive(false);
					this.newMarkObj.SetActive(false);
					this.excellentMarkObj.SetActive(true);
					break;
			}
		}

		// ステージボタン
		public void OnStageButton(GameObject sender)
		{
			// The selected ID is stored before the callback runs, so the callback can already read
			// it from the player.
			GameManager.Instance.Player.SelectedStageID = this.stageData.ID;
			callback.Invoke(this.stageData);
		}
	}
}
