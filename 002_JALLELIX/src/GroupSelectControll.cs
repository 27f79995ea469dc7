/*
 * Sets up the team selection screen. It fills the helper plate and stage title from the player's
 * selections, prepares the deck controller, wires the back and sortie buttons, and slides the
 * panels in. The sortie button sends no request itself: Start binds ApiStartBattle to the
 * GroupSelect object's method, and OnSortieButton passes the stage id, deck number and helper to
 * it. The back button slides the panels out and fades to HelperSelect.
 */
using JALLELIX;
using System;
using System.Collections;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Api.Request;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// GroupSelect
	/// </summary>
	public class GroupSelectControll : MetaSceneBehaviour {

		private enum STEP : int {
			INIT = 0,
			ANIM_START,
			ANIM_WAIT,
			WAIT,
			END,
		}

		[SerializeField]
		[Header("戻るボタン")]
		private UISpriteButton backButton;

		[SerializeField]
		[Header("グループ選択オブジェクト")]
		private GameObject deckSelectObj;

		[SerializeField]
		[Header("出撃ボタン")]
		private GameObject sortieButtonObj;

		[SerializeField]
		[Header("助っ人プレート")]
		private GameObject helperPlateObj;

		[SerializeField]
		[Header("ステージタイトル")]
		private GameObject stageTitleObj;

		[SerializeField]
		[Header("ステージタイトルラベル")]
		private UILabel stageTitleLabel;

		[SerializeField]
		[Header("スライドいん時間")]
		private float moveTime = 0.5f;

		private STEP mStep;
		private SelectDeckController selectDeckController;

		#region Variable Event
		/// <summary>
		/// Null until Start adds GroupSelect's handler to it.
		/// </summary>
		System.Action<int,int,JALLELIX.Data.Helper> ApiStartBattle;
		#endregion
		protected override void Awake() {
			base.Awake();
			IsTakeoverBGM = true;
		}

		protected override void Start () 
		{
			base.Start();

	        // No callback is passed, so the plate's tap button ends up disabled and the plate only
	        // shows the selected helper.
	        helperPlateObj.GetComponent<HelperPlateObj>().SetParam(
	            0, //_index
	            SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedHelper, 
	            true
	            );

			stageTitleLabel.text = SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedStageData.Data.stage_name;

			// Found by its full hierarchy path, so renaming or moving that object breaks this
			// lookup.
			selectDeckController = GameObject.Find("MetaUI/PanelRoot/GroupSelectRoot/SelectDeckController").GetComponent<SelectDeckController>();

			selectDeckController.InitializeAllDeckControl();
			selectDeckController.SetActiveDeckControl(true);

			backButton.SetTapEvent(OnBackButton);

			sortieButtonObj.GetComponent<UISpriteButton>().SetTapEvent(OnSortieButton);

			SetSlidInTween();

			// Requires a scene object named GroupSelect that carries a GroupSelect component.
			ApiStartBattle += GameObject.Find("GroupSelect").GetComponent<GroupSelect>().ApiStartBattle;

			 //共通ヘッダーの戻るボタンのタイトル表示
			GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().SetTitleLabel(JallelixStringList.Info.SORTIE_TEAM_TITLE);

			mStep = STEP.INIT;
		}

		protected override void Update () 
		{
			// Only INIT does anything, moving straight to WAIT on the first frame; the other steps
			// are idle.
			switch(mStep) {
				case STEP.INIT:
					mStep = STEP.WAIT;
					break;
				case STEP.ANIM_START:
					break;
				case STEP.ANIM_WAIT:
					break;
				case STEP.WAIT:
					break;
				case STEP.END:
					break;
			}
		}

		private void SetSlidInTween()
		{
			// MoveFrom starts each object at local x 640 and eases it back to its placed position
			// over moveTime. All four objects use the same settings.
			var hash1 = new Hashtable();
			hash1.Add("x", +640);
			hash1.Add("time", moveTime);
			hash1.Add("easetype", iTween.EaseType.easeOutQuint);
			hash1.Add("islocal", true);
			iTween.MoveFrom(sortieButtonObj, hash1);

			var hash2 = new Hashtable();
			hash2.Add("x", +640);
			hash2.Add("time", moveTime);
			hash2.Add("easetype", iTween.EaseType.easeOutQuint);
			hash2.Add("islocal", true);
			iTween.MoveFrom(helperPlateObj, hash2);

			var hash3 = new Hashtable();
			hash3.Add("x", +640);
			hash3.Add("time", moveTime);
			hash3.Add("easetype", iTween.EaseType.easeOutQuint);
			hash3.Add("islocal", true);
			iTween.MoveFrom(stageTitleObj, hash3);

			var hash4 = new Hashtable();
			hash4.Add("x", +640);
			hash4.Add("time", moveTime);	
			hash4.Add("easetype", iTween.EaseType.easeOutQuint);
			hash4.Add("islocal", true);
			iTween.MoveFrom(deckSelectObj, hash4);
		}

		private void SetSlidoutTween()
		{
			// MoveTo sends each object to local x 640, the same spot the slide-in starts from.
			var hash1 = new Hashtable();
			hash1.Add("x", +640);
			hash1.Add("time", moveTime);
			hash1.Add("easetype", iTween.EaseType.easeOutQuint);
			hash1.Add("islocal", true);
			iTween.MoveTo(sortieButtonObj, hash1);

			var hash2 = new Hashtable();
			hash2.Add("x", +640);
			hash2.Add("time", moveTime);
			hash2.Add("easetype", iTween.EaseType.easeOutQuint);
			hash2.Add("islocal", true);
			iTween.MoveTo(helperPlateObj, hash2);

			var hash3 = new Hashtable();
			hash3.Add("x", +640);
			hash3.Add("time", moveTime);
			hash3.Add("easetype", iTween.EaseType.easeOutQuint);
			hash3.Add("islocal", true);
			iTween.MoveTo(stageTitleObj, hash3);

			var hash4 = new Hashtable();
			hash4.Add("x", +640);
			hash4.Add("time", moveTime);	
			hash4.Add("easetype", iTween.EaseType.easeOutQuint);
			hash4.Add("islocal", true);
			iTween.MoveTo(deckSelectObj, hash4);
		}

		private void OnBackButton(GameObject sender)
		{
			SetSlidoutTween();
			// The slide-out starts at once, while setNextScene begins the fade alongside it.
			setNextScene("HelperSelect");
		}

		private void OnSortieButton(GameObject sender)
		{
			// The controller's index is zero-based while the request takes a deck number starting
			// at 1, so index 0 sends deck 1.
			int _deck_number = selectDeckController.SelectedDeckIndex + 1;

			ApiStartBattle(SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedStageID,
			               _deck_number,
			               SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedHelper
			              );
		}

		private void setNextScene(string sceneName, bool loading = false) {
			// Does nothing while a fade is running, so repeated taps cannot queue a second scene
			// load.
			if (SingletonMonoBehaviour<GameManager>.Instance.IsFade() == true) return;

			SingletonMonoBehaviour<GameManager>.Instance.FadeOut(()=> {
				SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(sceneName, loading);
			});
		}
	}
}
