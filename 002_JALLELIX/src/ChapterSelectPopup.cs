/*
 * Popup that shows a stage's info plate and its goal labels, and opens with an iTween scale
 * animation. Initialize builds or reuses the plate, clears the labels, shows every clear mark and
 * scales the popup in from zero height. mStep gates the two buttons: Initialize sets INIT, the
 * next Update moves it to WAIT, and EndInTween also sets WAIT. In WAIT, close sets END and scales
 * the popup down, then deactivates it. In WAIT, start fades out and loads the HelperSelect scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// チャプター選択スクリプト
	/// </summary>
	public class ChapterSelectPopup : JallelixBehaviour
	{
		// プレートプレハブ
		[HeaderAttribute("ステージインフォ用プレハブ")]
		[SerializeField]
		private GameObject stageInfoPrefab;

		// 課題用ラベルのリスト
		[HeaderAttribute("課題ラベルのリスト")]
		[SerializeField]
		private List<UILabel> targetLabelList = new List<UILabel>();

		// 課題クリアマークのリスト
		[HeaderAttribute("課題クリアマークのリスト")]
		[SerializeField]
		private List<GameObject> targetObjList = new List<GameObject>();

		// タイトル位置
		[SerializeField]
		[HeaderAttribute("タイトル位置")]
		private Vector3 infoPos = new Vector3(0,262,0);

		// 展開時間
		[HeaderAttribute("展開時間")]
		[SerializeField]
		private float easeTime = 0.2f;

		// ステージインフォ
		private GameObject stageInfoObj;

		// 戻るボタン
		[SerializeField]
		[HeaderAttribute("戻るボタン")]
		private UISpriteButton closeButton;

		// 出撃準備ボタン
		[HeaderAttribute("出撃準備ボタン")]
		[SerializeField]
		private UISpriteButton startButton;

		// 内部用処理ステップ
		enum STEP : int
		{
			INIT = 0,		// 初期化
			WAIT,			// 待機
			END,			// 終了
		}

		// 内部用ステップ管理変数
		private STEP mStep = STEP.INIT;

		/// <summary>
		/// Awake
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			//  戻るボタン登録
			this.closeButton.SetTapEvent(CloseButton);

			// 出撃準備ボタン登録
			this.startButton.SetTapEvent(StartButton);
		}

		/// <summary>
		/// Start
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Update
		/// </summary>
		protected override void Update()
		{
			switch(this.mStep)
			{
				case STEP.INIT:
					// This switches to WAIT one frame after Initialize, so taps are accepted
					// before the opening animation has finished.
					this.mStep = STEP.WAIT;
					break;
				case STEP.WAIT:
					// 待機中
					break;
				case STEP.END:
					break;
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		public void Initialize(Data.Stage _data)
		{
			// ステージインフォ作成
			if(this.stageInfoObj == null)
			{
				// Created on the first Initialize only; later calls reuse the same plate and just
				// refill it.
				this.stageInfoObj = GameObject.Instantiate(this.stageInfoPrefab) as GameObject;
				this.stageInfoObj.transform.parent = this.gameObject.transform;
				this.stageInfoObj.transform.localPosition = this.infoPos;
				this.stageInfoObj.transform.localScale = Vector3.one;
			}
			// No callback is passed, so StagePlateObj disables the plate's button and the plate is
			// for display only.
			this.stageInfoObj.GetComponent<StagePlateObj>().SetParam(0,_data,null);

			// 課題用ラベル初期
			foreach(UILabel target in this.targetLabelList)
			{
				target.text = string.Empty;
			}

			// 課題用クリアマーク表示
			foreach(GameObject target in this.targetObjList)
			{
				// Every clear mark is shown, whatever the stage data says.
				target.SetActive(true);
			}

			// 表示
			this.gameObject.transform.localScale = Vector3.one;

			Hashtable args = new Hashtable();
			// ScaleFrom starts at zero height and grows back to the scale of one set just above.
			// iTween calls EndInTween on this object by name when it finishes, so renaming the
			// method breaks the step change.
			args.Add("y",0.0);
			args.Add("time",this.easeTime);
			args.Add("easetype",iTween.EaseType.easeInCubic);
			args.Add("islocal",true);
			args.Add("oncomplete","EndInTween");
			args.Add("oncompletetarget",this.gameObject);
			iTween.ScaleFrom(this.gameObject,args);

			this.mStep = STEP.INIT;
		}

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		private void CloseButton(GameObject sender)
		{
			// Taps outside WAIT are ignored, so a second tap during the closing animation does
			// nothing.
			if(this.mStep != STEP.WAIT)
			{
				return;
			}
			this.mStep = STEP.END;

			Hashtable args = new Hashtable();
			args.Add("y",0.0);
			args.Add("time",this.easeTime);
			args.Add("easetype",iTween.EaseType.easeOutCubic);
			args.Add("islocal",true);
			args.Add("oncomplete","EndOutTween");
			args.Add("oncompletetarget",this.gameObject);
			// Shrinks to zero height; EndOutTween, called by name, then deactivates the popup.
			iTween.ScaleTo(this.gameObject,args);
		}

		/// <summary>
		/// 挑戦ボタン
		/// </summary>
		/// <param name="sender"></param>
		private void StartButton(GameObject sender)
		{
			if(this.mStep == STEP.WAIT)
			{
				// mStep stays WAIT here, so repeated taps are held off only by the fade check in
				// setNextScene.
				setNextScene("HelperSelect");
			}
		}

		/// <summary>
		/// シーン切り替え
		/// </summary>
		private void setNextScene(string sceneName)
		{
			// While a fade is running, the tap is dropped; otherwise the scene loads from the
			// fade-out callback.
			if (GameManager.Instance.IsFade())
			{
				// フェード中は何もしない
				return;
			}
			// フェードアウト
			GameManager.Instance.FadeOut(() => {
				// シーン遷移
				GameManager.Instance.LoadLevel(sceneName, false);
			});
		}

		// 展開アニメ終了処理
		private void EndInTween()
		{
			this.mStep = STEP.WAIT;
		}

		// 収束アニメ終了処理
		private void EndOutTween()
		{
			// Only deactivated, not destroyed, so a later Initialize can show the same popup
			// again.
			this.gameObject.SetActive(false);
		}
	}
}
