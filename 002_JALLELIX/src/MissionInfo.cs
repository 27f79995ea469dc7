/*
 * Controls the mission screen. On the first Update it requests the mission list from MissionApi,
 * turns each entry into a Mission, and builds a member-by-rank lookup of feeling prizes. Once the
 * list arrives, it sets up the list and favorite views, fades in the first time only, and starts
 * the mission tutorial. StartReceiveMissionReward claims a reward, keeps the response for
 * GetFavoriteReward and starts the clear dialog. A failed request goes through OnError, and on
 * timeout or network error it retries by starting the same coroutine again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JALLELIX
{
	public class MissionInfo : MetaSceneBehaviour
	{
		[SerializeField]
		private MissionListControll missionListControll = null;
		[SerializeField]
		private FavoriteInfo favoriteInfo = null;
		[SerializeField]
		private RewardReceiveControll rewardReceiveControll = null;
		[SerializeField]
		private CharacterSelectControll characterSelect = null;

		/// <summary>
		/// Set to false when each request starts and to true only when it succeeds.
		/// </summary>
		public bool IsSuccess{ get; set;}
		/// <summary>
		/// INIT makes the first Update start the fetch.
		/// </summary>
		private STEP mStep = STEP.INIT;
		private Api.Response.UserMissionPrizeList receivedPrizeData = null;
		private List<JALLELIX.Data.Mission> missionList;
		/**
		 *	<memberID,<rank,feelingPrize>>
		 */
		private Dictionary<int, Dictionary<int, Api.Response.FeelingPrize> > feelingPrizeList = new Dictionary<int, Dictionary<int, Api.Response.FeelingPrize>>();
		/// <summary>
		/// Stored in a field so a retried claim sends the same id.
		/// </summary>
		private int rewardID = 0;

		public List<JALLELIX.Data.Mission> MissionList{
			get{
				return missionList;
			}
		}

		public Api.Response.UserMissionPrizeList ReceivedPrize{
			get{
				return receivedPrizeData;
			}
		}

		private enum STEP{
			INIT,
			LIST_GET_WAIT,
			LIST_GET_END,
			WAIT,

		}

		protected override void Awake()
		{
			base.Awake();
			// Fading is requested here by hand in LIST_GET_END instead.
			autoFadeInFlg = false;
			mStep = STEP.INIT;
		}
		
		protected override void Start ()
		{
			base.Start ();
		}
		
		protected override void Update ()
		{
			base.Update ();
			switch(mStep){
			case STEP.INIT:
				GetMissionListStart();
				break;
			case STEP.LIST_GET_WAIT:
				break;
			case STEP.LIST_GET_END:
				// リスト初期化
				missionListControll.StartMissionInfo();
				// お気に入りメッセージ初期化
				favoriteInfo.Initialize();
                // initFlg limits the fade-in and the voice to the first load. A later
                // GetMissionListStart refetches without fading, but the tutorial coroutine starts
                // again each time.
                if(!initFlg)
                {
                    // フェードイン
                    SingletonMonoBehaviour<GameManager>.Instance.FadeIn(() => {
                        // Voice再生
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.VC_HOME_TO_MISSION);
                    });
                    initFlg = true;
                }
				
				mStep = STEP.WAIT;
				
				// チュートリアル
				StartCoroutine(StartTutorial_Coroutine());

				break;
			case STEP.WAIT:
				break;
			}
		}

        private bool initFlg;

		public void GetMissionListStart(){
			// The step changes before the coroutine starts, so Update does not launch a second
			// fetch.
			mStep = STEP.LIST_GET_WAIT;
			StartCoroutine(GetMissionList_Coroutine());
		}
		
		private IEnumerator GetMissionList_Coroutine(){
			MissionApi api = GetComponent<MissionApi>();
			
			IsSuccess = false; 
			
			using (ApiRequest<Api.Response.UserMission> req = api.GetMissionList())
			{
				yield return req;
				
				if (req.IsSuccess) 
				{
					IsSuccess = true;

					Api.Response.Mission[] missions = req.Response.missions;
					
					// The first success creates the list and sends the mode event. Later fetches
					// clear the same list, so anyone holding MissionList sees the new contents.
					if(missionList != null){
						missionList.Clear();
					}else{
						missionList = new List<JALLELIX.Data.Mission>();
                        SingletonMonoBehaviour<PartyTrackManager>.Instance.SendModeEvent(null);
					}
					
					foreach(Api.Response.Mission mission in missions){
						JALLELIX.Data.Mission data = new JALLELIX.Data.Mission(mission);
						missionList.Add(data);
					}
					
					CreateFeelingPrizeList(req.Response.feeling_prizes);
					
					mStep = STEP.LIST_GET_END;
				}
				else
				{
					// The retry callback starts a fresh coroutine, and the step stays
					// LIST_GET_WAIT until some attempt succeeds.
					yield return StartCoroutine(OnError(req,()=>							 
					                                    {
						StartCoroutine(GetMissionList_Coroutine());
					}));
				}
			}
		}

		private IEnumerator StartTutorial_Coroutine()
		{
            // The tutorial waits until the fade has finished.
            while (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
            {
                yield return null;
            } 
			yield return SingletonMonoBehaviour<TutorialManager>.Instance.Execute("mission01");
		}
	
		
		public void StartReceiveMissionReward(int id){
			rewardID = id;
			StartCoroutine(ReceiveMissionReward_Coroutine());
		}
		
		private IEnumerator ReceiveMissionReward_Coroutine(){
			// 取得
			MissionApi api = GetComponent<MissionApi>();
			
			IsSuccess = false; 
			
			using (ApiRequest<Api.Response.UserMissionPrizeList> req = api.ReceiveMissionReward(rewardID)) 
			{
				yield return req;
				
				if (req.IsSuccess) 
				{
					IsSuccess = true;

					// GetFavoriteReward reads this response, so it stays null until the first
					// successful claim.
					receivedPrizeData = req.Response;
					
					//お気に入りメッセージ開始
					rewardReceiveControll.MissionClearDialogStart();

					favoriteInfo.Initialize();

				}else
				{
					yield return StartCoroutine(OnError(req,()=>							 
					                                    {
						StartCoroutine(ReceiveMissionReward_Coroutine());
					}));
				}
			}
	}

		/// <summary>
		/// Rebuilds a lookup from member_id to rank to prize. A repeated member and rank pair makes
		/// Dictionary.Add throw.
		/// </summary>
		private void CreateFeelingPrizeList(Api.Response.FeelingPrize[] prizeArray)
		{
			foreach(KeyValuePair<int, Dictionary<int, Api.Response.FeelingPrize> > kvp in feelingPrizeList)
			{
				kvp.Value.Clear();
			}
			feelingPrizeList.Clear();
			
			feelingPrizeList = new Dictionary<int, Dictionary<int, Api.Response.FeelingPrize>>();
			
			foreach(Api.Response.FeelingPrize prize in prizeArray)
			{
				//当該メンバーIDが存在するか
				if (feelingPrizeList.ContainsKey(prize.member_id))
				{
					Dictionary<int, Api.Response.FeelingPrize> data = feelingPrizeList[prize.member_id];
					//フィーリングランク(1,2,3に振りなおし)
					data.Add(prize.rank, prize);
				}
				else
				{
					Dictionary<int, Api.Response.FeelingPrize> data = new Dictionary<int, Api.Response.FeelingPrize>();
					//フィーリングランク(1,2,3に振りなおし)
					data.Add(prize.rank, prize);
					feelingPrizeList.Add(prize.member_id, data);
				}
			}
		}

		/// <summary>
		/// Returns a new list of the selected member's prizes sorted by ascending rank, for example
		/// ranks 3, 1, 2 become 1, 2, 3. An unknown member gives an empty list.
		/// </summary>
		public List<Api.Response.FeelingPrize> FeelingPrizeList
		{
			get
			{
				int memberID = characterSelect.SelectedMemberID;
				
				if (feelingPrizeList.ContainsKey(memberID))
				{
					Dictionary<int, Api.Response.FeelingPrize> data = new Dictionary<int, Api.Response.FeelingPrize>();
					if(feelingPrizeList.TryGetValue(memberID, out data))
					{
						List<Api.Response.FeelingPrize> returnValue = new List<Api.Response.FeelingPrize>(data.Values);
						returnValue.Sort((a,b) => {
							return a.rank - b.rank;
						});
						
						return returnValue;
					}
				}
				
				return new List<Api.Response.FeelingPrize>();
			}
		}

		/**
		 *	お気に入り報酬を取得
		 **/
		public JALLELIX.Data.RewardBase GetFavoriteReward(){
			
			// Must follow a successful claim, since receivedPrizeData is dereferenced.
			List<Api.Response.FeelingPrize> prizeList = FeelingPrizeList;
			
			if(receivedPrizeData.feeling_prize_ids != null && receivedPrizeData.feeling_prize_ids.Length > 0){
				
				foreach(JALLELIX.Api.Response.FeelingPrize prize in prizeList){
					// Only the first received feeling prize id is matched. If nothing matches in
					// the selected member's list, the result is null.
					if(receivedPrizeData.feeling_prize_ids[0] == prize.feeling_prize_id){
						return new JALLELIX.Data.RewardBase(){
							category = prize.category,
							value = prize.value,
							amount = prize.amount
						};					
					}
				}
			}
			return null;
		}

		private IEnumerator OnError(ApiRequest req, System.Action callback)
		{
			// Only timeouts and network errors call the callback and so retry. Server errors end
			// without retrying.
			if (req.IsTimeOut || req.IsNetworkError)
			{
				yield return req.TimeOutError(this, () => { callback(); });
			}
			else if (req.IsServerError)
			{
				DialogBase dialog = null;
				
				switch(req.ErrorCode)
				{
				//カードマスタIDとSKU IDのペアリングが取れなかった
				case Api.ErrorCode.CARD_NUM_LIMIT_OVER:
					dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR_2,DialogManager.DIALOG_BUTTON_TYPE.YES_NO,string.Empty,string.Empty,DialogClose);
					
					break;
					
				default:
					yield return req.DefaultError(this);
					
					yield break;
				}
				
				// Waits for the card-limit dialog to finish before closing it.
				while(!dialog.IsFinished)
				{
					yield return null;
				}
				
				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
		}
		
		private void DialogClose(DialogManager.DIALOG_RESULT _result)
		{
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}

		/// <summary>
		/// Needs a loaded mission list, since Where throws on a null source before the first
		/// successful fetch.
		/// </summary>
		public List<JALLELIX.Data.Mission> GetMissionListFromMemberID(int memberId){

			var resultList = missionList.Where(p=>p.Data.member_id == memberId);

			return resultList.ToList<JALLELIX.Data.Mission>();
		}
	}
}
