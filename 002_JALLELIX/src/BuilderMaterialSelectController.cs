/*
 * Runs the material-selection step of card building: taps from the card list toggle a card in or
 * out of `SelectedCardList`, with at most `MaterialSelectMax` cards at a time. Each toggle is also
 * applied to the nested `BuilderStatusCalc`. That calculator accumulates the projected experience,
 * level, level cap, cost, attack, HP and sealed-buff count for the base card held by
 * `BuilderStartController`. It raises `ValueChanged`, which the controller subscribes to in
 * `Start` and forwards to the status box and the added-experience label. `Activate` rebuilds the
 * list view and then replays every selected card through `Clear` followed by `Add`, so the
 * calculator always matches the current selection.
 */
using UnityEngine;
using System.Collections.Generic;

using JALLELIX.Data;

namespace JALLELIX
{
	public class BuilderMaterialSelectController : JallelixBehaviour 
	{
		// 素材選択上限
		public const int MaterialSelectMax = 10;

		// 決定ボタンイベント
		public event System.Action<GameObject> EnterButtonTaped = delegate(GameObject a){return;};

		// 選択したカードリスト

		public List<JALLELIX.Data.Card> SelectedCardList
		{
			// Awake creates an empty list only if none was assigned, and Activate may replace it
			// with a copy of the start controller's saved materials. The enter handler empties it
			// right after raising EnterButtonTaped, so subscribers must read or copy it inside
			// their handler.
			get; set;
		}

		//--------------------------------------------------------
		// Private
		//--------------------------------------------------------
		
		#region Private

		// 最大所持数表示
		private UILabel cardNumLabel = null;

		// 選択数表示
		private UILabel selectNumLabel = null;

		// カードリストコントロール
		private CardIconListControl cardIconListControl = null;

		// カードが選ばれた時獲得経験値ラベルを設定
		private UILabel addExpLabel = null;

		// 進化スタート画面コントローラー
		private BuilderStartController builderStartController = null;

		// 素材選択画面のステータスコントロール
		private BuilderStatusControl builderStatusControl = null;

		// 進化ベースカード
		private CardIconButton baseCardIconButton = null;

		#endregion

		//--------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------
		
		#region Public

		public class BuilderStatusCalc
		{
			/// <summary>
			/// Raw count of selected limit-break materials (same ID as the base, or flagged as
			/// limit-break material), including any beyond the base card's remaining allowance;
			/// Data.LimitBreakNum holds only the part that fits.
			/// </summary>
			private int limitBreakNum;

			/// <summary>
			/// Starts with an empty delegate so Add, Sub and Clear can invoke it even when no
			/// listener is attached.
			/// </summary>
			public event System.Action<BuilderStatusData> ValueChanged = delegate(BuilderStatusData a){return;};

			/// <summary>
			/// Used in Awake, so Data reflects no base card until Clear(baseCard) runs, which
			/// Activate does before any Add.
			/// </summary>
			public BuilderStatusCalc()
			{
				Data = new BuilderStatusData();
				limitBreakNum = 0;
			}

			/// <summary>
			/// Chains to the parameterless constructor, so the raw counter is zeroed before Data is
			/// initialized from the base card.
			/// </summary>
			public BuilderStatusCalc(JALLELIX.Data.Card baseCard)
			:
			this()
			{
				Data.Initialize(baseCard);
			}

			public BuilderStatusData Data
			{
				get;set;
			}

