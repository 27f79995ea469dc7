/*
 * Shows the selected member's name, affection rank, remaining-points gauge and up to two rank
 * rewards on the mission screen, and plays the affection gain sequence after a mission is cleared.
 * AddFavoriteParam stores the gain and a finish callback, then spawns hearts that fly from the
 * Live2D model to the member rank card, and the last heart's HomingEffect is given
 * SetFavoriteTween. SetFavoriteTween and FavoriteParamGaugeComplete call each other: they fill the
 * gauge with iTween and rank the member up each time it fills. favoriteParam, favoriteMaxParam,
 * favoriteAddParam and addLV carry the progress between those steps. When the gain is used up, the
 * member's points are taken from the server prize, and any rank-ups are passed on as hearts to the
 * user rank before the callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Data;
using JALLELIX.Api.Response;
using UnityEngine;

/// <summary>
/// 仕様
/// →メンバーのお願いクリア時に表示される仕様だけど流用する
/// </summary>

/// <summary>
/// FavoriteInfo.cs
/// お願い選択画面のお願いクリア時に更新する好感度UIを管理
/// MissionSelectの子クラスに配置
/// </summary>

namespace JALLELIX
{
	public class FavoriteInfo : JallelixBehaviour
	{
		//---------------------------
		// インスペクターからセット
		//---------------------------
		//-- お願い全体管理スクリプト
		[SerializeField, Header("お願い全体管理")]
		private MissionInfo missionInfo;
		
		//-- メンバー名
		[SerializeField, Header("名前ラベル")]
		private UILabel nameLabel;

		//-- メンバーのランク表示オブジェクト
		[SerializeField, Header("メンバーのランク表示オブジェクト")]
		private GameObject memberRankObj;

		//-- ユーザーのランク表示オブジェクト
		[SerializeField, Header("ユーザーのランク表示オブジェクト")]
		private GameObject userRankObj;
		
		//-- メンバーのランクラベル
		[SerializeField, Header("好感度LVラベル")]
		private UILabel favoriteLVLabel;
		
		//-- メンバーのランクゲージ
		[SerializeField, Header("好感度ゲージ")]
		private SpriteGauge favoriteGauge;
		
		//-- メンバーのランクゲージ数値
		[SerializeField, Header("好感度数値ラベル")]
		private UILabel favoriteNumLabel;
		
		//-- メンバーのランク報酬
		[SerializeField, Header("好感度報酬ラベル")]
		private List<UILabel> rewardLabel = new List<UILabel>();
		
		//-- キャラ切り替えボタン
		[SerializeField, Header("キャラクターセレクトコントロール")]
		private CharacterSelectControll characterSelect;
		
		//-- Live2Dオブジェクト
		[SerializeField, Header("Live2Dオブジェクト")]
		private GameObject live2DObj;
		
		//-- ハートのエフェクトオブジェクト
		[SerializeField, Header("ハートオブジェクト")]
		private HeartBeat heartBeat;
		
		//-- キャラ切り替え用のボタン
		[SerializeField, Header("キャラクタ切り替え←ボタン")]
		private GameObject leftButton;
		[SerializeField, Header("キャラクタ切り替え→ボタン")]
		private GameObject rightButton;

		//-- 好感度UIの開始アニメーションの展開フレーム
		[SerializeField, Header("バーのアニメーション時間速い")]
		private float barAnimTimeFast = 0.5f;
		[SerializeField, Header("バーのアニメーション時間遅い")]
		private float barAnimTimeLong = 1.0f;
		[SerializeField, Header("登場時のアニメーション時間")]
		private float moveTime = 0.5f;

		//-- エフェクトプレハブ
		[SerializeField, Header("ハート移動演出プレハブ")]
		private List<GameObject> heartPrefab = new List<GameObject>();


		//-------------------------------
		//-- プロパティ
		//-------------------------------
		//-- 切り替えボタンの表示
		public bool CharacterChangeEnable
		{
			// Setter only; it shows or hides both character switch buttons together.
			set
			{
				this.leftButton.SetActive(value);
				this.rightButton.SetActive(value);
			}
		}

		//--------------------------------
		//-- 非インスペクター非セットのパラメータ
		//--------------------------------
		private int favoriteLV;
		/// <summary>
		/// Points earned inside the current rank, that is the member's total minus the current
		/// rank's need_feeling.
		/// </summary>
		private int favoriteParam;
		/// <summary>
		/// Points between the current rank and the next one; 0 means there is no next rank, which
		/// stops the gauge tween in SetFavoriteTween.
		/// </summary>
		private int favoriteMaxParam;
		/// <summary>
		/// Gain still to be animated; it is reduced each time a fill step is scheduled.
		/// </summary>
		private int favoriteAddParam;
		/// <summary>
		/// Runs once the whole sequence ends, from SetFavoriteTween when there was no rank-up,
		/// otherwise from UserLVUp.
		/// </summary>
		private System.Action callback;
		
		/// <summary>
		/// Number of member rank-ups in the current sequence; it is sent as hearts to the user rank
		/// and cleared in UserLVUp.
		/// </summary>
		private int addLV;

		//------------------------------------
		// 初期化
		//------------------------------------
		protected override void Start()
		{
			//-- キャラの変更を通知してもらうようにコールバックを登録
			characterSelect.AddSelectedCallback(ChangeCharacter);
			// The selector gets the UISpriteButton components of the same two objects that
			// CharacterChangeEnable shows and hides.
			characterSelect.LeftButton = leftButton.GetComponent<UISpriteButton>();
			characterSelect.RightButton = rightButton.GetComponent<UISpriteButton>();
		}

		private void OnEnable() 
		{
			Hashtable hash = new Hashtable();
			hash.Add("y", -240);
			hash.Add("time", moveTime);
			hash.Add("easetype", iTween.EaseType.easeOutCirc);
			hash.Add("islocal", true);
			// MoveFrom jumps to local y -240 and eases back to the current position, so the panel
			// slides up every time it is enabled.
			iTween.MoveFrom(this.gameObject, hash);
		}

		//------------------------------------
		//-- パブリック初期化
		//------------------------------------
		public void Initialize()
		{
			// Does the same refresh as a character switch: name, rewards and gauge for the member
			// selected now.
			ChangeCharacter();
		}
		
		//------------------------------------
		//-- 報酬をセットする
		//------------------------------------
		void SetReward(List<FeelingPrize> prizeList)
		{
			int i = 0;
			// Fills one label per prize in list order, so rewardLabel needs at least as many
			// entries as prizeList.
			foreach(var prize in prizeList)
			{
				string dispReward = Master.Instance.GetRewardDisp(prize.category, prize.value, prize.amount);
				rewardLabel[i].text = dispReward;
				i++;
			}

			//最大で2つの報酬がセットされているので足りない分はなしに設定
			for(; i < 2; i++)
			{
				rewardLabel[i].text = "なし";
			}
		}
		
		//------------------------------------
		// 実際のプレイヤーデータを参照して表示を更新
		//------------------------------------
		public void UpdateFavoriteLVParam(int id = -1)
		{
			int memberID = characterSelect.SelectedMemberID;
			// A non-negative id overrides the selection, so the gauge can show another member.
			if(id >= 0) memberID = id;

			//-- キャラのレベルを取得
			Member member = GameManager.Instance.Player.MemberList[memberID];
			
			//-- 今のレベルと経験値を取得
			int LV = member.Rank;
			// Example: rank 3 needing 200 with GoodFeel 250 gives param 50.
			int param = member.GoodFeel - Master.Instance.MemberRankTable[LV].need_feeling;

			MemberRankMaster next = null;
			int nextRank = LV + 1;
			int max = 0;
			//-- 次のランクが存在していたら、次のランクに必要な経験値を求める
			if(Master.Instance.MemberRankTable.TryGetValue(nextRank, out next) == true)
			{
				// First sets an empty bar over the new range; the call below then sets the real
				// value and labels.
				SetFavoriteLVParam(LV, 0, next.need_feeling - Master.Instance.MemberRankTable[LV].need_feeling);
				// Continuing the example, a next rank needing 300 gives max 100, so the label
				// reads 50 points remaining.
				max = next.need_feeling - Master.Instance.MemberRankTable[LV].need_feeling;
			}
			else
			{
				// 最大レベル
			}

			SetFavoriteLVParam(LV, param, max);
		}

		//-------------------------------------
		// 好感度情報をセットして更新表示
		//-------------------------------------
		public void SetFavoriteLVParam(int LV, int param, int max)
		{
			favoriteLV = LV;
			favoriteParam = param;
			favoriteMaxParam = max;
			
			favoriteLVLabel.text = "" + favoriteLV;

			//-- ゲームではあと〜した表記に切り替わるので、その仕様を踏襲
			int result = max - favoriteParam;
			favoriteNumLabel.text = "" + result;
			
			favoriteGauge.MaxValue = max;
			favoriteGauge.CurrentValue = param;
		}
		
		//------------------------------------
		// 好感度を増やす
		//------------------------------------
		public void AddFavoriteParam(int param, System.Action _callback = null)
		{
			favoriteAddParam = param;

			callback = _callback;

			// The coroutine is started by its name as a string, so renaming it breaks this call
			// without a compile error; the gain is also the heart count, one heart per point.
			StartCoroutine("CreateHeartEffectFromCharaCoroutine", favoriteAddParam);
		}
		//------------------------------------
		// ユーザーのLVを増やす
		//------------------------------------
		public void AddUserLV(int param)
		{
			// Started by name like the member coroutine; param is the number of hearts sent to the
			// user rank.
			StartCoroutine("CreateHeartEffectToUserLVCoroutine", param);
		}

		//-- 好感度の増加演出
		public IEnumerator CreateHeartEffectFromCharaCoroutine(int num)
		{
			float waitTime = 0.1f;
			
			// One heart every 0.1 seconds; only the last one, i == num - 1, gets SetFavoriteTween,
			// so with num 0 neither the gauge tween nor the callback runs.
			for (int i = 0; i < num; i++)
			{
				AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MISSION_HEART_FAVO_LV);
				CreateHeartEffectFromChara(i == num - 1 ? true : false);
				yield return new WaitForSeconds(waitTime);
			}
		}
		//-- ユーザーのレベルアップ演出
		public IEnumerator CreateHeartEffectToUserLVCoroutine(int num)
		{
			float waitTime = 0.1f;

			for (int i = 0; i < num; i++)
			{
				// Only the last heart gets UserLVUp, so Player.RankUp runs once per call whatever
				// num is.
				CreateHeartEffectToUserLV(i == num - 1 ? true : false);
				yield return new WaitForSeconds(waitTime);
			}
		}

		private void CreateHeartEffectFromChara(bool endFlg = false)
		{
			// The heart is parented to the member rank card, then placed in world space 0.5 units
			// above the Live2D object.
			GameObject newObject = GameObject.Instantiate(heartPrefab[0]);
			newObject.transform.parent = memberRankObj.transform;
			newObject.transform.localScale = Vector3.one;
			newObject.transform.position = live2DObj.transform.position +
				new Vector3(0,0.5f,0);

			var homing = newObject.GetComponent<HomingEffect>();
			if (endFlg)
			{
				// The last heart starts the gauge sequence; every earlier heart only pulses the
				// card through BeatStart.
				homing.Initialize(memberRankObj, Vector3.zero, SetFavoriteTween);
			}
			else
			{
				homing.Initialize(memberRankObj, Vector3.zero, heartBeat.BeatStart);
			}
		}
		private void CreateHeartEffectToUserLV(bool endFlg = false)
		{
			AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MISSION_HEART_MEMBER_LV);
            
			// The second prefab starts at the member rank card's world position and is given the
			// user rank card as its target.
			GameObject newObject = GameObject.Instantiate(heartPrefab[1]);
			newObject.transform.parent = userRankObj.transform;
			newObject.transform.localScale = Vector3.one;
			newObject.transform.position = memberRankObj.transform.position;

			var homing = newObject.GetComponent<HomingEffect>();
			if (endFlg)
			{
				homing.Initialize(userRankObj, Vector3.zero, UserLVUp);
			}
			else
			{
				// Hearts before the last one get no callback.
				homing.Initialize(userRankObj, Vector3.zero);
			}


		}

		private void UserLVUp()
		{
			GameManager.Instance.Player.RankUp();
			// addLV is cleared before the callback so the next sequence counts from zero.
			addLV = 0;
			if (callback != null) callback();
		}

		//-- 好感度が増えるゲージのアニメーション設定
		private void SetFavoriteTween()
		{
			Hashtable hash = new Hashtable();
			
			//-- もし所持好感度を貰えるならアニメーションさせる
			if (favoriteAddParam > 0 && favoriteMaxParam > 0)
			{
				heartBeat.BeatStart();

				//-- 次のレベルが足りる場合
				if (favoriteMaxParam > favoriteParam + favoriteAddParam)
				{
					hash.Add("from", favoriteParam);
					hash.Add("to", favoriteParam + favoriteAddParam);
					hash.Add("time", barAnimTimeLong);
					hash.Add("easetype", iTween.EaseType.easeOutQuart);
					hash.Add("islocal", true);
					hash.Add("onUpdate", "FavoriteParamCountUp");
					hash.Add("onupdatetarget", this.gameObject);
					hash.Add("oncomplete", "SetFavoriteTween");
					hash.Add("oncompletetarget", this.gameObject);

					iTween.ValueTo(this.gameObject, hash);

					// The fields change at once, not on tween completion, so the re-entry from
					// oncomplete finds favoriteAddParam 0 and finishes.
					favoriteParam += favoriteAddParam;
					favoriteAddParam = 0;

				}
				else
				{
					hash.Add("from", favoriteParam);
					hash.Add("to", favoriteMaxParam);
					hash.Add("time", barAnimTimeFast);
					hash.Add("easetype", iTween.EaseType.linear);
					hash.Add("islocal", true);
					hash.Add("onupdate", "FavoriteParamCountUp");
					hash.Add("onupdatetarget", this.gameObject);
					hash.Add("oncomplete", "FavoriteParamGaugeComplete");
					hash.Add("oncompletetarget", this.gameObject);
					iTween.ValueTo(this.gameObject, hash);

					// Example: param 80, max 100, add 50 fills to 100 and leaves 30; after the
					// rank-up the next step tweens 0 to 30 if the new range is above 30.
					favoriteAddParam -= (favoriteMaxParam - favoriteParam);
				}
			}
			else
			{
				// サーバーの情報は最終的な情報なので、演出用のパラメーターを修正
				Member member = GameManager.Instance.Player.MemberList[characterSelect.SelectedMemberID];
				// The value built up during the animation is replaced by the first
				// feeling_up_members entry, so the stored points end at the server total.
				member.GoodFeel = missionInfo.ReceivedPrize.feeling_up_members[0].feeling;

				SetGladMotion();
				// With rank-ups, hearts go to the user card first and the callback then runs from
				// UserLVUp instead of here.
				if (addLV != 0)
				{
					AddUserLV(addLV);
				}
				else
				{
					if (callback != null) callback();
				}
			}
		}
		//-- 好感度のカウントアップ演出
		private void FavoriteParamCountUp(float value)
		{
			favoriteGauge.CurrentValue = value;

			// value is iTween's float; the label truncates max - value, so 100 - 42.7 shows 57.
			int result = (int)(favoriteMaxParam - value);
			favoriteNumLabel.text = "" + result;
		}

		//-- 好感度のゲージが最大になったときに呼ばれる
		private void FavoriteParamGaugeComplete()
		{
			AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MISSION_FAVO_LEVELUP);
			AudioManager.Instance.AddVoiceCueSheet(characterSelect.SelectedMemberID, AudioManager.VoiceChannel.Leader);
			AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_MISSION_FAVO_RISE, characterSelect.SelectedMemberID);
			//-- 好感度LVを上げる
			Member member = GameManager.Instance.Player.MemberList[characterSelect.SelectedMemberID];
			// After RankUp, GoodFeel is set to the new rank's need_feeling, so the points held
			// match the start of that rank and param is 0.
			member.RankUp();
			addLV++;

			//-- 次のランクのパラメーターを取得してゲージに設定し直す
			int newLV = member.Rank;
			member.GoodFeel = Master.Instance.MemberRankTable[newLV].need_feeling;
			
			MemberRankMaster next = null;
			int nextRank = newLV + 1;
			
			//-- 次のランクが存在していたら、次のランクに必要な経験値を求める
			if(Master.Instance.MemberRankTable.TryGetValue(nextRank, out next) == true)
			{
				SetFavoriteLVParam(newLV, 0, next.need_feeling - Master.Instance.MemberRankTable[newLV].need_feeling);
			}
			else
			{
				// 最大レベル
				// At the top rank the gauge is set to zero range, and SetFavoriteTween then
				// finishes without another fill.
				SetFavoriteLVParam(newLV, 0, 0);
			}

			//-- 再びゲージを増やす処理を動かす
			SetFavoriteTween();
		}

		//-- キャラクターの詳細項目の更新
		private void ChangeCharacter()
		{
			//-- 今選ばれているメンバーのデータは控えておく
			Member member = characterSelect.SelectedMember;
			
			//-- 名前を更新
			nameLabel.text = member.Name;
			
			//-- 報酬の更新
			SetReward(missionInfo.FeelingPrizeList);
			
			//-- 現在の数値に反映
			UpdateFavoriteLVParam();
		}

		private void SetGladMotion()
		{
			Live2DModel model = Live2DModelController.Instance.CurrentModel.GetComponent<Live2DModel>();
			model.ReserveMotion("glad");
			// The clear voice plays only without a rank-up, because FavoriteParamGaugeComplete
			// already played the rise voice for each rank-up.
			if (addLV == 0)
			{
				AudioManager.Instance.AddVoiceCueSheet(characterSelect.SelectedMemberID, AudioManager.VoiceChannel.Leader);
				AudioManager.Instance.PlayVoice(AtomCueList.Voice.VC_MISSION_CLEAR, characterSelect.SelectedMemberID);
			}
		}
	}

}
