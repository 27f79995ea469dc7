/*
 * Animates a progress bar where each 100 units fill the gauge once. A total above 100 is split
 * into segments of at most 100, and each segment is tweened in turn. Complete counts the finished
 * segments: at each wrap it raises ProgressMax and sets Phase.Start, so the next Update runs
 * SetAnimation for the following segment. After the last segment it raises CompleteAnimation. Skip
 * jumps straight to the final fill.
 */
using System;
using UnityEngine;


namespace JALLELIX
{
	/// <summary>
	/// ゲージアニメーション
	/// </summary>
	public class GaugeAnimation : AnimationBase
	{
		public event Action<GameObject> ProgressMax = delegate { };

		/* メンバ変数 */
		private UIProgressBar gauge;
		/// <summary>
		/// Kept as the remainder modulo 100, so 130 is stored as 30.
		/// </summary>
		private int startProgress;		// 開始状態
		private int totalProgress;		// ゲージのプログレス

		/// <summary>
		/// Number of segments, rounded up: a total of 250 gives 3 (100, 100 and 50).
		/// </summary>
		private int animationCount;
		private int currentAnimationCount;

		private Phase phase;			// フェーズ
		private enum Phase
		{
			None = 0,
			Start,
			Wait,
			End
		}

		/* メソッド */
		protected override void Awake()
		{
			base.Awake();

			gauge = GetComponent<UIProgressBar>();
		}

		protected override void Update()
		{
			base.Update();

			// フェーズ処理
			switch (phase)
			{
			case Phase.None:
				break;
			case Phase.Start:
				SetAnimation();
				nextPhase();
				break;
			case Phase.Wait:
				break;
			case Phase.End:
				break;
			}
		}
		

		/* メソッド v ------------------------------*/
		public void Initialize(int startProgress, int totalProgress)
		{
			this.startProgress = startProgress % 100;
			this.totalProgress = totalProgress;

			gauge.value = this.startProgress / 100f;
			// A start of 100 or more shows a full gauge at first, even though the first segment
			// tweens from the stored remainder.
			if (startProgress >= 100)
			{
				gauge.value = 1f;
			}

			isActivate = false;
			animationCount = totalProgress / 100;
			if (totalProgress % 100 > 0)
			{
				animationCount++;
			}
			currentAnimationCount = 0;
		}
		public void Initialize(int startProgress, int totalProgress, float animationTime)
		{
			Initialize(startProgress, totalProgress);
			this.animationTime = animationTime;
		}



		// 再生
		public override void Activate()
		{
			if (isActivate) return;

			SetAnimation();
			isActivate = true;
		}
		public void Activate(int startProgress, int totalProgress)
		{
			if (isActivate) return;

			Initialize(startProgress, totalProgress);
			Activate();
		}
		public void Activate(int startProgress, int totalProgress, float animationTime)
		{
			if (isActivate) return;

			Initialize(startProgress, totalProgress, animationTime);
			Activate();
		}

		// アニメーションを設定する
		protected override void SetAnimation()
		{
			// Each full segment gets a share of the total time in proportion to its length. With
			// an animationTime of 1 and a total of 250, that is 0.4 per segment, and the last
			// segment gets the rest: 1 - 0.4 × 2 = 0.2. Totals of 100 or less use the whole time.
			var totalTime = animationTime * 100/totalProgress;
			if(totalProgress <= 100)
			{
				totalTime = animationTime;
			}
			else if(animationCount == currentAnimationCount+1)
			{
				totalTime = animationTime - (totalTime*currentAnimationCount);
			}

			var changePoint = 0;
			if(animationCount > currentAnimationCount)
			{
				// Segment ends for a total of 250 are 100, 100 and 50. Only the first segment
				// starts from startProgress; later ones start from 0. So a start of 30 runs
				// 30→100, 0→100, 0→50.
				changePoint = totalProgress-(currentAnimationCount*100); 
				if(changePoint >= 100)
				{
					changePoint = 100;
				}
			}
			var changeStart = 0;
			if(currentAnimationCount == 0)
			{
				changeStart = startProgress;
			}


			// For example, start 0 with total 0 has nothing to tween, so it ends at once through
			// Skip.
			if (changeStart == changePoint)
			{
				// 値が変わらないとき
				Skip();
			}
			else
			{
				SetValueToTween(changeStart, changePoint, totalTime);
				setPhase(Phase.Wait);
			}
		}



		public override void Skip()
		{
			iTween.Stop(gameObject);

			// The final fill is the total's remainder over 100, or full for an exact positive
			// multiple; 250 gives 0.5 and 200 gives 1.
			var prog = (totalProgress%100f)/100f;
			if (totalProgress % 100 <= 0 && totalProgress >= 100)
			{
				prog = 1f;
			}
			gauge.value = prog;

			isActivate = false;

			// 終了を通知
			CompletedAnimation();
			setPhase(Phase.End);
		}

		// TW中に値が変わるとき
		protected override void UpdateValue(int progress)
		{
			base.UpdateValue(progress);

			gauge.value = progress / 100f;
		}

		// 終了時の処理
		protected override void Complete()
		{
			base.Complete();
			// Every segment that is not the last has filled the gauge, so it raises ProgressMax.
			// The last segment raises it only if the gauge actually reached 1.
			currentAnimationCount += 1;
			if(currentAnimationCount == animationCount)
			{
				isActivate = false;

				if (gauge.value >= 1f)
				{
					ProgressMax(gameObject);
				}

				// 終了を通知
				CompletedAnimation();
				setPhase(Phase.End);

			}
			else
			{
				ProgressMax(gameObject);
				setPhase(Phase.Start);
			}
		}



		/* メソッド ^ ------------------------------*/

		// フェーズを進める
		private void nextPhase()
		{
			phase = phase + 1;
		}

		// フェーズを設定する
		private void setPhase(Phase phase)
		{
			this.phase = phase;
		}
	}
}