			/// <summary>
			/// Applies one more material to the projection. Each call recomputes the level from the
			/// base card's experience plus the running AddExp total rather than stepping from the
			/// previous level. Cost grows by the base card's Lv × 100 per material, so three
			/// materials on a level 12 base add 3600.
			/// </summary>
			public void Add(JALLELIX.Data.Card baseCard, JALLELIX.Data.Card addCard)
			{
				//相手が限界突破素材ならLv上限を限界突破分上げる
				if(baseCard.ID == addCard.ID ||
				   addCard.IsLimitBreakMaterial)
				{
					limitBreakNum++;
					
					// Data.LimitBreakNum follows the raw count only while it fits. For example,
					// with LimitBreakCount 1 and LimitBreakMax 3, the first two materials set it
					// to 1 and then 2. The third gives 3 + 1 = 4 > 3, so it stays at 2.
					if(limitBreakNum + baseCard.LimitBreakCount <= baseCard.LimitBreakMax)
					{
						Data.LimitBreakNum = limitBreakNum;
					}
					
					// Level cap grows by LimitBreakLv for each accepted limit break, e.g. MaxLv
					// 50, LimitBreakNum 2, LimitBreakLv 5 gives 60, before clamping to the
					// master's card level maximum.
					Data.NewMaxLv = baseCard.MaxLv + (Data.LimitBreakNum * Singleton<JALLELIX.Data.Master>.Instance.GameConfigData.LimitBreakLv);
					
					int maxlv = Singleton<JALLELIX.Data.Master>.Instance.GetCardLvMax();
					if(Data.NewMaxLv > maxlv)
					{
						Data.NewMaxLv = maxlv;
					}
				}
				
				//相手の経験値を計算する
				int exp = addCard.GetBuilderExp(baseCard.Alignment);
				
				// AddExp is the sum over all selected materials, and Sub subtracts the same
				// per-card amount.
				Data.AddExp += exp;
				
				//経験値を増やしたベースカードのLvを計算する
				int breedExp = baseCard.Exp + Data.AddExp;
				int newLv = Singleton<JALLELIX.Data.Master>.Instance.GetCardLvFromExp(breedExp);
				// The local newLv keeps the unclamped level, because the progress check below
				// needs to know whether the experience overshoots the cap.
				Data.NewLv = newLv;
				
				if(newLv > Data.NewMaxLv)
				{
					Data.NewLv = Data.NewMaxLv;
				}
				
				//次のLvまでの割合を計算する
				float newLvProgress = baseCard.GetNextLvProgress(newLv, breedExp, baseCard.LimitBreakCount + Data.LimitBreakNum);
				// When the experience alone would pass the level cap, the gauge is shown as full.
				if(newLv > Data.NewMaxLv)
				{
					newLvProgress = 1.0f;
				}
				Data.NewLvProgress = newLvProgress;
				
				//次のLvまでの経験値を計算する
				Data.NextExp = baseCard.GetNextLvExp(Data.NewLv, breedExp, baseCard.LimitBreakCount + Data.LimitBreakNum);
				
				//お金を増やす
				Data.ConsumeGameMoney += baseCard.Lv * 100;
				
				//攻撃力を計算する
				Data.NewAttack = baseCard.GetAttack(Data.NewLv);
				
				//HPを計算する
				Data.NewHp = baseCard.GetHp(Data.NewLv);
				
				//スキル解放回数を計算する
				if(addCard.IsSealedBuffMaterial)
				{
					// Each sealed-buff material adds the base card's SealedBuffEnableCount, so two
					// such materials add it twice.
					Data.NewSealedBuffCount += baseCard.SealedBuffEnableCount;
				}
				
				//通知
				ValueChanged(Data);
			}

