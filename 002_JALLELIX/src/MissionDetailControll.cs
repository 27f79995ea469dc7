/*
 * Shows the detail panel for one mission. Open fills the labels and reward icons through
 * Initialize, shows the panel and plays iTween entrance animations. Close plays the exit
 * animation, and its completion calls EndClose, which hides the panel and reopens the mission
 * list. Reward icons made by an earlier Open are destroyed before new ones are created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class MissionDetailControll : JallelixBehaviour
	{
		#region variable

		[Header("吹き出しオブジェクト")]
		[SerializeField]
		private GameObject balloonObj = null;
		[SerializeField]
		[Header("吹き出しラベル")]
		private UILabel balloonLabel = null;

		[SerializeField]
		[Header("インフォメーション")]
		private GameObject clearInfoObj = null;
		[SerializeField]
		[Header("クリア条件ラベル")]
		private UILabel targetLabel = null;

		[SerializeField]
		[Header("報酬オブジェクトリスト")]
		private List<GameObject> rewardObjList = new List<GameObject>();
		[Header("報酬個数ラベルリスト")]
		[SerializeField]
		private List<UILabel> rewardNumLabelList = new List<UILabel>();

		[SerializeField]
		[Header("Live2Dオブジェクト")]
		private GameObject live2DObject = null;

		[Header("出現時のアニメーション時間")]
		[SerializeField]
		private float moveTime = 0.5f;


		[Header("お願いリストコントロール")]
		[SerializeField]
		private MissionListControll missionListControll = null;

		[Header("ウィンドウ位置")]
		[SerializeField]
		private Vector3 infoPosition = new Vector3(-58f,49f,0f);
		[Header("ふきだし位置")]
		[SerializeField]
		private Vector3 balloPosition = new Vector3(110f,210f,0f);

		[Header("アイコンプレハブ")]
		[SerializeField]
		private GameObject iconPrefab = null;

		#endregion

		private JALLELIX.Data.Mission mission;
		private List<GameObject> iconList = new List<GameObject>();

		#region field

		public void Open(JALLELIX.Data.Mission _mission){
			Initialize(_mission);
			this.gameObject.SetActive(true);
			// The start positions are reset because the MoveFrom tweens animate toward the current
			// position, and Close leaves the info panel at x 480 and the balloon at zero scale.
			clearInfoObj.transform.localPosition = infoPosition;
			balloonObj.transform.localPosition   = balloPosition;

			Hashtable htInfo = new Hashtable();
			htInfo.Add("x", 480);
			htInfo.Add("time", moveTime);
			htInfo.Add("easetype", iTween.EaseType.easeOutCirc);
			htInfo.Add("islocal", true);
			
			// The info panel slides from local x 480 back to infoPosition over moveTime.
			iTween.MoveFrom(clearInfoObj, htInfo);
			
			// ballonObj
			balloonObj.transform.localScale = Vector3.one;
			Hashtable htBal = new Hashtable();
			htBal.Add("x", 0);
			htBal.Add("y", 0);
			htBal.Add("time", moveTime);
			htBal.Add("easetype", iTween.EaseType.easeInOutCubic);
			htBal.Add("islocal", true);
			// ScaleFrom with x and y of 0 grows the balloon from nothing up to scale one.
			iTween.ScaleFrom(balloonObj, htBal);
			
			Hashtable htLive = new Hashtable();
			htLive.Add("x", live2DObject.transform.position.x);
			htLive.Add("y", live2DObject.transform.position.y);
			htLive.Add("time", moveTime);
			htLive.Add("easetype", iTween.EaseType.easeOutCubic);
			// The balloon also moves from the Live2D object's world position, because this table
			// has no islocal entry.
			iTween.MoveFrom(balloonObj, htLive);
		}

		public void Close(){
			Hashtable htInfo = new Hashtable();
			htInfo.Add("x", 480);
			htInfo.Add("time", moveTime);
			htInfo.Add("easetype", iTween.EaseType.easeOutCirc);
			htInfo.Add("islocal", true);
			// Only the info tween carries oncomplete, so EndClose runs once, moveTime after Close
			// starts.
			htInfo.Add("oncomplete", "EndClose");
			htInfo.Add("oncompletetarget", this.gameObject);
			
			iTween.MoveTo(clearInfoObj, htInfo);
			
			// ballonObj
			Hashtable htBal = new Hashtable();
			htBal.Add("x", 0);
			htBal.Add("y", 0);
			htBal.Add("time", moveTime);
			htBal.Add("easetype", iTween.EaseType.easeInOutCubic);
			htBal.Add("islocal", true);
			iTween.ScaleTo(balloonObj, htBal);

		}

		private void EndClose(){
			this.gameObject.SetActive(false);
			// Hiding first and then opening the list hands control back to the mission list view.
			missionListControll.Open();
		}

		public void Initialize(JALLELIX.Data.Mission _mission){
			mission = _mission;
			balloonLabel.text = mission.StartMessage;
			targetLabel.text = mission.Data.mission_info;
			
			SetRewardLabel(mission.PrizeList);
		}

		/// <summary>
		/// Prizes are paired with the reward slots and amount labels by position. The two
		/// enumerators advance together, so prizeList must not have more entries than either slot
		/// list.
		/// </summary>
		private void SetRewardLabel(List<JALLELIX.Data.MissionPrize> prizeList){

			foreach(GameObject icon in iconList){
				Destroy(icon);
			}
			iconList.Clear();

			IEnumerator<GameObject> iteratorObj = rewardObjList.GetEnumerator();
			IEnumerator<UILabel> iteratorLabel = rewardNumLabelList.GetEnumerator();

			foreach(JALLELIX.Data.MissionPrize prize in prizeList){
				iteratorObj.MoveNext();
				iteratorLabel.MoveNext();

				GameObject obj = iteratorObj.Current;
				UILabel label = iteratorLabel.Current;

				GameObject icon = GameObject.Instantiate(iconPrefab);
				icon.transform.parent = obj.transform;
				icon.transform.localPosition = Vector3.zero;
				icon.transform.localScale = Vector3.one;

				// The prize is copied into a RewardBase so RewardIcon gets category, value and
				// amount in its own type.
				JALLELIX.Data.RewardBase reward = new JALLELIX.Data.RewardBase();
				reward.category = prize.Category;
				reward.value = prize.Value;
				reward.amount = prize.Amount;

				icon.GetComponent<RewardIcon>().Initialize(reward, true);

				// For example, an amount of 3 shows "x3".
				label.text = "x" + reward.amount;

				iconList.Add(icon);

			}


		}



		#endregion

	}
}
