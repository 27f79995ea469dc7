/*
 * Builds one selection icon per member in the player's member list during Awake, keyed 0 to n-1 in
 * enumeration order, and keeps selectedIconNo as the key of the selected icon. A selection can
 * come from an icon tap, the left or right buttons, or the default for the previous scene. Taps
 * and buttons first fade the screen out, and then Select marks the icon, re-lays the grid and
 * calls ChangeLive2D. ChangeLive2D loads the member's Live2D model behind a loading overlay and
 * tweens it in. After that it plays a scene-specific voice, runs the registered selection
 * callbacks, fades back in and invokes the load-complete action. The first load skips the voice,
 * callbacks and fade-in, and initLive2DFlg records that it has happened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Request = JALLELIX.Api.Request;
using Response = JALLELIX.Api.Response;

namespace JALLELIX
{
	/// <summary>
	/// キャラクター選択中
	/// </summary>
	public class CharacterSelectControll : JallelixBehaviour
	{
		#region 変数定義
		/// <summary>
		/// 選択中アイコンのリスト上の位置
		/// </summary>
		[SerializeField]
		[Header ("選択中アイコンNo.")]
		int selectedIconNo = 0;
		/// <summary>
		/// アイコンリスト
		/// </summary>
		[SerializeField]
		[Header ("Iconルート")]
		private GameObject	iconRoot;
		/// <summary>
		/// 管理対象アイコン
		/// </summary>
		[SerializeField]
		[Header ("管理対象アイコン")]
		private Dictionary<int, GameObject>	iconList = new Dictionary<int, GameObject>();
		/// <summary>
		/// 左ボタン
		/// </summary>
		[SerializeField]
		[Header ("左ボタン")]
		private UISpriteButton leftButton;
		/// <summary>
		/// 右ボタン
		/// </summary>
		[SerializeField]
		[Header ("右ボタン")]
		private UISpriteButton rightButton;
		/// <summary>
		/// Prefab
		/// </summary>
		[SerializeField]
		[Header ("キャラクターアイコンプレハブ")]
		private GameObject iconPrefab;
		/// <summary>
		/// 日直アイコンオブジェクト
		/// </summary>
		[SerializeField]
		[Header ("日直アイコンオブジェクト")]
		private GameObject dutyIconObj;
		/// <summary>
		/// Live2Dテクスチャ
		/// </summary>
		[SerializeField]
		[Header ("Live2Dテクスチャオブジェクト")]
		private GameObject live2DTexture;
		/// <summary>
		/// ローディング表示プレハブ
		/// </summary>
		[SerializeField]
		[Header ("ローディング表示プレハブ")]
		private GameObject loadingPrefab;
		/// <summary>
		/// ライブ2Dデータを関連付けるかどうか
		/// </summary>
		[SerializeField]
		[Header ("ライブ2Dデータを関連付けるかどうか")]
		private bool live2DFlg = true;
		/// <summary>
		/// 出現時のアニメーション時間
		/// </summary>
		[SerializeField]
		[Header ("出現時のアニメーション時間")]
		float moveTime = 0.5f;
		/// <summary>
		/// 基本位置
		/// </summary>
		[SerializeField]
		[Header ("基本位置")]
		Vector3 basePosition = new Vector3(0.0f, 380.0f, 0.0f);
		/// <summary>
		/// Live2Dのフレームインの開始位置
		/// </summary>
		[SerializeField]
		[Header ("Live2Dのフレームイン時間")]
		float charaFrameInTime = 0.3f;
		/// <summary>
		/// Live2Dテクスチャの位置
		/// </summary>
		[SerializeField]
		[Header ("Live2Dテクスチャの基本位置")]
		Vector3 charaBasePosition = new Vector3(0.0f, -100.0f, 0.0f);
		/// <summary>
		/// Live2Dデータを初期化済みかどうか
		/// </summary>
		bool initLive2DFlg = false;
		/// <summary>
		/// 選択状態変化時に行う処理のリスト
		/// </summary>
		List<System.Action> selectedActionList = new List<System.Action>();
		/// <summary>
		/// Live2Dのロード完了時に行う処理
		/// </summary>
		System.Action m_on_load_compleate = null;

		/// <summary>
		/// Loading overlay created in Awake; it is shown while a Live2D model loads and hidden in
		/// the load callback.
		/// </summary>
		GameObject loadingObj;
		#endregion
		#region 定義
		/// <summary>
		/// 選択中アイコンのリスト上の位置
		/// </summary>
		public int Selected
		{
			get
			{
				return selectedIconNo;
			}
		}
		/// <summary>
		/// 現在選択状態であるメンバーのID
		/// </summary>
		public int SelectedMemberID
		{
			get
			{
				// Selected is an iconList key assigned in Awake, not a member ID, so this maps
				// that position to the member its icon represents.
				return iconList[Selected].GetComponent<CharacterSelectIcon>().MemberID;
			}
		}
		/// <summary>
		/// 現在選択状態であるメンバー
		/// </summary>
		public Data.Member SelectedMember
		{
			get
			{
				Dictionary<int, Data.Member> memberList = GameManager.Instance.Player.GetJallelixMemberList();
				// A member ID absent from the player's list makes the dictionary indexer throw.
				return memberList [SelectedMemberID];
			}
		}
		/// <summary>
		/// Live2Dの初期化済みかどうか
		/// </summary>
		public bool IsInit
		{
			get
			{
				return initLive2DFlg;
			}
		}
		/// <summary>
		/// Oadコンプリート時の処理セット
		/// </summary>
		public System.Action OnLoadCompleate
		{
			set
			{
				// Holds a single action that runs after every load in ChangeLive2D; setting it
				// replaces the previous one.
				m_on_load_compleate = value;
			}
		}
		/// <summary>
		/// UI　前のキャラボタン
		/// </summary>
		public UISpriteButton LeftButton
		{
			get
			{
				return leftButton;
			}
			set
			{
				// Swapping in a new button also moves the tap handler onto it, clearing that
				// button's earlier handlers first.
				leftButton = value;
				// ボタンイベント設定
				leftButton.ClearTapEvent();
				leftButton.SetTapEvent(LeftButtonTap);
			}
		}
		/// <summary>
		/// UI　次のキャラボタン
		/// </summary>
		public UISpriteButton RightButton
		{
			get
			{
				return rightButton;
			}
			set
			{
				rightButton = value;
				// ボタンイベント設定
				rightButton.ClearTapEvent();
				rightButton.SetTapEvent(RightButtonTap);
			}
		}
		#endregion
		#region 初期化
		protected override void Awake ()
		{
			// The overlay is parented to this object's parent rather than to this object, so it is
			// not carried along by this panel's slide tweens.
			loadingObj = Instantiate(loadingPrefab);
			loadingObj.transform.parent = this.transform.parent;
			loadingObj.transform.position = Vector3.zero;
			loadingObj.transform.localScale = Vector3.one;
			loadingObj.SetActive(false);

			// リスト生成
			Dictionary<int, Data.Member> memberList = GameManager.Instance.Player.GetJallelixMemberList();
			// Icon keys run 0, 1, 2, ... in the member dictionary's enumeration order; with three
			// members the keys are 0, 1 and 2.
			int baseIndex = 0;
			foreach(var item in memberList)
			{
				GameObject obj = Instantiate(iconPrefab);
				obj.transform.parent = iconRoot.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				// Each icon gets its key as ID and Select as callback, so tapping an icon calls
				// Select with that key.
				obj.GetComponent<CharacterSelectIcon>().Initialize(baseIndex,item.Value.ID,Select);
				iconList.Add(baseIndex,obj);
				baseIndex++;
			}
			dutyIconObj.SetActive(false);

			// Gridを使用しリストを並び替える
			iconRoot.GetComponent<UIGrid>().Reposition();

			// 初期化済みフラグをfalseに
			initLive2DFlg = false;

			// 選択状態をリストの先頭にする
			Select(-1);

			// ボタンイベント設定
			leftButton.SetTapEvent(LeftButtonTap);
			rightButton.SetTapEvent(RightButtonTap);
		}

		/// <summary>
		/// 開く
		/// </summary>
		private void OnEnable()
		{
			// Every activation replays the slide-in; Awake runs before the first OnEnable, so the
			// icons already exist by then.
			Open();
		}
		/// <summary>
		/// 開く
		/// </summary>
		public void Open()
		{
			// 位置初期化
			gameObject.SetActive(true);
			// MoveFrom starts at local y 600 and eases back to basePosition (y 380 by default), so
			// the position must be reset first.
			gameObject.transform.localPosition = basePosition;
			// アニメーション開始
			Hashtable tweenParam = new Hashtable();
			tweenParam.Add("y",600);
			tweenParam.Add("time",moveTime);
			tweenParam.Add("easetype",iTween.EaseType.easeOutCirc);
			tweenParam.Add("islocal",true);
			// Icon taps stay off until EndOpen runs at the end of the slide.
			tweenParam.Add ("oncomplete", "EndOpen");
			tweenParam.Add ("oncompletetarget", gameObject);
			iTween.MoveFrom(gameObject,tweenParam);

			// アイコンのボタン反応を無効にする
			SetTapEnable(false);
		}
		/// <summary>
		/// 閉じる
		/// </summary>
		public void Close()
		{
			// アニメーション開始
			Hashtable tweenParam = new Hashtable();
			tweenParam.Add("y",600);
			tweenParam.Add("time",moveTime);
			tweenParam.Add("easetype",iTween.EaseType.easeOutCirc);
			tweenParam.Add("islocal",true);
			// EndClose deactivates the panel only after it has slid out; taps stay disabled in the
			// meantime.
			tweenParam.Add ("oncomplete", "EndClose");
			tweenParam.Add ("oncompletetarget", gameObject);
			iTween.MoveTo(gameObject,tweenParam);

			// アイコンのボタン反応を無効にする
			SetTapEnable(false);
		}
		/// <summary>
		/// Tappable only changes unselected icons, so the selected icon's collider is not touched
		/// here.
		/// </summary>
		private void EndOpen()
		{
			// アイコンのボタン反応を有効にする
			SetTapEnable(true);
		}
		private void EndClose()
		{
			gameObject.SetActive(false);
		}
		#endregion
		public void Select(int id = -1)
		{
			// idが設定されていない場合は現在選択しているキャラとする
			if (id < 0)
			{
				id = iconList[0].GetComponent<CharacterSelectIcon>().MemberID;
				// After the Episode or EpisodeResult scene, the member last used for an episode is
				// restored; after any other scene, the first deck's leader is chosen. The inner
				// break only leaves the foreach, and the outer break ends the case.
				switch (GameManager.Instance.BeforeSceneName) 
				{
				case "Episode":
				case "EpisodeResult":
					foreach(var item in iconList)
					{
						if(item.Value.GetComponent<CharacterSelectIcon>().MemberID == GameManager.Instance.Player.SelectedEpisodeMemberID)
						{
							id = item.Key;
							break;
						}
					}
					break;
				default:
					foreach(var item in iconList)
					{
						if(item.Value.GetComponent<CharacterSelectIcon>().MemberID == GameManager.Instance.Player.FirstDeckLeader.ID)
						{
							id = item.Key;
							break;
						}
					}
					break;
				}
			}

			// ボタン処理の切り替え
			CharacterSelectIcon script;
			// Icons with a different ID are deselected and the matching one is selected, with its
			// key stored in selectedIconNo; if no icon matches, none ends up selected and
			// selectedIconNo keeps its old value.
			foreach(var item in iconList)
			{
				script = item.Value.GetComponent<CharacterSelectIcon>();
				if (script.ID != id)
				{
					script.Selected = false;
				} 
				else
				{
					selectedIconNo = id;
					script.Selected = true;
				}
			}

			// Gridを使用しリストを並び替える
			iconRoot.GetComponent<UIGrid>().Reposition();

			// 日直表示設定
			SetDutyIcon();

			// 立ち絵設定
			ChangeLive2D();
		}
		/// <summary>
		/// 前のキャラをボタン 
		/// </summary>
		/// <param name="obj">ボタンHumanObject.</param>
		public void LeftButtonTap(GameObject sender)
		{
			// フェード中は操作を受け付けない
			if (GameManager.Instance.IsFade() == true || GameManager.Instance.IsFadeOut() == true) 
			{
				// Taps are ignored while either fade check is true, so a second tap cannot shift
				// the index during the black-out.
				return;
			}

			// 次の選択
			selectedIconNo--;
			// Wraps around: from key 0, left goes to the last key, so with 4 icons it goes to 3.
			if (selectedIconNo < 0) 
			{
				selectedIconNo = iconList.Count - 1;
			}

			// 黒背景アニメーション完了後に実行する処理
			GameManager.Instance.FadeOut( () => 
				{
					// Select runs only after the fade-out completes and reads selectedIconNo at
					// that moment; ChangeLive2D later fades the screen back in.
					Select (selectedIconNo);
				});
		}
		/// <summary>
		/// 次のキャラボタン 
		/// </summary>
		/// <param name="obj">ボタンHumanObject.</param>
		public void RightButtonTap(GameObject sender)
		{
			// フェード中は操作を受け付けない
			if (GameManager.Instance.IsFade() == true || GameManager.Instance.IsFadeOut() == true) 
			{
				return;
			}

			// 次の選択
			selectedIconNo++;
			// Wraps around: from the last key (Count - 1) right goes back to 0.
			if (selectedIconNo >= iconList.Count) 
			{
				selectedIconNo = 0;
			}

			// 黒背景アニメーション完了後に実行する処理
			GameManager.Instance.FadeOut( () => 
				{
					Select (selectedIconNo);
				});
		}
		/// <summary>
		/// 日直アイコンの表示設定
		/// </summary>
		private void SetDutyIcon()
		{
		}
		public void AddSelectedCallback( System.Action callback )
		{
			// Callbacks only accumulate; every one runs on each selection after the first Live2D
			// load.
			selectedActionList.Add(callback);
		}
		/// <summary>
		/// 指定したメンバー一覧の未開放エピソードをマーキング
		/// </summary>
		/// <param name="memberIDList">メンバーID</param>
		public void CheckEpisodeMark(Response.UserMemberEpisode[] episodeList )
		{
			// 全マーク除去
			ClearMarke();

			// All marks are cleared first, then every icon whose member has an entry with
			// new_episode_flg 1 is marked; one flagged entry is enough for that member.
			foreach(var item in episodeList)
			{
				if (item.new_episode_flg == 1)
				{
					foreach(var icon in iconList)
					{
						// idが一致した場合表示状態を切り替える
						if(icon.Value.GetComponent<CharacterSelectIcon>().MemberID == item.member_id)
						{
							icon.Value.GetComponent<CharacterSelectIcon>().Marked = true;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// 指定したメンバー一覧の未開放エピソードをマーキング
		/// </summary>
		/// <param name="memberIDList">メンバーID</param>
		public void CheckMissionMark(List<Data.Mission> missionList )
		{
			// 全マーク除去
			ClearMarke();

			foreach(var item in missionList)
			{
				// Any mission whose Status is not 1 marks its member's icon; the inner break stops
				// at the first icon for that member.
				if(item.Status != 1)
				{
					foreach(var icon in iconList)
					{
						// idが一致した場合表示状態を切り替える
						if(icon.Value.GetComponent<CharacterSelectIcon>().MemberID == item.Data.member_id)
						{
							icon.Value.GetComponent<CharacterSelectIcon>().Marked = true;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// アイコンのマーキング
		/// </summary>
		/// <param name="markList">メンバーIDとマーキング状態</param>
		public void CheckMark(Dictionary<int,bool> markList )
		{
			foreach(var item in markList)
			{
				// Here the keys are iconList positions, not member IDs, and icons missing from
				// markList keep their current mark.
				iconList[item.Key].GetComponent<CharacterSelectIcon>().Marked = item.Value;
			}
		}

		public void ClearMarke()
		{
			foreach(var item in iconList)
			{
				item.Value.GetComponent<CharacterSelectIcon>().Marked = false;
			}
		}

		private void SetTapEnable(bool flg)
		{
			foreach(var item in iconList)
			{
				// The icon's setter ignores this value for the selected icon.
				item.Value.GetComponent<CharacterSelectIcon>().Tappable = flg;
			}
		}
		#region 2D -> 3D化
		/// <summary>
		/// Live2Dの切り替え
		/// </summary>
		private void ChangeLive2D()
		{
			// When live2DFlg is false, no model loads, but the callbacks, the fade-in and the
			// completion action still run, synchronously.
			if (live2DFlg)
			{
				//Live2Dの切り替え
				loadingObj.SetActive(true);
				// The overlay stays up until LoadLive2D invokes this callback; the model is chosen
				// by the selected member's CostumeID and drawn into live2DTexture's UITexture.
				SingletonMonoBehaviour<Live2DModelController>.Instance.LoadLive2D(SelectedMember.CostumeID, live2DTexture.GetComponent<UITexture>(), () =>
				{
					//位置初期化
					live2DTexture.transform.localPosition = charaBasePosition;
					//画面外から出現
					Hashtable tweenParam = new Hashtable();
					// MoveFrom drops the texture to local y -1100 and eases it back to
					// charaBasePosition (y -100 by default), overshooting slightly with
					// easeOutBack.
					tweenParam.Add("y", -1100);
					tweenParam.Add("time", charaFrameInTime);
					tweenParam.Add("easetype", iTween.EaseType.easeOutBack);
					tweenParam.Add("islocal", true);
					iTween.MoveFrom(live2DTexture, tweenParam);

					//初回以降のキャラ切り替え時の処理
					if (initLive2DFlg)
					{
						//Voice再生
						SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(SelectedMemberID, AudioManager.VoiceChannel.Leader);

						//シーンごとに変更
						switch (GameManager.Instance.CurrentSceneName)
						{
							//ミッション
							case "Mission":
								// The voice depends on the current scene; scenes other than
								// Mission and EpisodeSelect play no voice here.
								SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_HOME_TO_MISSION, SelectedMemberID);
								break;
							//エピソード
							case "EpisodeSelect":
								SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_EP_CHOICE_CHARA, SelectedMemberID);
								break;
						}

						//キャラ選択時処理
						if (selectedActionList.Count > 0)
						{
							foreach (var action in selectedActionList)
							{
								action();
							}
						}

						//シーン切り替え時フェード中は黒背景を消去する
						if (GameManager.Instance.IsFadeOut() == true)
						{
							// Ends the black-out that the tap handlers started before calling
							// Select.
							GameManager.Instance.FadeIn();
						}
					}
					// Set only after the first load, so the voice, callbacks and fade-in above run
					// only on later selections.
					initLive2DFlg = true;
					loadingObj.SetActive(false);
					if (m_on_load_compleate != null)
					{
						// Unlike the block above, the completion action also runs on the first
						// load.
						m_on_load_compleate();
					}
				});
			} 
			else
			{
				//キャラ選択時処理
				if (selectedActionList.Count > 0)
				{
					foreach (var action in selectedActionList)
					{
						action();
					}
				}

				//初回以降のキャラ切り替え時、フェード中は黒背景を消去する
				if (initLive2DFlg && GameManager.Instance.IsFadeOut() == true)
				{
					// As in the Live2D branch, the fade-in happens only after the first selection.
					GameManager.Instance.FadeIn();
				}
				initLive2DFlg = true;
				if (m_on_load_compleate != null)
				{
					m_on_load_compleate();
				}
			}
		}

		#endregion
	}
}