			/// <summary>
			/// Reverses Add for a card that was deselected, using the same per-card experience,
			/// cost and sealed-buff amounts, then recomputes level, progress, attack and HP from
			/// the new total.
			/// </summary>
			public void Sub(JALLELIX.Data.Card baseCard, JALLELIX.Data.Card subCard)
			{
				//相手が限界突破素材ならLv上限をを限界突破分下げる
				if(baseCard.ID == subCard.ID ||
				   subCard.IsLimitBreakMaterial)
				{
					limitBreakNum--;
					
					// The accepted count only falls once the raw count drops below it. With an
					// allowance of 2 and three limit-break materials selected, removing one leaves
					// the raw count at 2, so LimitBreakNum stays 2.
					if(limitBreakNum < Data.LimitBreakNum)
					{
						Data.LimitBreakNum = limitBreakNum;
					}
					
					Data.NewMaxLv = baseCard.MaxLv + (Data.LimitBreakNum * Singleton<JALLELIX.Data.Master>.Instance.GameConfigData.LimitBreakLv);
				}
				
				//相手の経験値を計算する
				int exp = subCard.GetBuilderExp(baseCard.Alignment);
				
				Data.AddExp -= exp;
				
				//経験値を減らしたベースカードのLvを計算する
				int breedExp = baseCard.Exp + Data.AddExp;
				int newLv = Singleton<JALLELIX.Data.Master>.Instance.GetCardLvFromExp(breedExp);
				Data.NewLv = newLv;
				
				if(newLv> Data.NewMaxLv)
				{
					Data.NewLv = Data.NewMaxLv;
				}
				
				//次のLvまでの割合を計算する
				float newLvProgress = baseCard.GetNextLvProgress(newLv, breedExp, baseCard.LimitBreakCount + Data.LimitBreakNum);
				if(newLv > Data.NewMaxLv)
				{
					newLvProgress = 1.0f;
				}
				else if(newLv == Data.NewMaxLv && newLvProgress >= 1.0f)
				{
					// Exactly at the cap with a full progress reading, the gauge is reset to empty
					// instead.
					newLvProgress = 0.0f;
				}
				Data.NewLvProgress = newLvProgress;
				
				//次のLvまでの経験値を計算する
				Data.NextExp = baseCard.GetNextLvExp(Data.NewLv, breedExp, baseCard.LimitBreakCount + Data.LimitBreakNum);
				
				//お金を減らす
				Data.ConsumeGameMoney -= baseCard.Lv * 100;
				
				//攻撃力を計算する
				Data.NewAttack = baseCard.GetAttack(Data.NewLv);
				
				//HPを計算する
				Data.NewHp = baseCard.GetHp(Data.NewLv);
				
				//スキル解放回数を計算する
				if(subCard.IsSealedBuffMaterial)
				{
					Data.NewSealedBuffCount -= baseCard.SealedBuffEnableCount;
				}
				
				//通知
				ValueChanged(Data);
			}

			/// <summary>
			/// Resets Data to the given base card and zeroes the raw limit-break counter, then
			/// notifies listeners so the view shows the unmodified card.
			/// </summary>
			public void Clear(JALLELIX.Data.Card baseCard)
			{
				Data.Initialize(baseCard);
				limitBreakNum = 0;
				
				ValueChanged(Data);
			}
		}

		/// <summary>
		/// Created in Awake; the view listener is attached in Start.
		/// </summary>
		public BuilderStatusCalc StatusCalc
		{
			get; private set;
		}

		#endregion

		//--------------------------------------------------------
		// イベントメソッド
		//--------------------------------------------------------

		#region イベントメソッド

		protected override void Awake()
		{
			base.Awake();

			if (SelectedCardList == null)
			{
				SelectedCardList = new List<JALLELIX.Data.Card>();
			}

			// Created here but subscribed in Start, so any ValueChanged raised between Awake and
			// Start does not reach the view. Activate calls UpdateView directly at its end for
			// this reason.
			StatusCalc = new BuilderStatusCalc();


			//コンポーネントの取得
			builderStartController = GameObject.Find("PanelRoot").GetComponent<BuilderStartController>();
			// Children are located by fixed hierarchy paths, so renaming or moving these objects
			// in the prefab breaks the lookups.
			builderStatusControl = transform.FindChild("MaterialSelectPanel/StatusBox").GetComponent<BuilderStatusControl>();

			UISpriteButton button;

			//決定ボタン
			button = transform.FindChild("MaterialSelectPanel/StatusBox/EnterButton").GetComponent<UISpriteButton>();
			button.SetTapEvent(OnTapedEnterButton);

			//クリアボタン
			button = transform.FindChild("MaterialSelectPanel/StatusBox/ClearButton").GetComponent<UISpriteButton>();
			button.SetTapEvent(OnTapedClearButton);

			//並び替えボタン
			button = transform.FindChild("BuilderListRoot/DecorationLineBase/SortButton").GetComponent<UISpriteButton>();
			button.SetTapEvent(OnTapedSortButton);

			//カード選択コントローラー
			cardIconListControl = transform.FindChild("BuilderListRoot/ScrollBG/ScrollView/ListBase").GetComponent<CardIconListControl>();
			// Every tap on a material icon in the list arrives in OnSelectedCardChanged.
			cardIconListControl.SelectedCardChanged += OnSelectedCardChanged;

			//ラベル
			cardNumLabel = transform.FindChild ("MaterialSelectPanel/PowerupCount/CardNumLabel").GetComponent<UILabel> ();
			selectNumLabel = transform.FindChild ("MaterialSelectPanel/MaterialCount/SelectNumLabel").GetComponent<UILabel> ();
			addExpLabel = transform.FindChild("MaterialSelectPanel/StatusBox/Exp/AddExpLabel").GetComponent<UILabel>();

			//進化ベースカード
			baseCardIconButton = transform.FindChild("MaterialSelectPanel/CardIconButton").GetComponent<CardIconButton>();
			// A hold on the base card icon opens its detail scene.
			baseCardIconButton.Holded += OnHoldButton;
		}

