/*
 * Instantiates the episode-title prefab under this object in Awake and finds its number and title
 * labels by child name. It raises every widget's depth by this object's widget depth so the title
 * draws in this object's layer. Enter plays the story-start sound, sets the labels from args[0]
 * and args[1], and waits until the prefab's AnimatorControll reports done.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// エピソード開始演出のタイトル部分
	/// </summary>
	public class InsertTitle : JallelixBehaviour {
		[SerializeField]
		[Header ("エピソード開始演出のプレハブ")]
		private GameObject	prefab;
		private UILabel		numberLabel;
		private UILabel		titleLabel;
		private AnimatorControll animator;

		protected override void Awake ()
		{
			base.Awake();

			GameObject insertTitle = Instantiate(prefab);
			// Passing false keeps the prefab's local position, rotation and scale relative to this
			// object.
			insertTitle.gameObject.transform.SetParent(transform, false);
			
			numberLabel = insertTitle.transform.Find("EpisodenumberLabel").GetComponent<UILabel>();
			titleLabel = insertTitle.transform.Find("EpisodeTitleLabel").GetComponent<UILabel>();
			animator = insertTitle.GetComponent<AnimatorControll>();
			numberLabel.text = string.Empty;
			titleLabel.text = string.Empty;

			UIWidget parentWidget = GetComponent<UIWidget>();
			foreach (UIWidget widget in insertTitle.GetComponentsInChildren<UIWidget>())
			{
				widget.depth += parentWidget.depth;
			}
		}
		public IEnumerator Enter (params object[] args)
		{
			using (new CoroutineScope(this))
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_START);
				numberLabel.text = args[0] as string;
				titleLabel.text = args[1] as string;

				while (animator.IsDone == false)
				{
					yield return null;
				}
			}
		}
	}
}
