/*
 * Shows the battle reward panel: the money total and one reward box per dropped prize, all built
 * from the clear data in Awake. The panel scales in, then opens its boxes one after another, each
 * opening only once the previous box reports IsFinished. When every box has been opened the step
 * becomes WAIT, which the result screen polls through IsWait. Close slides the panel off to the
 * left and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class BattleRewardControll : JallelixBehaviour
	{
		private enum STEP
		{
			APPEAR,
			OPEN,
			OPEN_WAIT,
			WAIT,
			SLIDE_OUT,
			END,
		};

		private enum REWARD_RANK
		{
			COPPER,
			SILVER,
			GOLD,
		}

		[Header("活動費ラベル")]
		[SerializeField]
		private UILabel rewardMoneyLabel = null;
		[Header("報酬Grid")]
		[SerializeField]
		private GameObject rewardGrid = null;
		[SerializeField][Header("報酬箱のプレハブ")]
		private GameObject rewardBoxPrefab = null;

		[Header("報酬内容リスト")][SerializeField]
		private List<GameObject> rewardObjList = new List<GameObject>();

		private int openIndex = 0;
		private STEP mStep = STEP.APPEAR;

		[SerializeField][Header("目標ウィンドウ開く時間")] 
		private float moveTime = 0.5f;

		/// <summary>
		/// True once the last box has been opened.
		/// </summary>
		public bool IsWait {
			get {
				if(mStep == STEP.WAIT) {
					return true;
				}
				return false;
			}
		}

		// Use this for initialization
		protected override void Awake () {
			base.Awake ();
			// The boxes are built before the appear tween, so they scale in together with the
			// panel.
			Initialize ();
			StartAppear ();
		}
		
		// Update is called once per frame
		protected override void Update () {
			base.Update ();

			switch (mStep) {
			case STEP.APPEAR:
				break;
			case STEP.OPEN:
				OpenBox();
				break;
			case STEP.OPEN_WAIT:
				break;
			case STEP.WAIT:
				break;
			case STEP.SLIDE_OUT:
				break;
			case STEP.END:
				break;
			default:
				break;
			}
		}

		public void Initialize() {
			
			var clearData = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleClearData;

			rewardMoneyLabel.text = clearData.total_money.ToString ();

			// With a null drop_prize no boxes are added and the grid is not activated.
			if (clearData.drop_prize != null) {

				foreach (JALLELIX.Api.Response.EnemyPrize enemyPrize in clearData.drop_prize) {

					GameObject rewardBoxObj = Instantiate (rewardBoxPrefab);
					rewardBoxObj.transform.parent = rewardGrid.transform;
					rewardBoxObj.transform.localScale = Vector3.one;
					rewardBoxObj.transform.localPosition = Vector3.zero;
					// Each box is set up from its prize and kept in rewardObjList in drop order,
					// which is the order in which OpenBox opens them.
					rewardBoxObj.GetComponent<RewardBoxControll> ().Initialize (enemyPrize);
					rewardObjList.Add (rewardBoxObj);
				}

				rewardGrid.SetActive (true);
			}
		}

		public void StartDisp() {
			this.gameObject.SetActive (true);
		}

		public void Close() {
			StartSlideOut ();
		}



		private void StartAppear() {

			Hashtable ht = new Hashtable();
			// ScaleFrom with y 0 grows the panel vertically from flat to its current scale.
			ht.Add("y", 0);
			ht.Add("time", moveTime);
			ht.Add("easetype", iTween.EaseType.easeOutExpo);
			ht.Add("islocal", true);
			// EndAppear is called by name through iTween and sets the step to OPEN, so Update
			// starts opening boxes.
			ht.Add("oncomplete", "EndAppear");
			ht.Add("oncompletetarget", this.gameObject);

			iTween.ScaleFrom(this.gameObject, ht);
			
			mStep = STEP.APPEAR;

			AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BATTLE_RESULT_WINDOW);
		}

		private void StartSlideOut() {

			Hashtable ht = new Hashtable();
			// Slides to local x -978 over moveTime; EndSlidOut then deactivates the object.
			ht.Add("x", -978);
			ht.Add("time", moveTime);
			ht.Add("easetype", iTween.EaseType.easeOutExpo);
			ht.Add("islocal", true);
			ht.Add("oncomplete", "EndSlidOut");
			ht.Add("oncompletetarget", this.gameObject);

			iTween.MoveTo(this.gameObject, ht);

			mStep = STEP.SLIDE_OUT;
		}

		private void EndAppear() {
			mStep = STEP.OPEN;
		}

		private void EndSlidOut() {
			this.gameObject.SetActive (false);
		}

		/// <summary>
		/// Runs every frame while the step is OPEN. Example with three boxes: box 0 opens at once,
		/// box 1 opens on a later frame after box 0 reports IsFinished, and after box 2 opens
		/// openIndex is 3, so the next call sets WAIT.
		/// </summary>
		private void OpenBox() {

			if (openIndex < rewardObjList.Count) {
				if (openIndex == 0 || rewardObjList [openIndex - 1].GetComponent<RewardBoxControll> ().IsFinished) {
					rewardObjList [openIndex].GetComponent<RewardBoxControll> ().Open (OpenEnd);
					openIndex++;
				}
			} else {
				mStep = STEP.WAIT;
			}
		}

		/// <summary>
		/// Passed as the completion callback to RewardBoxControll.Open; it sets the step to OPEN so
		/// OpenBox keeps polling.
		/// </summary>
		private void OpenEnd() {
			mStep = STEP.OPEN;
		}
	}
}
