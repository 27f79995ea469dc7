/*
 * A reward icon slot with a closed and an open visual. SetParam places a RewardIcon under the open
 * visual, and Open switches from the closed visual to the open one and resets the timer. While the
 * step is OPEN, Update adds up frame time and calls AppearIcon once itemAppearTime, 0.2 s, has
 * passed.
 */
using UnityEngine;

namespace JALLELIX
{
	public class BattleRewardIcon : JallelixBehaviour {
		
		[Header("閉じている状態")]
		[SerializeField]
		private GameObject closeObj = null;
		[Header("開いている状態")]
		[SerializeField]
		private GameObject openObj = null;

		[SerializeField][Header("アイコンプレハブ")] 
		private GameObject rewardIconPrefab = null;

		public enum STEP {
			CLOSE,
			OPEN,
			ICON,
		}

		private STEP mStep = STEP.CLOSE;

		private float waitTime = 0f;

		private float itemAppearTime = 0.2f;
		
		// Update is called once per frame
		protected override void Update () {
			switch (mStep) {
			case STEP.CLOSE:
				break;
			case STEP.OPEN:
				// The step is not changed here, so AppearIcon runs on every frame once the
				// threshold is reached.
				waitTime += Time.deltaTime;
				if (waitTime >= itemAppearTime) {
					AppearIcon();
				}
				break;
			default:
				break;
			}
		}

		//報酬の設定
		public void SetParam(JALLELIX.Data.RewardBase reward = null) {
			// A null reward leaves the open visual without an icon.
			if (reward != null) {
				GameObject rewardObj = Instantiate (rewardIconPrefab);
				rewardObj.transform.parent = openObj.transform;
				rewardObj.transform.localPosition = Vector3.zero;
				rewardObj.transform.localScale = Vector3.one;
				// The icon is parented, positioned and scaled to match the open visual before it
				// is initialized.
				rewardObj.GetComponent<RewardIcon> ().Initialize (reward, true);
			}
		}

		//開く
		public void Open() {
			closeObj.SetActive (false);
			openObj.SetActive (true);
			waitTime = 0f;
		}

		public void AppearIcon() {
			closeObj.SetActive (false);
			openObj.SetActive (true);
		}
	}
}
