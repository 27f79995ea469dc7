/*
 * Counts a UILabel from one integer to another using the base tween. Initialize shows the start
 * value at once and clears the playing flag. Activate starts the tween and is ignored while one is
 * playing. Each tweened value is written through the optional format, and a natural finish raises
 * CompleteAnimation. Skip jumps to the end value.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// ラベルのカウントアップアニメーション
	/// </summary>
	public class LabelCountUpAnimation : AnimationBase
	{
		/* メンバ変数 */
		private UILabel label;
		private int startCount;
		private int endCount;
		/// <summary>
		/// Passed to string.Format with the count as {0}; for example, "{0}G" with 50 shows 50G.
		/// When empty, the plain number is shown.
		/// </summary>
		private string format;		// フォーマット

		/* メソッド */
		// 起床時処理
		protected override void Awake()
		{
			base.Awake();

			// コンポーネントを取得
			label = GetComponent<UILabel>();
		}

		// ラベルの文字を設定する
		private void SetLabelText(int count)
		{
			if (string.IsNullOrEmpty(format))
			{
				label.text = count.ToString();
			}
			else
			{
				label.text = string.Format(format, count);
			}
		}


		// 初期化
		public void Initialize(int startCount, int endCount, string format = "")
		{
			this.startCount = startCount;
			this.endCount = endCount;
			this.format = format;
			
			SetLabelText(startCount);

			isActivate = false;
		}
		public void Initialize(int startCount, int endCount, float animationTime, string format = "")
		{
			Initialize(startCount, endCount, format);
			// Initialize runs first, so this overrides the time without it being reset.
			this.animationTime = animationTime;
		}
		
		
		
		// 再生
		public override void Activate()
		{
			if (isActivate) return;

			SetAnimation();
			isActivate = true;
		}
		/// <summary>
		/// Does nothing while a count is playing, so a second call cannot restart it midway.
		/// </summary>
		public void Activate(int startCount, int endCount, string format = "")
		{
			if (isActivate) return;
			
			Initialize(startCount, endCount, format);
			Activate();
		}
		public void Activate(int startCount, int endCount, float animationTime, string format = "")
		{
			if (isActivate) return;
			
			Initialize(startCount, endCount, animationTime, format);
			Activate();
		}
		
		// アニメーションを設定する
		protected override void SetAnimation()
		{
			SetValueToTween(startCount, endCount, animationTime);
		}

		
		// アニメーションをスキップする
		public override void Skip()
		{
			iTween.Stop(gameObject);

			SetLabelText(endCount);

			// Unlike a natural finish, Skip raises no CompleteAnimation, so listeners are not told
			// about a skipped count.
			isActivate = false;
		}

		// ValueToTW中の値更新
		protected override void UpdateValue(int count)
		{
			base.UpdateValue(count);

			SetLabelText(count);
		}
		
		// 終了時の処理
		protected override void Complete()
		{
			base.Complete();

			isActivate = false;
			
			// 終了を通知
			CompletedAnimation();
		}
	}
}