		protected override void Start()
		{
			base.Start();

			//ステータス計算の値が変わったときにステータス表示を更新する
			StatusCalc.ValueChanged += OnStatusValueChanged;
		}

		void OnTapedEnterButton(GameObject sender)
		{
			// The event passes this controller's own GameObject, and the list is emptied right
			// after, so handlers see the selection only during the call.
			EnterButtonTaped(this.gameObject);

			//選択したカードのリストを空にする
			SelectedCardList.Clear();
		}

		void OnTapedClearButton(GameObject sender)
		{
			ClearViewAndMemory();
		}

		/// <summary>
		/// Order matters here: StatusCalc.Clear raises ValueChanged, which refreshes the status box
		/// to the bare base card, and then the count label is reset to "0/10".
		/// </summary>
		void ClearViewAndMemory()
		{
			//選択したカードのリストを空にする
			SelectedCardList.Clear();
			
			//リストのカードのIconの選択を解除
			cardIconListControl.ClearAllSelected();
			
			//ステータス計算を初期化する
			StatusCalc.Clear(builderStartController.SelectedBaseCard);
			
			//選択数を空にする
			SetSelectNumLabel(SelectedCardList.Count);
		}

		/// <summary>
		/// Opens the sort dialog; the result is handled in OnClosingDialog.
		/// </summary>
		void OnTapedSortButton(GameObject sender)
		{
			//並び替えダイアログを表示する
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog
				(DialogManager.DIALOG_TYPE.SORT,
				 DialogManager.DIALOG_BUTTON_TYPE.OK,
				 string.Empty,string.Empty,
			 	 OnClosingDialog);

		}

		void OnClosingDialog(DialogManager.DIALOG_RESULT _result)
		{

			// OKダイアログを閉じる
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();


			// On OK the selection is discarded before the list is rebuilt with the new order,
			// because icon selection state does not survive the rebuild. Any other result keeps
			// the current selection.
			if(_result == DialogManager.DIALOG_RESULT.OK)
			{
				//クリアボタンを押した時と同じように
				//現在選択したものを一度キャンセルしてリストを再構成します
				ClearViewAndMemory();
				
				//並び順を更新
				int baseCardNo = builderStartController.SelectedBaseCard.No;
				cardIconListControl.Initialize(CardIconListControl.FilterType.BuilderMaterialSelect, JALLELIX.Data.Sort.GetSortDataList(true), baseCardNo);
			}
		}


		void OnHoldButton(CardIconButton sender)
		{
			//ボタンを押すとカード詳細
			SingletonMonoBehaviour<GameManager>.Instance.Player.CardDetailPassingData.CardData = sender.Data;
			// The card is stored in the player's passing data before the scene change so the
			// detail scene can read it.
			GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().CurrentScene.RequestChangeScene("CardDetail");
		}
		
		

		void OnSelectedCardChanged(GameObject sender)
		{
			//選択した素材カードが変わったら素材カードをリストに追加して、ステータス表示を更新する
			CardIconButton button = sender.GetComponent<CardIconButton>();

			// The flag is flipped first and then tested, so the same tap handler serves both
			// select and deselect.
			button.IsSelected = !button.IsSelected;
			
			if(button.IsSelected == true)
			{
				//現在10体選択されている時
				if(SelectedCardList.Count >= MaterialSelectMax)
				{
					// no op
					button.IsSelected = false;
					// At the cap the tap is undone: with 10 cards selected, an 11th tap sets
					// IsSelected true, sees Count 10 ≥ 10, reverts it, and leaves the list,
					// calculator and label unchanged.
					return;
				}
				
				
				//選択
				SelectedCardList.Add(button.Data);
				
				//ステータスの計算
				StatusCalc.Add(builderStartController.SelectedBaseCard, button.Data);
			}
			else
			{
				//選択解除
				SelectedCardList.Remove(button.Data);
				
				//ステータスの計算
				StatusCalc.Sub(builderStartController.SelectedBaseCard, button.Data);
			}
			
			//選択数の変更を表示
			SetSelectNumLabel(SelectedCardList.Count);
		}
		#endregion

