/*
 * Shows the prompt for a touch step. Show picks the hold or stroke icon for the given TTSType,
 * empties the ring gauge and hides the result sprites. TimerValue maps a time onto the ring
 * sprite's fill as value / TimerMax, clamped to 0..1. Hide plays the TweenAlpha in reverse and
 * waits for it, and PauseAnimation and ResumeAnimation forward to both icons. OnFinish shows and
 * animates the success or failure sprite according to the context's result.
 */
using System.Collections;
using UnityEngine;
using static JALLELIX.ScenarioScriptsAdventure;

namespace JALLELIX
{
	/// <summary>
	/// タッチ指示
	/// </summary>
	[RequireComponent (typeof(UIRect))]
	public class TouchPrompt : JallelixBehaviour {
		#region 変数定義
		/// <summary>
		/// 長押し処理指示アイコン
		/// </summary>
		[SerializeField]
		private TouchIconBase holdIcon;
		/// <summary>
		/// スワイプ指示アイコン
		/// </summary>
		[SerializeField]
		private TouchIconBase strokeIcon;
		/// <summary>
		/// リングゲージ
		/// </summary>
		[SerializeField]
		private GameObject	ringGauge;
		/// <summary>
		/// 成功スプライト
		/// </summary>
		[SerializeField]
		private GameObject	successSprite;
		/// <summary>
		/// 失敗スプライト
		/// </summary>
		[SerializeField]
		private GameObject	failSprite;
		/// <summary>
		/// ゲージの最大値
		/// </summary>
		public float	TimerMax { get; set; }
		/// <summary>
		/// ゲージの現在値
		/// </summary>
		public float TimerValue
		{
			get
			{
				UIBasicSprite sprite = ringGauge.GetComponent<UIBasicSprite>();
				// The getter returns the fill fraction, not the time that was set: with TimerMax
				// 5, setting 2.5 reads back 0.5.
				if (sprite != null) return sprite.fillAmount;
				return 0.0f;
			}
			set
			{
				UIBasicSprite sprite = ringGauge.GetComponent<UIBasicSprite>();
				if (sprite != null) sprite.fillAmount = Mathf.Clamp01(value / TimerMax);
			}
		}
		#endregion
		#region MonoBehaviour
		protected override void Awake ()
		{
			base.Awake();

			//ゲージの初期化
			TimerMax = 5.0f;
			// TimerMax is set first because the TimerValue setter divides by it.
			TimerValue = 0.0f;
		}
		#endregion
		#region コルーチン
		/// <summary>
		/// 開く
		/// <param name="type"> 処理タイプ </param>
		/// </summary>
		public IEnumerator Show(TTSType type)
		{
			//ゲージ初期化
			TimerValue = 0.0f;
			successSprite.SetActive(false);

			//指示アイコン設定
			switch (type)
			{
				// Any other TTSType value leaves both icons as they were.
				case TTSType.Hold:
					holdIcon.gameObject.SetActive(true);
					strokeIcon.gameObject.SetActive(false);
					break;
				case TTSType.Stroke:
					holdIcon.gameObject.SetActive(false);
					strokeIcon.gameObject.SetActive(true);
					break;
			}

			//ゲージ表示
			ringGauge.SetActive(true);
			successSprite.SetActive(false);
			failSprite.SetActive(false);

			UIWidget widget =  GetComponent<UIWidget>();
			widget.alpha = 1.0f;
			// Finishes after a single frame; no fade-in is animated here.
			yield return null;
		}
		/// <summary>
		/// 閉じる
		/// </summary>
		public IEnumerator Hide()
		{
			TweenAlpha tweener = GetComponent<TweenAlpha>();
			// Hide needs a TweenAlpha on this object; playing it in reverse from its start
			// animates the prompt back toward its starting alpha.
			tweener.PlayReverse();
			tweener.ResetToBeginning();
			tweener.enabled = true;

			while (tweener.enabled)
			{
				yield return null;
			}
		}
		/// <summary>
		/// アニメーションの停止
		/// </summary>
		public void PauseAnimation()
		{
			holdIcon.Pause();
			strokeIcon.Pause();
		}
		/// <summary>
		/// アニメーションの再開
		/// </summary>
		public void ResumeAnimation()
		{
			holdIcon.Resume();
			strokeIcon.Resume();
		}
		/// <summary>
		/// 終了
		/// <param name="args"> 成功か失敗 </param>
		/// </summary>
		public IEnumerator OnFinish(params object[] args)
		{
			using (new CoroutineScope(this))
			{
				// args[0] must be a ScenarioContextAdventure; its TTSResutl chooses between the
				// success and failure sprites.
				ScenarioContextAdventure context = args[0] as ScenarioContextAdventure;
				GameObject targetObject = null;
				TimerValue = 0.0f;

				if (context.TTSResutl)
				{
					targetObject = successSprite;
					// Only a success plays sounds, two sound effects in a row.
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_TTS_GAGE_MAX);
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_TTS_FAVO_RISE);
				}
				else
				{
					targetObject = failSprite;
				}

				targetObject.SetActive(true);
				TweenPosition posTweener = targetObject.GetComponent<TweenPosition>();
				TweenAlpha alphaTweener = targetObject.GetComponent<TweenAlpha>();

				posTweener.ResetToBeginning();
				posTweener.enabled = true;
				alphaTweener.ResetToBeginning();
				alphaTweener.enabled = true;

				// Only the position tween is waited on; the alpha tween may still be running, and
				// the result sprite stays active afterwards.
				while (posTweener.enabled)
				{
					yield return null;
				}
			}
		}
		#endregion
	}
}
