/*
 * Shared base for loading screens. It reads the next scene's name from GameManager, shows a
 * shuffled set of download cards the player can tap through, and provides helpers that write the
 * counter, the percentage label and the gauge. Subclasses call SetProgress or DeactiveProgress,
 * and they may set IsShowLoadCountProcess to false after Awake to hide the counter.
 */
using UnityEngine;
using System.Linq;

namespace JALLELIX
{
	/// <summary>
	/// ローディングのベースシーン
	/// </summary>
	public class LoadingSceneBase : SceneBehaviour
	{
        [SerializeField] protected UILabel captionLabel = null;
		[SerializeField] protected UILabel counterLabel = null;
		[SerializeField] protected UILabel percentageLabel = null;
		[SerializeField] protected GaugeBase gauge = null;
        [SerializeField] protected UILabel attentionMessage = null;
		[SerializeField] protected DownloadCardView cardView = null;

        [SerializeField] protected TriggerButton screenButton = null;

        protected DownloadCardData[] cardDatas;

        protected string NextSceneName { get; set; }

        /// <summary>
        /// 表示するカード番号
        /// </summary>
        protected int CardIndex { get; set; }

		/// <summary>
		/// Set to true in Awake, and read only by the five-argument SetProgress.
		/// </summary>
		public bool IsShowLoadCountProcess { get; set; }

		protected override void Awake()
		{
			base.Awake();

            this.NextSceneName = SingletonMonoBehaviour<GameManager>.Instance.LoadingNextSceneName;
			this.IsShowLoadCountProcess = true;
		}
        
        protected override void Start()
        {
            base.Start();

            // Ordering by a fresh random float per element shuffles the cards. At least one
            // DownloadCardData asset must exist at this path, because index 0 is shown right away.
            this.cardDatas = UnityEngine.Resources.LoadAll<DownloadCardData>("Common/Data/Download").OrderBy(e => JallelixRandom.Instance.NextFloat()).ToArray();
            this.CardIndex = 0;
            this.SetCardView(this.CardIndex);
            this.screenButton.SetTapEvent(this.TapScreenButton);
        }

		protected void InitializeProgress(int _total)
		{
			// Shows zero of _total, with the gauge at 0 out of 1.
			this.SetProgress(0, _total, 0, 0, 1);
		}

		protected void SetProgress(int _count, int _total, int _percent, float _gauge_value, float _gauge_max)
		{
			if(this.IsShowLoadCountProcess)
			{
				this.counterLabel.text = string.Format("{0} / {1}", _count, _total);
			}
			else
			{
				this.counterLabel.text = string.Empty;
			}

			this.percentageLabel.text = _percent.ToString() + "%";
			this.gauge.CurrentValue = _gauge_value;
			// The gauge maximum is truncated to an int, so a maximum of 40.9 becomes 40.
			this.gauge.MaxValue = (int)_gauge_max;
		}

		/// <summary>
		/// Always shows the counter, and puts a fixed localized string where the percentage would
		/// normally go.
		/// </summary>
		protected void SetProgress(int _count, int _total, float _gauge_value, float _gauge_max)
		{
			this.counterLabel.text = string.Format("{0} / {1}", _count, _total);

			this.percentageLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Default,JallelixStringList.Default.SYNC_MASTER_TABLE);
			this.gauge.CurrentValue = _gauge_value;
			this.gauge.MaxValue = (int)_gauge_max;
		}

		protected void DeactiveProgress()
		{
			this.percentageLabel.text = string.Empty;
			this.counterLabel.text = string.Empty;
			// The maximum is set to 1 rather than 0, which leaves the gauge shown as empty.
			this.gauge.MaxValue = 1;
			this.gauge.CurrentValue = 0;
		}

        /// <summary>
        /// 次のカードに進む
        /// </summary>
        /// <param name="_sender"></param>
        protected virtual void TapScreenButton(GameObject _sender)
        {
            // With three cards, a tap at index 2 moves to 3, which wraps back to 0.
            ++this.CardIndex;

            //カード枚数を超えたら0番目までループ
            if(this.CardIndex >= this.cardDatas.Length)
            {
                this.CardIndex = 0;
            }

            this.SetCardView(this.CardIndex);
        }

        /// <summary>
		/// カードビューに現在表示して良いカードの設定
		/// </summary>
		/// <param name="_index">表示するカード番号</param>
        private void SetCardView(int _index)
        {
            var data = this.cardDatas[_index];
            this.cardView.SetCardSprite(data.m_Id);
            this.cardView.SetWeaponInfo(data.m_Weapon, data.m_Description);
            this.cardView.SetCardParameter(data.m_Hp, data.m_Power);
        }
    }
}