		//--------------------------------------------------------
		// パブリックメソッド
		//--------------------------------------------------------

		#region Public

		public void Activate(bool isRestoreScrollPos, bool isTakeoverList)
		{
			// Shows the screen and rebuilds everything from the start controller's current base
			// card, then re-applies and recalculates the selection.
			gameObject.SetActive(true);
			
			//最大所持数の表示を更新する
			SetCardNumLabel(SingletonMonoBehaviour<GameManager>.Instance.Player.CardList.Count, SingletonMonoBehaviour<GameManager>.Instance.Player.CardNumMax);
			
			//ベースカードアイコンの更新
			baseCardIconButton.Initialize(null, builderStartController.SelectedBaseCard, CardIcon.Type.BuilderCheck, 0, false);

			//リストの表示を更新する
			int baseCardNo = builderStartController.SelectedBaseCard.No;
			// Set before Initialize, which rebuilds the list and reads this flag.
			cardIconListControl.IsRestoreScrollPos = isRestoreScrollPos;
			cardIconListControl.Initialize(CardIconListControl.FilterType.BuilderMaterialSelect, JALLELIX.Data.Sort.GetSortDataList(true), baseCardNo);
			
			//選択されていたカードを再選択状態にする
			//渡ってきた時は苦渋の決断でシーンの遷移の時に選択素材を保存しちゃう
			if(isTakeoverList == true)
			{
				//進化素材選択リストに素材が保存されていたら
				//それを引き継ぐ
				if(builderStartController.SelectedMaterialCardList.Count > 0)
				{
					// A copy, so later taps do not modify the start controller's saved list.
					SelectedCardList = new List<JALLELIX.Data.Card>(builderStartController.SelectedMaterialCardList);
					
					//リストビューに再選択状態を持たせる
					cardIconListControl.SetAllSelected(SelectedCardList);
				}
				else
				{
					//空ならリストをクリア
					SelectedCardList.Clear();
				}
			}
			else
			{
				// Restores the checkmarks of the existing selection on the freshly rebuilt list.
				cardIconListControl.SetAllSelected(SelectedCardList);
			}
			
			//選択数の表示を更新する
			SetSelectNumLabel(SelectedCardList.Count);
			
			//ステータス計算を初期化する
			StatusCalc.Clear(builderStartController.SelectedBaseCard);
			for(int i = 0; i < SelectedCardList.Count; i++)
			{
				// Replays each selected card so the projection equals the sum over the current
				// selection. Each call raises ValueChanged, which before Start reaches no view,
				// hence the explicit UpdateView below.
				StatusCalc.Add(builderStartController.SelectedBaseCard, SelectedCardList[i]);
			}
			
			//ステータス表示を更新
			UpdateView(StatusCalc.Data);
		}
		
		void SetCardNumLabel(int current, int max)
		{
			// Shows the owned count against the limit, e.g. 45 of 100 gives "45/100".
			cardNumLabel.text = current + "/" + max;
		}
		
		/// <summary>
		/// The denominator is always MaterialSelectMax, so 3 selected shows "3/10".
		/// </summary>
		void SetSelectNumLabel(int current)
		{
			//上限はMaterialSelectMaxに固定
			selectNumLabel.text = current + "/" + MaterialSelectMax;
		}
		
		void UpdateView(BuilderStatusData data)
		{
			builderStatusControl.UpdateView(data);
			
			// Shows the accumulated experience with a plus sign, e.g. AddExp 1200 gives "+1200".
			addExpLabel.text = "+" + data.AddExp.ToString();
		}
		
		#endregion
		
		/// <summary>
		/// Listener on StatusCalc.ValueChanged; it keeps the status box and the experience label in
		/// step with every Add, Sub and Clear.
		/// </summary>
		void OnStatusValueChanged(BuilderStatusData data)
		{
			UpdateView(data);
		}
	}
}
