/*
 * Builds the battle target panel with three target rows and slides it in from the right. Close
 * slides it out to the left and deactivates it. Update starts the slide-in on the first frame in
 * INIT. The tween completion callbacks then set the step to WAIT or deactivate the object, so
 * IsWait is true only after the slide-in has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class BattleTargetControll : JallelixBehaviour
	{
		private enum STEP
		{
			INIT,
			SLIDE_IN,
			CHECK,
			WAIT,
			SLIDE_OUT,
			END,
		};

		[Header("目標オブジェクトリスト")][SerializeField]
		private GameObject gridObj = null;
		[SerializeField][Header("目標表示用プレハブ")]
		private GameObject targetInfoPrefab = null;

		private STEP mStep = STEP.INIT;

		[Header("目標オブジェクトリスト")][SerializeField]
		private List<GameObject> targetObjList = new List<GameObject>();
		[Header("スライド時間")][SerializeField]
		private float moveTime = 0.5f;

		public bool IsWait {
			get {
				if (mStep == STEP.WAIT) {
					return true;
				}
				return false;
			}
		}

		// Use this for initialization
		protected override void Awake () {
			// Rows are built in Awake, before the first Update starts the slide-in.
			Initialize ();
		}

		// Update is called once per frame
		protected override void Update () {
			switch (mStep) {
			case STEP.INIT:
				// StartSlideIn changes the step to SLIDE_IN, so it runs only once.
				StartSlideIn();
				break;
			case STEP.SLIDE_IN:
				break;
			case STEP.CHECK:
				break;
			case STEP.WAIT:
				break;
			case STEP.SLIDE_OUT:
				break;
			case STEP.END:
				break;
			}
		}

		public void Initialize() {
			
			for (int i = 0; i < 3; i++) {
				GameObject targetInfoObj = Instantiate (targetInfoPrefab);
				targetInfoObj.transform.parent = gridObj.transform;
				targetInfoObj.transform.localPosition = Vector3.zero;
				targetInfoObj.transform.localScale = Vector3.one;
				// Each row gets its loop index as both id and status, so the rows show statuses 0,
				// 1 and 2 in order: not achieved, achieved now, already achieved.
				targetInfoObj.GetComponent<BattleTargetInfo> ().Initialize (i, i);
				targetObjList.Add (targetInfoObj);
			}

			// Enabling the UIGrid lets it lay out the newly parented rows.
			gridObj.GetComponent<UIGrid> ().enabled = true;

			mStep = STEP.INIT;
		}

		public void StartDisp() {
			this.gameObject.SetActive (true);
		}

		public void Close() {
			StartSlideOut ();
		}

		private void StartSlideIn() {

			Hashtable ht = new Hashtable();
			// MoveFrom starts the panel at local x 328 and eases it back to where it was placed.
			ht.Add("x", 328);
			ht.Add("time", moveTime);
			ht.Add("easetype", iTween.EaseType.easeOutExpo);
			ht.Add("islocal", true);
			ht.Add("oncomplete", "EndSlideIn");
			ht.Add("oncompletetarget", this.gameObject);
			
			iTween.MoveFrom(this.gameObject, ht);

			mStep = STEP.SLIDE_IN;

			AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BATTLE_RESULT_WINDOW);
		}

		private void StartSlideOut() {

			Hashtable ht = new Hashtable();
			// Moves to local x -978 over moveTime; EndSlidOut then deactivates the object.
			ht.Add("x", -978);
			ht.Add("time", moveTime);
			ht.Add("easetype", iTween.EaseType.easeOutExpo);
			ht.Add("islocal", true);
			ht.Add("oncomplete", "EndSlidOut");
			ht.Add("oncompletetarget", this.gameObject);

			iTween.MoveTo(this.gameObject, ht);

			mStep = STEP.SLIDE_OUT;
		}

		/// <summary>
		/// Public because iTween calls it by name through the oncomplete message.
		/// </summary>
		public void EndSlideIn() {
			mStep = STEP.WAIT;
		}

		public void EndSlidOut() {
			this.gameObject.SetActive (false);
		}
	}
}
