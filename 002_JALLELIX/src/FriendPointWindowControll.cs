using UnityEngine;
using System.Collections;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// フレンドポイント画面制御クラス
	/// </summary>
	public class FriendPointWindowControll : JallelixBehaviour
	{
		/// <summary>
		/// 進行状況
		/// </summary>
		enum STEP
		{
			//無
			INIT,
			//背景出現中
			BG_APPEAR,
			//ポップアップウィンドウ出現中
			POPUP_APPEAR,
			//待機
			WAIT,
			//終了
			END,
		}

		[HeaderAttribute("ポップアップウィンドウのオブジェクト")]
		[SerializeField]
		private GameObject friendPopupObj;
		[HeaderAttribute("背景の黒バック")]
		[SerializeField]
		private GameObject blackBGObj;

		// シーン進行状態
		private STEP mStep;
		[SerializeField, HeaderAttribute("moveTime")]
		private float moveTime = 0.3f;


		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			// The backdrop animation must start here so the popup follows only after it finishes.
			base.Awake();
			//背景の出現開始
			AppearBG();
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		protected override void Update()
		{
			// Every step only breaks, so progress is driven entirely by the iTween completion
			// callbacks.
			switch (mStep) {
				//背景出現中
				case STEP.BG_APPEAR:
					break;
				//ポップアップ出現中
				case STEP.POPUP_APPEAR:
				//ボタン待ち
				case STEP.WAIT:
				//終了
				case STEP.END:
					break;
			}
		}


		/// <summary>
		/// 背景の出現開始
		/// </summary>
		private void AppearBG()
		{
			//アニメ
			Hashtable args = new Hashtable();
			args.Add("y", 0);
			args.Add("time", moveTime);
			args.Add("easetype", iTween.EaseType.easeOutExpo);
			args.Add("islocal", true);
			// iTween calls this method by name on oncompletetarget, so renaming EndBGAppear breaks
			// the chain to the popup.
			args.Add("oncomplete", "EndBGAppear");			// 完了時に呼ぶメソッド
			args.Add("oncompletetarget", gameObject);
			// ScaleFrom starts the black backdrop at zero height and grows it back to its current
			// scale, so the scene's scale is the end state.
			iTween.ScaleFrom(blackBGObj, args);
			//現状更新
			mStep = STEP.BG_APPEAR;
		}


		/// <summary>
		/// 背景の出現終了
		/// </summary>
		private void EndBGAppear()
		{
			//ポップアップ出現状態にする
			StartPopupAppear();
		}


		/// <summary>
		/// ポップアップウィンドウの出現開始
		/// </summary>
		private void StartPopupAppear()
		{
			//アニメ
			Hashtable args = new Hashtable();
			args.Add("y", 0);
			args.Add("time", moveTime);
			args.Add("easetype", iTween.EaseType.easeOutExpo);
			args.Add("islocal", true);
			// Called by name through iTween; renaming EndPopupAppear leaves the step at
			// POPUP_APPEAR forever.
			args.Add("oncomplete", "EndPopupAppear");		// 完了時に呼ぶメソッド
			args.Add("oncompletetarget", gameObject);
			iTween.ScaleFrom(friendPopupObj, args);
			//現状更新
			mStep = STEP.POPUP_APPEAR;
		}


		/// <summary>
		/// ポップアップウィンドウの出現終了
		/// </summary>
		private void EndPopupAppear()
		{
			//現状更新
			mStep = STEP.WAIT;
		}
	}
}
