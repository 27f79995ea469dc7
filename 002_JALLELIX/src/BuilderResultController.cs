/*
 * Drives the build result screen as a per-frame state machine. `SetData` builds old and new card
 * snapshots from the API result and commits it to the player: it replaces the built card, removes
 * the materials, updates money and clears the passing data. It also sets the limit-break and
 * skill-release flags and the gauge range. `Update` dispatches on `phase`, and each animated phase
 * runs Start, Wait and End steps. Start advances to Wait itself; Wait advances only when a tween,
 * gauge or coroutine callback calls `nextStep`; End moves to the next phase. The return button
 * seeds the start screen's restore data with the new card.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class BuilderResultController : JallelixBehaviour
	{

		/// <summary>
		/// nextPhase adds one to the value, so declaration order is the play order: FadeWait,
		/// SuccessAnimation, LimitBreakAnimation, LevelUpAnimation, ReleaseSkillEffect,
		/// AnimationEnd, then Update, which idles.
		/// </summary>
		public enum Phase
		{
			None,
			FadeWait,
			SuccessAnimation,
			LimitBreakAnimation,
			LevelUpAnimation,
			ReleaseSkillEffect,
			AnimationEnd,
			Update,
			End,
		}
	
		/// <summary>
		/// Cast from the int step field; Wait is left only by an external callback calling
		/// nextStep.
		/// </summary>
		enum SuccessAnimationStep
		{
			Start,
			Wait,
			End,
			Num,
		}
		
		enum LimitBreakAnimationStep
		{
			Start,
			Wait,
			End,
			Num,
		}
		
		enum LevelUpAnimationStep
		{
			Start,
			Wait,
			End,
			Num,
		}
		
		enum ReleaseSkillEffectStep
		{
			Start,
			Wait,
			End,
			Num,
		}

		private Phase phase = Phase.None;

		/// <summary>
		/// Reset to 0 (Start) by every phase change.
		/// </summary>
		private int step = 0;
	
		private GameObject returnButton;

		private CommonMenu commonMenu;

		// 成功Animation
		private TweenScale successAnimation;
		private TweenScale gareatSuccessAnimation;
		
		private GameObject limitBreakAnimation;
		
		private GameObject levelUpAnimation;
		
		private GameObject nextExpLabelRoot;
		
		private GaugeAnimation gaugeAnimation;
	
		private BuilderStatusData statusData;
	
		private BuilderResultStatusControl statusControl;

		private class BuilderResponseData
		{
			public bool IsGreatSuccess
			{
				get;set;
			}
		
			public JALLELIX.Data.Card OldCardData
			{
				get;set;
			}
		
			public JALLELIX.Data.Card NewCardData
			{
				get;set;
			}
		}
	
		private BuilderResponseData responseData;

		/// <summary>
		/// True when the API reports a limit_break_count above zero; decides whether the
		/// limit-break phase plays.
		/// </summary>
		private bool isLimitBreak;

		//表示用
		private int levelUpCount;

		private int currentMemberId;

		//スキル解放演出フラグ
		private bool isReleaseBuff;
	
		//--------------------------------------------------------
		// MonoBehaviourMethod
		//--------------------------------------------------------
	
		#region MonoBehaviourMethod
	
		protected override void Awake()
		{
			base.Awake();
		
			//初期化
		
			commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
	
			// Hidden until the gauge has finished and the final status is shown.
			returnButton = GameObject.Find("BuilderResultRoot/StatusBox/ReturnButton");
			returnButton.GetComponent<UISpriteButton>().SetTapEvent(OnTapedBackButton);
			returnButton.gameObject.SetActive(false);

			successAnimation = transform.FindChild("SuccessRoot").GetComponent<TweenScale>();
			gareatSuccessAnimation = transform.FindChild("GreatSuccessRoot").GetComponent<TweenScale>();
			// Both tweens share one handler, which moves SuccessAnimation from Wait to End.
			EventDelegate.Set(successAnimation.onFinished, OnFinishedSuccessAnimation);
			EventDelegate.Set(gareatSuccessAnimation.onFinished, OnFinishedSuccessAnimation);
			
			limitBreakAnimation = transform.FindChild("LimitBreakRoot").gameObject;
			
			levelUpAnimation = transform.FindChild("LevelUpRoot").gameObject;
			
			nextExpLabelRoot = transform.FindChild("BuilderResultRoot/StatusBox/Exp/NextLabelRoot").gameObject;
			nextExpLabelRoot.SetActive(false);

			gaugeAnimation = transform.FindChild("BuilderResultRoot/StatusBox/Exp/Gauge_Bg/Gauge").GetComponent<GaugeAnimation>();
			// ProgressMax marks each level-up during the gauge run, and CompleteAnimation marks
			// its end.
			gaugeAnimation.ProgressMax += OnProgressMax;
			gaugeAnimation.CompleteAnimation += OnCompleteAnimation;

			statusData = new BuilderStatusData();
			statusControl = transform.FindChild("BuilderResultRoot/StatusBox").GetComponent<BuilderResultStatusControl>();

      responseData = new BuilderResponseData();
			
			levelUpCount = 1;

			isReleaseBuff = false;
		}
	
		protected override void Start()
		{
			base.Start();
		
			//フッターを非表示
			commonMenu.IsFooterEnabled = false;

			// SetData must run before the voice sheet is loaded, because it sets currentMemberId.
			SetData();
			
			setPhase(Phase.FadeWait);
			
			commonMenu.SetTitleLabel(JallelixStringList.Info.SYNTHESIS_RESULT_TITLE);
		
			//ボイスロード
			SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(currentMemberId, AudioManager.VoiceChannel.Leader);
		}
	
		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			//ボイスを開放
			if(SingletonMonoBehaviour<AudioManager>.Instance != null)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.RemoveVoiceCueSheet(currentMemberId);
			}
		}
	
		protected override void Update()
		{
			base.Update();
		
			
			switch(phase)
			{
				case Phase.None:
					//何もしない
					break;
				case Phase.FadeWait:
					//シーンが遷移し終わるまでまつ
					if(SingletonMonoBehaviour<GameManager>.Instance.IsFade() == false)
					{
						// Leaves FadeWait once the scene fade has finished.
						nextPhase();
					}
					break;
				case Phase.SuccessAnimation:
					UpdateSuccessAnimation();
					break;
				case Phase.LimitBreakAnimation:
					UpdateLimitBreakAnimation();
					break;
				case Phase.LevelUpAnimation:
					UpdateLevelUpAnimation();
					break;
				case Phase.ReleaseSkillEffect:
					UpdateReleaseSkillEffect();
					break;
				case Phase.AnimationEnd:
					//演出終了
					commonMenu.IsFooterEnabled = true;
					// Moves to the idle Update phase; from there the screen only reacts to the
					// return button.
					nextPhase();
					break;
				case Phase.Update:
					break;
				case Phase.End:
					//次のシーンへ
					
					//スプライトボタンのイベントで直接次のシーンへ行くようにしたため、
					//ここは消し。
					break;
			}
		}
		#endregion
		
		//--------------------------------------------------------
		// イベントメソッド
		//--------------------------------------------------------
	
		#region イベントメソッド
	
		void OnFinishedSuccessAnimation()
		{
			// Called when the success tween ends, moving its phase from Wait to End.
			nextStep();
			
			return;
		}
	
		void UpdateSuccessAnimation()
		{
			// Start plays the great-success or normal animation with its SE, plus the level-up
			// voice, and advances to Wait.
			switch((SuccessAnimationStep)step)
			{
				case SuccessAnimationStep.Start:
					//大成功
					if(responseData.IsGreatSuccess == true)
					{
						// アニメーション再生
						gareatSuccessAnimation.gameObject.SetActive(true);
	
						//SE成功
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SYNTHE_RESULT_02);
					}
					else
					{
						// アニメーション再生
						successAnimation.gameObject.SetActive(true);

						//SE成功
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SYNTHE_RESULT_01);
					}
					
					//ボイス発話
					SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_SYNTHE_LEVELUP);
					
					nextStep();
					
					break;
				case SuccessAnimationStep.Wait:
					//アニメーション完了イベント待ち
					break;
				case SuccessAnimationStep.End:
					if(isLimitBreak == true)
					{
						//限界突破演出へ
						nextPhase();
					}else
					{
						// Without a limit break, setPhase jumps over LimitBreakAnimation straight
						// to the level-up gauge.
						setPhase(Phase.LevelUpAnimation);
					}
					break;
			}
		}
		
		
		/// <summary>
		/// Shows the status prepared in the limit-break Start step, then moves Wait to End.
		/// </summary>
		public void OnFinishedLimitBreakAnimation()
		{
			//ステータス表示を限界突破と同時に更新
			statusControl.UpdateView(statusData);
			
			nextStep();
		}
		
		void UpdateLimitBreakAnimation()
		{
			switch((LimitBreakAnimationStep)step)
			{
				case LimitBreakAnimationStep.Start:
					limitBreakAnimation.gameObject.SetActive(true);
					
					//限界突破数を反映したステータスを用意しておく
					int limitBreakNum = responseData.NewCardData.LimitBreakCount - responseData.OldCardData.LimitBreakCount;
					statusData.Initialize(responseData.OldCardData, responseData.OldCardData.Lv, limitBreakNum);
	
					nextStep();

					break;
				case LimitBreakAnimationStep.Wait:
					//アニメーション完了イベント待ち
					break;
				case LimitBreakAnimationStep.End:
					nextPhase();
					break;
			}
		}
		
		
		//JallelixTweenやAnimationComponentのイベントをペタッとしたやつ
		public void OnFinishedLevelUpAnimation()
		{
			// Hides the level-up effect once its animation ends; phase and step are not changed
			// here.
			levelUpAnimation.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// End of the gauge run: shows final stats, then moves LevelUpAnimation from Wait to End.
		/// </summary>
		void OnCompleteAnimation(GameObject sender)
		{
			UpdateGaugeView();
			
			nextStep();
		}
		
		void UpdateGaugeView()
		{
			//戻るボタンを表示
			returnButton.gameObject.SetActive(true);

			JALLELIX.Data.Card card = responseData.OldCardData;
			// Final status is built from both the old and new card data, plus the limit-break
			// difference.
			statusData.Initialize(card, responseData.NewCardData, responseData.NewCardData.LimitBreakCount - responseData.OldCardData.LimitBreakCount);
			statusControl.UpdateView(statusData);

			nextExpLabelRoot.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// Each fill shows the old level plus levelUpCount. From old Lv 10, the first call shows 11
		/// and raises the count to 2. If the new MaxLv is 11, then 11 &lt; 12 and the rest of the
		/// gauge is skipped.
		/// </summary>
		void OnProgressMax(GameObject sender)
		{
			//ゲージが最大になったらレベルアップ
			levelUpAnimation.gameObject.SetActive(true);

			//SE先行
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SYNTHE_LEVELUP);

			JALLELIX.Data.Card card = responseData.OldCardData;
			
			//ちょっとずつ増やしたいのでとりあえずここ
			//ステータス更新GaugeAnimationで100%になるタイミングで
			//ステータスを更新
			statusData.Initialize(card, card.Lv + levelUpCount, responseData.NewCardData.LimitBreakCount - responseData.OldCardData.LimitBreakCount);
			
			statusControl.UpdateView(statusData);

			levelUpCount++;
			
			//最大Lvを超えたらゲージをスキップ
			if(responseData.NewCardData.MaxLv < card.Lv + levelUpCount)
			{
				gaugeAnimation.Skip();
			}
		}
		
		void UpdateLevelUpAnimation()
		{
			switch((LevelUpAnimationStep)step)
			{
				case LevelUpAnimationStep.Start:
					// Level MAXか判定
					if(responseData.OldCardData.Lv == responseData.NewCardData.MaxLv)
					{
						//ゲージの表示を更新する
						UpdateGaugeView();
						
						//ゲージを操作するUpdateを使わないからStep2へ
						setStep((int)LevelUpAnimationStep.End);
					}else
					{
						//アニメーションスタート
						gaugeAnimation.Activate();
	
						// Wait ends when the gauge raises CompleteAnimation.
						nextStep();
					}
					break;
				case LevelUpAnimationStep.Wait:
					//アニメーション完了イベント待ち
					break;
				case LevelUpAnimationStep.End:
					nextPhase();
					break;
			}
		}
		
		
		void UpdateReleaseSkillEffect()
		{
			switch((ReleaseSkillEffectStep)step)
			{
				case ReleaseSkillEffectStep.Start:
					//解放発生してたらCoroutineを実行
					if(isReleaseBuff == true)
					{
						StartCoroutine(ReleaseSkillEffect_Coroutine());

						nextStep();
					}else
					{
						// Going straight to End skips the dialog wait.
						setStep((int)ReleaseSkillEffectStep.End);
					}
					break;
				case ReleaseSkillEffectStep.Wait:
					//アニメーション完了イベント待ち
					break;
				case ReleaseSkillEffectStep.End:
					//全ての効果が終わったら次へ
					nextPhase();
					break;
			}
		}
		
		/// <summary>
		/// Shows the old and new sealed-buff counts in a dialog, waits for it to finish, closes all
		/// dialogs, and advances to End.
		/// </summary>
		IEnumerator ReleaseSkillEffect_Coroutine()
		{
			//スキル解放数が増えたと表示
			string caption	= JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.SEALED_SKILL_RELEASE_CAPTION);
			string text 	= JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.SEALED_SKILL_RELEASE_CONTENT, responseData.OldCardData.SealedBuffCount, responseData.NewCardData.SealedBuffCount);
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, text);
	
			while(!dialog.IsFinished)
			{
				//ダイアログが終了するのを待つ
				yield return null;
			}
	
			//ダイアログすべて開放
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
	
			nextStep();
		}
		
		/// <summary>
		/// Prepares the start screen for another build on the same card; the consumed cards are no
		/// longer in the player's list.
		/// </summary>
		void OnTapedBackButton(GameObject sender)
		{
			//進化スタート画面へ
			JALLELIX.Data.BuilderStartRestoreData data = SingletonMonoBehaviour<GameManager>.Instance.Player.BuilderStartRestoreData;
			
			//選択したカードをクリアする
			//希薄しており素体にしたカードはなくなっている
			data.Clear();
			
			//進化結果。新しく渡す
			int cardNo = responseData.NewCardData.No;
			// SetData has already replaced this entry, so the lookup returns the built card.
			data.SelectedBaseCard = SingletonMonoBehaviour<GameManager>.Instance.Player.CardList[cardNo];
			
			//進化スタートに設定
			data.Status = BuilderStartController.State.Start;
			
			//ステータスを設定する
			data.StatusData = new BuilderStatusData(data.SelectedBaseCard);
			
			//進化スタートに戻る
			commonMenu.CurrentScene.RequestChangeScene("BuilderStart");
		}
		#endregion

		//--------------------------------------------------------
		// プライベートメソッド
		//--------------------------------------------------------
		#region プライベートメソッド
		private void SetData()
		{
			//結果解析
			JALLELIX.Api.Response.CardLvUp result = SingletonMonoBehaviour<GameManager>.Instance.Player.BuilderResultPassingData.ResultData;
			// Both snapshots come from the API response rather than the player's list, which is
			// changed further down.
			responseData.OldCardData = new JALLELIX.Data.Card(result.default_card);
			responseData.NewCardData = new JALLELIX.Data.Card(result.builder_card);
			
			//限界突破演出フラグの設定
			//成長（限界突破）　→　増加限界突破プレート枚数=1以上
			//成長（Lvアップ）　→　増加限界突破プレート枚数=0
			isLimitBreak = false;
			
			// A limit break of zero plays only the level-up path.
			if(result.limit_break_count > 0)
			{
				isLimitBreak = true;
			}
			
			//成功度合い設定
			responseData.IsGreatSuccess = System.Convert.ToBoolean(result.success);

			
			//カードの差し替え
			CharacterStandImage cardImage = transform.FindChild("BuilderResultRoot/Card").GetComponent<CharacterStandImage>();
			cardImage.Initialize(responseData.NewCardData, true, false);
			
			// The status box starts from the old card; the animations move it toward the new
			// values.
			statusData.Initialize(responseData.OldCardData);
			statusControl.UpdateView(statusData);
			
			
			//アニメーションを初期化する
			//Gaugeの数値を計算する
			//当カードの強化前Lvと強化後Lv
			//Lv1->Lv70みたいな
			int beforeCardLv = responseData.OldCardData.Lv;
			// Gauge units are 100 per level. From old Lv 10 at 0.4 to new Lv 12 at 0.25, the range
			// is 40 to 2×100+25 = 225.
			int afterCardLv = responseData.NewCardData.Lv;
			
			//当カードの強化後の次のレベルまでの経験値割合
			int newProgress = (int)(responseData.NewCardData.NextLvProgress * 100.0f);
			
			//最大の時は0
			if(responseData.NewCardData.Lv == responseData.NewCardData.MaxLv)
			{
				// At the new maximum level the trailing progress counts as 0.
				newProgress = 0;
			}
			
			//アニメーションに渡す値を計算
			//強化前から強化後のLv差に×１００をしてLv変化分のゲージ量を求め
			//その後強化後の割合を足す
			int animationProgressMax = ((afterCardLv - beforeCardLv) * 100) + newProgress;
			
			//開始の割合を計算
			int animationProgressMin = (int)(responseData.OldCardData.NextLvProgress * 100.0f);
			
			//経験値が変わっていない時
			if(responseData.OldCardData.Exp == responseData.NewCardData.Exp)
			{
				// Unchanged experience gives an empty range, so the gauge starts at its end.
				animationProgressMin = animationProgressMax;
			}
			
			//MAX
			if(responseData.OldCardData.Lv == responseData.NewCardData.MaxLv)
			{
				// Already at max before building, the gauge is pinned full; the level-up phase
				// then skips it.
				animationProgressMax = 100;
				animationProgressMin = 100;
			}
			
			//アニメーション処理クラスの初期化
			gaugeAnimation.Initialize(animationProgressMin, animationProgressMax);

			//合成カードの削除とビルド結果の登録
			//ビルド先
			int cardNo = responseData.NewCardData.No;
			
			//削除
			SingletonMonoBehaviour<GameManager>.Instance.Player.CardList.Remove(cardNo);
			
			//登録
			SingletonMonoBehaviour<GameManager>.Instance.Player.CardList.Add(cardNo, responseData.NewCardData);
			
			//素材の削除
			int[] materialCardNoList = result.delete_card_nos;
			// Each consumed material is dropped from the player's card list.
			for(int i=0; i<materialCardNoList.Length; i++)
			{
				//素材を削除
				SingletonMonoBehaviour<GameManager>.Instance.Player.CardList.Remove(materialCardNoList[i]);
			}
			
			//所持金の更新
			SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint(result.user_point);
			
			//リザルトデータ開放
			SingletonMonoBehaviour<GameManager>.Instance.Player.BuilderResultPassingData.ResultData = null;
			
			// Used in Start and OnDestroy to load and release this member's voice sheet.
			currentMemberId = responseData.NewCardData.MemberID;
			
			//スキルの解放があったら上限が増えた表示をしないといけないから初期値と解放時を比較する
			if(responseData.NewCardData.SealedBuffCount > responseData.OldCardData.SealedBuffCount)
			{
				// Only an increase triggers the release dialog; an equal count skips it.
				isReleaseBuff = true;
			}
		}
		
		private void nextPhase()
		{
			// Adds one to the enum value, so it depends on the declaration order of Phase.
			phase = phase + 1;
			
			step = 0;
		}
		private void setPhase(Phase phase)
		{
			this.phase = phase;
			this.step = 0;
		}
	
		private void nextStep()
		{
			// Moves one step, e.g. Wait (1) to End (2).
			step++;
		}
		
		private void setStep(int step)
		{
			this.step = step;
		}
		#endregion
	}
}
