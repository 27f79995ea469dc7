/*
 * Runs one reward box as a step machine driven by Update. Initialize creates the reward icon
 * hidden beside the box. Open swaps to the opened visuals and enters OPEN. After itemAppearTime
 * seconds, a new card reward shows a weapon-card dialog and waits in WAIT until DialogResult. Any
 * other reward shows the icon at once. Both paths run the Open callback and end in END.
 */
using UnityEngine;
using System.Collections;
using JALLELIX.Data;

namespace JALLELIX
{
	public class RewardBox : JallelixBehaviour
	{
		/// <summary>
		/// CLOSE is the default value, so a new box reports IsClose until Open is called.
		/// </summary>
		enum STEP
		{
			CLOSE,
			OPEN,
			NEW,
			WAIT,
			END,
		}

		[HeaderAttribute("閉じている状態")]
		[SerializeField] private GameObject closeObj;
		[SerializeField, HeaderAttribute("開いている状態")] private GameObject openObj;
		[SerializeField, HeaderAttribute("アイコンプレハブ")] private GameObject rewardIconPrefab;

		private STEP mStep;
		private float waitTime;
		[SerializeField, HeaderAttribute("箱が開いてからアイコンを表示するまでの時間")] private float itemAppearTime = 0.2f;
		private System.Action callback;
		private GameObject iconObj;
		private RewardBase reward;

		public bool IsFinished { get { return mStep == STEP.END; } }
		public bool IsNew { get; set; }
		public bool IsClose { get { return mStep == STEP.CLOSE; } }

		protected override void Update()
		{
			switch( mStep ) {
				case STEP.CLOSE:
					break;
				case STEP.OPEN:
					// Frame time accumulates, so 0.2s is about 12 frames at 60fps.
					waitTime += Time.deltaTime;
					if( waitTime >= itemAppearTime ) {
						// 新規ウェポンカード
						if( reward != null && reward.category == (int)RewardCategory.Card && IsNew == true ) {
							// DialogResult is passed as the result handler; it closes the dialog,
							// runs the callback and moves to END.
							SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
								DialogManager.DIALOG_TYPE.WEAPON_CARD,
								DialogManager.DIALOG_BUTTON_TYPE.OK,
								string.Empty, string.Empty, DialogResult
								);
							Card weapon = new Card( reward.value, 1 );
							// AppearIcon is handed to the dialog, so the icon shows when the
							// dialog calls it, not here.
							SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WeaponCardDialog>().SetCardData( weapon, true, AppearIcon );
							mStep = STEP.WAIT;
						}
						else {
							AppearIcon();
							if( callback != null ) { callback(); }
							mStep = STEP.END;
						}
					}
					break;
				case STEP.WAIT:
					break;
				case STEP.END:
					break;
			}
		}


		public void Initialize( RewardBase _reward = null, bool isNew = false )
		{
			reward = _reward;
			if( reward != null ) {
				iconObj = Instantiate( rewardIconPrefab );
				// The icon is parented to the box's parent, not the box itself, so it sits
				// alongside the box at local origin.
				iconObj.transform.parent = this.gameObject.transform.parent;
				iconObj.transform.localPosition = Vector3.zero;
				iconObj.transform.localScale = Vector3.one;
				iconObj.GetComponent<RewardIcon>().Initialize( reward, true );
				// Stays hidden until AppearIcon.
				iconObj.SetActive(false);
				// IsNew is set only when a reward is given.
				IsNew = isNew;
			}
		}


		public void Open(System.Action _callback = null)
		{
			closeObj.SetActive(false);
			openObj.SetActive(true);
			callback = _callback;
			waitTime = 0.0f;
			mStep = STEP.OPEN;
		}
		

		public void AppearIcon()
		{
			// With no reward there is no icon, so only the state advances.
			if( iconObj != null ) {
				iconObj.SetActive(true);
				Hashtable args = new Hashtable();
				args.Add( "x", 0 );
				args.Add( "y", 0 );
				args.Add( "time", 0.3f );
				args.Add( "easetype", iTween.EaseType.easeInOutBack );
				args.Add( "islocal", true );
				// ScaleFrom grows the icon from zero width and height to its current scale over
				// 0.3s.
				iTween.ScaleFrom( iconObj, args );
			}
		}


		private void DialogResult( DialogManager.DIALOG_RESULT _result )
		{
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			// The callback runs after the dialog closes.
			if( callback != null ) { callback(); }

			mStep = STEP.END;
		}
	}
}
