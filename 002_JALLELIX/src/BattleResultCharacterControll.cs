/*
 * Shows the current leader's card as a stand image on the battle result screen, slides it in, then
 * pops up a speech balloon with a line of dialogue. The first Update after Start builds and tweens
 * the character through SetParam. iTween calls EndCharaSlide when the slide finishes, which starts
 * the balloon, and EndBalloonIn then sets the WAIT step that callers poll through IsWait. After
 * INIT the step moves on only through these tween callbacks, so Update does nothing in the later
 * steps.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class BattleResultCharacterControll : JallelixBehaviour
	{
		/// <summary>
		/// Intro steps; Update handles INIT, and StartBalloon and the tween completion callbacks
		/// set BALLOON_IN and WAIT.
		/// </summary>
		private enum STEP
		{
			INIT,
			SLIDE_IN,
			BALLOON_IN,
			WAIT,
		};

		[SerializeField][Header("キャラクターの台詞オブジェクト")]
		private GameObject wordsBalloonObj = null;
		[Header("キャラクターの台詞ラベル")]
		[SerializeField]
		private UILabel wordsBalloonLabel = null;
		[Header("キャラクター表示用プレハブ")]
		[SerializeField]
		private GameObject characterPrefab = null;

		private STEP mStep = STEP.INIT;

		/// <summary>
		/// True once the balloon tween has finished; BattleResultControll polls this to start the
		/// reward panel.
		/// </summary>
		public bool IsWait {
			get {
				if(mStep == STEP.WAIT) {
					return true;
				}
				return false;
			}
		}

		[SerializeField][Header("初期移動時間")] 
		private float moveTime = 0.5f;

		[SerializeField][Header("キャラの表示位置")] 
		private Vector3 basePosition = new Vector3(-80f, 160f, 0f);

		[SerializeField][Header("キャラの初期位置")] 
		private Vector3 startPosition = new Vector3(-640f, 160f, 0f);

		[SerializeField][Header("吹き出しの展開時間")] 
		private float balloonOpenTime = 0.5f;

		protected override void Awake()
		{
			base.Awake();

			// Hidden until StartBalloon, so the balloon does not show before the character has
			// arrived.
			wordsBalloonObj.SetActive(false);
		}

		// Use this for initialization
		protected override void Start () {
			base.Start ();

			mStep = STEP.INIT;
		}
		
		// Update is called once per frame
		protected override void Update () {
			base.Update ();
			switch (mStep) {
			case STEP.INIT:
				// SetParam runs only once, because the step moves to SLIDE_IN right after it.
				SetParam();

				mStep = STEP.SLIDE_IN;
				break;
			case STEP.SLIDE_IN:
				break;
			case STEP.BALLOON_IN:
				break;
			case STEP.WAIT:
				break;
			default:
				break;
			}
		}

		public void StartDisp() {
			this.gameObject.SetActive (true);
		}

		public void SetParam() {

			var card = SingletonMonoBehaviour<GameManager>.Instance.Player.CurrentLeader.CardData;

			GameObject characterObj = Instantiate(characterPrefab);
			characterObj.transform.parent = this.gameObject.transform;
			characterObj.transform.localPosition = basePosition;
			characterObj.transform.localScale = Vector3.one;
			// Both the shadow and the second tinted copy of the stand image are turned on here.
			characterObj.GetComponent<CharacterStandImage> ().Initialize (card, true, true);

			// MoveFrom jumps the character to startPosition and tweens it back to the basePosition
			// set above, e.g. x from -640 to -80 over 0.5 s.
			Hashtable ht = new Hashtable();
			ht.Add("position", startPosition);
			ht.Add("time", moveTime);
			ht.Add("easetype", iTween.EaseType.easeOutExpo);
			ht.Add("islocal", true);
			// iTween sends this method name as a message to the oncompletetarget object, so
			// renaming EndCharaSlide would break the chain to the balloon.
			ht.Add("oncomplete", "EndCharaSlide");
			ht.Add("oncompletetarget", this.gameObject);

			iTween.MoveFrom(characterObj, ht);
		}

		private void EndCharaSlide() {
			StartBalloon ();
		}

		public void StartBalloon() {
			wordsBalloonObj.SetActive (true);

			Hashtable ht = new Hashtable();
			// ScaleFrom with y 0 starts the balloon flat and springs it vertically to its current
			// scale.
			ht.Add("y", 0);
			ht.Add("time", balloonOpenTime);
			ht.Add("easetype", iTween.EaseType.easeOutElastic);
			ht.Add("islocal", true);
			ht.Add("oncomplete", "EndBalloonIn");
			ht.Add("oncompletetarget", this.gameObject);

			iTween.ScaleFrom(wordsBalloonObj, ht);

			mStep = STEP.BALLOON_IN;

			// The line is looked up in the member line master table by the serif_id in the battle
			// clear data.
			wordsBalloonLabel.text = Singleton<JALLELIX.Data.Master>.Instance.MemberSerifMasterTable [SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleClearData.serif_id].serif;
		}

		/// <summary>
		/// Called by name through iTween when the balloon scale tween ends.
		/// </summary>
		private void EndBalloonIn() {
			mStep = STEP.WAIT;
		}
	}
}
