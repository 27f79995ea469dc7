/*
 * One target row whose star, sentence and check mark show the status passed to Initialize. A row
 * that is not achieved has everything grayed. An achieved row shows the check mark with its tweens
 * turned off. A row achieved now starts gray and plays a sound, and Update then colors it and
 * shows the check mark once delayTime has passed.
 */
using UnityEngine;

namespace JALLELIX
{
	public class BattleTargetInfo : JallelixBehaviour
	{
		private enum STATUS
		{
			NOT_ACHIEVED,
			NOW_ACHIEVED,
			ACHIEVED,
		}

		[Header("星マークオブジェクト")][SerializeField]
		private GameObject starMarkObj = null;
		[Header("目標文")][SerializeField]
		private GameObject sentenceObj = null;
		[SerializeField][Header("チェックマークオブジェクト")]
		private GameObject checkMarkObj = null;

		private float waitTime = 0.0f;
		private STATUS mStatus = STATUS.NOT_ACHIEVED;

		[SerializeField][Header("アクティブ状態の設定カラー")]
		private Color activeColor = new Color(1f, 1f, 1f, 1f);
		[SerializeField][Header("非アクティブ状態の設定カラー")]
		private Color nonActiveColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		[SerializeField][Header("非アクティブ状態の影の設定カラー")]
		private Color nonActiveShadowColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		/// <summary>
		/// This field is not serialized. For NOW_ACHIEVED, Initialize overwrites it with the
		/// label's original shadow color so that Update can restore that color.
		/// </summary>
		private Color activeShadowColor = new Color(0.5f, 0.5f, 0.5f, 1f);

		[SerializeField][Header("アニメーション開始ディレイ")]
		private float delayTime = 1f;
		
		// Update is called once per frame
		protected override void Update () {
			switch (mStatus) {
			case STATUS.NOT_ACHIEVED:
				break;
			case STATUS.NOW_ACHIEVED:
				// After delayTime, 1 s by default, the row gets its active colors; because the
				// status stays NOW_ACHIEVED, this repeats on every later frame.
				waitTime += Time.deltaTime;
				if (waitTime >= delayTime) {
					checkMarkObj.SetActive (true);
					starMarkObj.GetComponent<UISprite> ().color = activeColor;
					sentenceObj.GetComponent<UILabel> ().color = activeColor;
					sentenceObj.GetComponent<UILabel> ().effectColor = activeShadowColor;
					checkMarkObj.GetComponent<UISprite>().color = activeColor;
				}
				break;
			case STATUS.ACHIEVED:
				break;
			}
		}

		public void Initialize(int _id, int _status) {
			// The int is cast straight to the enum: 0, 1 and 2 map to the three statuses, and any
			// other value matches no case and changes nothing.
			mStatus = (STATUS)_status;
			switch (mStatus) {
			case STATUS.NOT_ACHIEVED:
				checkMarkObj.SetActive (false);
				sentenceObj.GetComponent<UILabel> ().color = nonActiveColor;
				sentenceObj.GetComponent<UILabel> ().effectColor = nonActiveShadowColor;
				starMarkObj.GetComponent<UISprite> ().color = nonActiveColor;
				break;
			case STATUS.NOW_ACHIEVED:
				checkMarkObj.SetActive (false);
				// This must be read before the shadow is grayed on the lines below, or the
				// original color would be lost.
				activeShadowColor = sentenceObj.GetComponent<UILabel> ().effectColor;
				sentenceObj.GetComponent<UILabel> ().color = nonActiveColor;
				sentenceObj.GetComponent<UILabel> ().effectColor = nonActiveShadowColor;
				starMarkObj.GetComponent<UISprite>().color = nonActiveColor;
				AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BATTLE_RESULT_CROWN);
				break;
			case STATUS.ACHIEVED:
				checkMarkObj.SetActive (true);
				// With both tweens disabled, the check mark shows without its scale and alpha
				// animation.
				checkMarkObj.GetComponent<TweenScale> ().enabled = false;
				checkMarkObj.GetComponent<TweenAlpha>().enabled = false;
				break;
			}
		}

	}
}
