/*
 * Drives the confirmation screen shown before a builder enhancement runs. Awake finds child
 * widgets by fixed hierarchy paths and takes the BuilderStartController on PanelRoot. That
 * controller supplies the base card, the material list and the before/after StatusData that the
 * other methods read. Activate fills the card view, status box and material icon list, replays the
 * entry tweens, and decides whether the start button or a warning appears. A start tap runs a
 * coroutine that locks input and walks through a chain of dialogs. Any refusal unlocks input and
 * closes the dialogs, while final approval raises BulderStartButtonTaped with the base card number
 * and the material numbers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JALLELIX
{
	/// <summary>
	/// ビルダースタート確認画面コントローラ.
	/// </summary>
	public class BuilderCheckController : JallelixBehaviour
	{
		/// <summary>
		/// 素材選択のタップイベント通知.
		/// </summary>
		public event System.Action<GameObject> MaterialSelectButtonTaped = (a) => {};

		/// <summary>
		/// ビルダーの強化を実行した際のタップイベント通知.
		/// </summary>
		public event System.Action<int, IEnumerable<int>> BulderStartButtonTaped = (a, b) => {};

		/// <summary>
		/// ビルダースタートコントローラー.
		/// </summary>
		BuilderStartController builderStartController = null;

		/// <summary>
		/// カードアイコンリスト.
		/// </summary>
		CardIconListControl cardIconListControl = null;

		/// <summary>
		/// ステータス部分の情報を表示するコントローラー.
		/// </summary>
		BuilderStatusControl builderStatusControl = null;

		/// <summary>
		/// 現在のステータスボックスのアニメーションコンポーネント.
		/// </summary>
		TweenPosition statusBoxAnimation = null;

		/// <summary>
		/// ボタンのアニメーションコンポーネント.
		/// </summary>
		TweenScale buttonAnimation = null;

		/// <summary>
		/// 進化後ラベル.
		/// </summary>
		UILabel newLevelLabel = null;

		/// <summary>
		/// 進化後レベルのベースラベル.
		/// </summary>
		UILabel newLevelBaseLabel = null;

		/// <summary>
		/// 現在のHPラベル.
		/// </summary>
		UILabel currentHpLabel = null;

		/// <summary>
		/// 進化後のHPラベル.
		/// </summary>
		UILabel newHpLabel = null;

		/// <summary>
		/// 現在の攻撃力ラベル.
		/// </summary>
		UILabel currentAttackLabel = null;

		/// <summary>
		/// 進化後の攻撃力ラベル.
		/// </summary>
		UILabel newAttackLabel = null;

		/// <summary>
		/// 警告ボックスのゲームオブジェクト.
		/// </summary>
		GameObject warningLabelRoot = null;

		/// <summary>
		/// 警告ボックスのラベル.
		/// </summary>
		UILabel warningLabel = null;

		/// <summary>
		/// カーソルのゲームオブジェクト.
		/// </summary>
		GameObject cursor = null;

		/// <summary>
		/// スラッシュ≫のゲームオブジェクト.
		/// </summary>
		GameObject newLvSlash = null;

		/// <summary>
		/// 素材選択ボタン.
		/// </summary>
		TriggerButton materialSelectButton = null;

		/// <summary>
		/// 詳細ボタン.
		/// </summary>
		UISpriteButton detailButton = null;

		/// <summary>
		/// ビルダースタートボタン.
		/// </summary>
		UISpriteButton builderStartButton = null;

		/// <summary>
		/// カードのプレハブオブジェクト.
		/// </summary>
		CardObject cardObject = null;

		/// <summary>
		/// ステータス変化時のラベル色.
		/// </summary>
		Color changeColor;

		/// <summary>
		/// Read through builderStartController on every access rather than cached, so it always
		/// reflects that controller's current base card. It is usable only after Awake has set the
		/// reference.
		/// </summary>
		Data.Card SelectedCard
		{
			get
			{
				return builderStartController.SelectedBaseCard;
			}
		}

		protected override void Awake ()
		{
			base.Awake ();

			// Requires an object named PanelRoot carrying BuilderStartController in the scene. If
			// it is absent, GetComponent on the null result throws and the rest of Awake does not
			// run.
			builderStartController = GameObject.Find("PanelRoot").GetComponent<BuilderStartController>();
			cardIconListControl = transform.FindChild("Icon_BG/ListBase").GetComponent<CardIconListControl>();
			// Icon taps in the material list go to OnTapedCardIconButton, which leads back into
			// the material selection flow.
			cardIconListControl.SelectedCardChanged += OnTapedCardIconButton;
			builderStatusControl = transform.FindChild("StatusBox").GetComponent<BuilderStatusControl>();
			statusBoxAnimation = builderStatusControl.transform.GetComponent<TweenPosition>();
			// The same PowerupCheckButton child supplies this scale tween and, further down, the
			// start button, so hiding the button also hides what this tween animates.
			buttonAnimation = transform.FindChild("PowerupCheckButton").GetComponent<TweenScale>();
			newLevelLabel = transform.FindChild("StatusBox/Lv/NewLevelLabel").GetComponent<UILabel>();
			newLevelBaseLabel = transform.FindChild("StatusBox/Lv/NewLevelBaseLabel").GetComponent<UILabel>();
			currentHpLabel = transform.FindChild("StatusBox/Hp/CurrentHpLabel").GetComponent<UILabel>();
			newHpLabel = transform.FindChild("StatusBox/Hp/NewHpLabel").GetComponent<UILabel>();
			currentAttackLabel = transform.FindChild("StatusBox/Atk/CurrentAttackLabel").GetComponent<UILabel>();
			newAttackLabel = transform.FindChild("StatusBox/Atk/NewAttackLabel").GetComponent<UILabel>();
			warningLabelRoot = transform.FindChild("Warning").gameObject;
			warningLabel = warningLabelRoot.transform.FindChild("Warning_Label").GetComponent<UILabel>();
			// Captured from the new-level label's initial color before any label color is changed.
			// SetLabelColor reuses it as the highlight for HP and attack.
			changeColor = newLevelLabel.color;
			cursor = transform.FindChild ("StatusBox/Cursor").gameObject;
			newLvSlash = transform.FindChild ("StatusBox/Lv/NewSlashLabel").gameObject;

			materialSelectButton = transform.FindChild("Icon_BG").GetComponent<TriggerButton>();
			materialSelectButton.SetTapEvent(OnTapedMaterialSelectButton);

			detailButton = transform.FindChild ("StatusBox/DetailButton").GetComponent<UISpriteButton>();
			detailButton.SetTapEvent (OnTapedDetailButton);

			builderStartButton = transform.FindChild("PowerupCheckButton").GetComponent<UISpriteButton>();
			builderStartButton.SetTapEvent(OnTapedStartButton);

			cardObject = transform.FindChild ("Card").GetComponent<CardObject>();
		}

		/// <summary>
		/// 確認画面を表示する.
		/// </summary>
		public void Activate()
		{
			gameObject.SetActive(true);

			cardObject.Initialize (builderStartController.SelectedBaseCard);
			SetStatusData(builderStartController.StatusData);
			// Each tween is reset before PlayForward so the slide-in and scale-in replay from
			// their start on every activation, not only the first.
			statusBoxAnimation.ResetToBeginning();
			statusBoxAnimation.PlayForward();
			buttonAnimation.ResetToBeginning();
			buttonAnimation.PlayForward();

			// The icon list is rebuilt from the current material selection with scroll restoration
			// off, so it opens at its initial position each time.
			cardIconListControl.IsRestoreScrollPos = false;
			cardIconListControl.Initialize(CardIconListControl.FilterType.BuilderStart, builderStartController.SelectedMaterialCardList, -1);

			// Runs last so the button and warning match the materials and StatusData just shown.
			// The empty-material check comes first, so the money warning appears only when at
			// least one material is chosen. For example, 500 money against a cost of 800 hides the
			// start button and shows the money warning.
			SetBuilderStartButtonEnabled();
		}

		/// <summary>
		/// 強化を実行するボタンの状態（有効、無効）制御.
		/// </summary>
		void SetBuilderStartButtonEnabled()
		{
			// 基本は表示
			builderStartButton.gameObject.SetActive(true);

			// 警告ボックスを非表示
			warningLabelRoot.SetActive(false);

			// 素材が設定されていない場合
			if(builderStartController.SelectedMaterialCardList.Count <= 0)
			{
				// 強化実行ボタンを非表示
				builderStartButton.gameObject.SetActive(false);
				// 警告ボックスを表示
				warningLabelRoot.SetActive(true);
				// [素材のカードが選択されていません]
				warningLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.MATERIAL_NOT_CHOICE_CONTENT);
			}
			// マニーが足りない場合
			else if(SingletonMonoBehaviour<GameManager>.Instance.Player.GameMoney < builderStartController.StatusData.ConsumeGameMoney)
			{
				// 強化実行ボタンを非表示
				builderStartButton.gameObject.SetActive(false);
				// 警告ボックスを表示
				warningLabelRoot.SetActive(true);
				// [マニーが足りません]
				warningLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.MONEY_NOT_ENOUGH_CONTENT);
			}
		}

		/// <summary>
		/// 強化実行ボタンタップ時.
		/// </summary>
		/// <param name="sender">強化実行ボタンのゲームオブジェクト.</param>
		void OnTapedStartButton(GameObject sender)
		{
			// Each tap starts a new confirmation coroutine. That coroutine locks input as its
			// first step, and every exit either releases the lock or goes on to BuilderStart.
			StartCoroutine( CheckBuilderStart_Coroutine() );
		}

		/// <summary>
		/// 選択した素材をビルダーに入れて強化する前に確認.
		/// </summary>
		/// <returns>The builder start check_ coroutine.</returns>
		IEnumerator CheckBuilderStart_Coroutine()
		{
			// 操作ロック
			SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(true);

			// 共通で使うテキストを取得
			var message = string.Empty;
			// Default caption for the confirmations; the two sealed-buff refusals below replace it
			// with their own.
			var title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.REINFORCED_SYNTHETIC_CAPTION);

			DialogBase dialog = null;
			// 効果無し餌かつ、補助餌付きの場合はアラートを出して終了
			bool isSelectedSealedBuffMaterial = builderStartController.SelectedMaterialCardList.Any( p => p.IsSealedBuffMaterial);
			// isSelectedSealedBuffMaterial is computed once and reused by the later checks. This
			// check handles the case where the base card's sealed buff data reports no buff and
			// some selected material carries a sealed buff: an OK-only notice is shown and the
			// flow ends without any further question.
			if(SelectedCard.SealedBuffData.IsNothingBuff && isSelectedSealedBuffMaterial)
			{
				title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.SKILL_KEY_CHOICE_CAPTION);
				message = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.SKILL_KEY_CHOICE_CONTENT);

				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, title, message);	
				// Polls once per frame until the dialog reports finished; the result of an OK-only
				// dialog is not read.
				while(dialog.IsFinished == false) { yield return null; }
				// Every early exit releases the input lock and closes all dialogs before yield
				// break; otherwise input would stay locked after the coroutine ends.
				SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
				yield break;
			}

			// 補助餌つきを食べさせる場合は、すでに補助餌のついた餌が既定の数をこえているかどうか確認
			if(isSelectedSealedBuffMaterial && SelectedCard.SealedBuffCount >= Data.Master.Instance.GameConfigData.BuffEnableCountLimit)
			{
				title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.SKILL_KEY_CHOICE_CAPTION);
				// The configured limit is formatted into the message so the notice shows the
				// number.
				message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.SEALED_SKILL_MAX_CONTENT, Data.Master.Instance.GameConfigData.BuffEnableCountLimit);
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, title, message);	
				while(dialog.IsFinished == false) { yield return null; }
				SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
				yield break;
			}

			title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.REINFORCED_SYNTHETIC_CAPTION);

			// 最大レベルに達していたら確認
			if(SelectedCard.Lv == SelectedCard.MaxLv || SelectedCard.Lv == SelectedCard.MaxLimitLv)
			{
				// 強化前後の比較データ
				var data = builderStartController.StatusData;
				// 最大レベルを更新しないならアラートを出す
				if(data.CurrentMaxLv == data.NewMaxLv)
				{
					message = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.LEVEL_LIMIT_CAVEAT_CONTENT);
					// [選択キャンセル][確定]
					dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, title, message);	
					while(dialog.IsFinished == false){ yield return null; }
					// Only an explicit NO aborts; any other result falls through to the next
					// check, as in each YES/NO step below.
					if(dialog.Result == DialogManager.DIALOG_RESULT.NO)
					{
						SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
						SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
						yield break;
					}
				}
			}

			// レア素材が含まれていたら
			var result = builderStartController.SelectedMaterialCardList.Any( p => p.Rarity >= Rarity.SuperRare );
			// Any material whose Rarity is SuperRare or higher, by enum order, triggers a YES/NO
			// warning.
			if(result)
			{
				message = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.REINFORCED_HIGH_RARITY_CAVEAT_CONTENT);
				// [選択キャンセル][確定]
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, title, message);	
				while(dialog.IsFinished == false){ yield return null; }
				if(dialog.Result == DialogManager.DIALOG_RESULT.NO)
				{
					SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
					SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					yield break;
				}
			}

			// 補助餌付きを食べさせる場合は、補助餌付きが強化後にあった補助餌より重複が発生して補助餌が消滅する場合には補助餌が消滅する確認
			if(isSelectedSealedBuffMaterial)
			{
				title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.REINFORCED_SYNTHETIC_CAPTION);
				// Shown whenever a sealed-buff material is selected, with StatusData's sealed buff
				// counts before and after formatted into the message.
				message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.SEALED_SKILL_RELEASE_BEFORE_CONTENT, builderStartController.StatusData.CurrentSealedBuffCount, builderStartController.StatusData.NewSealedBuffCount);
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, title, message);	
				while(dialog.IsFinished == false){ yield return null; }
				if(dialog.Result == DialogManager.DIALOG_RESULT.NO)
				{
					SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
					SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					yield break;
				}
			}
			// 補助餌付きを食べさせる場合は、重複が発生して今回の補助餌付きが消滅する場合には補助餌が消滅する確認
			if(builderStartController.StatusData.NewSealedBuffCount > Data.Master.Instance.GameConfigData.BuffEnableCountLimit)
			{
				// This check does not depend on a sealed-buff material being selected. It runs
				// whenever StatusData's new sealed buff count exceeds the limit, for example 4
				// against a limit of 3. The caption and message are fetched by numeric index in
				// the Popup category, with the limit formatted into the message.
				title = JallelixStringList.GetString(JallelixStringList.Category.Popup, 187);
				message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, 188, Data.Master.Instance.GameConfigData.BuffEnableCountLimit);
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, title, message);	
				while(dialog.IsFinished == false){ yield return null; }
				if(dialog.Result == DialogManager.DIALOG_RESULT.NO)
				{
					SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
					SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
					yield break;
				}
			}

			// The money before and after are shown in the final confirmation. For example, 1200
			// held and a cost of 300 give 1200 and 900. Nothing is charged here.
			var before = SingletonMonoBehaviour<GameManager>.Instance.Player.GameMoney;
			var after = SingletonMonoBehaviour<GameManager>.Instance.Player.GameMoney - builderStartController.StatusData.ConsumeGameMoney;
			// どのみち強化するので強化前にアラート
			title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.REINFORCED_SYNTHETIC_CAPTION);
			message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.REINFORCED_SYNTHETIC_CONFIRMATION_CONTENT, before, after);
			// [選択キャンセル][確定]
			dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, title, message);	
			while(dialog.IsFinished == false){ yield return null; }
			// [決定]ボタンなら強化する
			if(dialog.Result == DialogManager.DIALOG_RESULT.YES)
			{
				// On YES the input lock is not released here, unlike the other branch.
				BuilderStart();
			}
			else
			{
				// 操作ロック解除
				SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
			}
			// Runs after both branches, so the confirmation dialog closes whether or not the build
			// starts.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
		}

		/// <summary>
		/// ビルダー実行処理を走らせる.
		/// </summary>
		void BuilderStart()
		{
			// 素材に使用するID.
			var materialCardIdList = builderStartController.SelectedMaterialCardList.Select( p => p.No );
			// The material numbers are a deferred LINQ query over the live selection list. A
			// subscriber that enumerates it later sees the list as it is then, not as it was at
			// the tap.
			BulderStartButtonTaped(SelectedCard.No, materialCardIdList);
		}

		/// <summary>
		/// 素材選択ボタンタップ時.
		/// </summary>
		/// <param name="sender">素材選択ボタンのGameObject.</param>
		void OnTapedMaterialSelectButton(GameObject sender)
		{
			// Raises the event with this screen's own GameObject rather than the tapped button, so
			// subscribers get the same sender from the button tap and the icon tap.
			MaterialSelectButtonTaped(gameObject);
		}

		/// <summary>
		/// 素材カードアイコンタップ時.
		/// </summary>
		/// <param name="sender">素材カードアイコンのGameObject.</param>
		void OnTapedCardIconButton(GameObject sender)
		{
			// タップ時にSEをならす
			var button = sender.GetComponent<CardIconButton>().Button;
			// The tapped icon's button is set to play its tap sound, then the same material
			// selection event is raised as for the background button.
			button.IsSePlay = true;

			MaterialSelectButtonTaped(gameObject);
		}

		/// <summary>
		/// カード詳細ボタンタップ時.
		/// </summary>
		/// <param name="sender">カード詳細ボタンのGameObject.</param>
		void OnTapedDetailButton(GameObject sender)
		{
			// データをプレイヤーデータを介してシーンをまたいで保持.
			SingletonMonoBehaviour<GameManager>.Instance.Player.CardDetailPassingData.CardData = builderStartController.SelectedBaseCard;

			// カード詳細画面へ.
			GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().CurrentScene.RequestChangeScene("CardDetail");
		}

		/// <summary>
		/// ビルダー強化前後のステータスデータコントロールデータに反映.
		/// </summary>
		/// <param name="data">Data.</param>
		void SetStatusData(BuilderStatusData data)
		{
			// The status box renders the before/after data itself. This method then fills the HP
			// and attack labels, taking the current values from the base card rather than from
			// data.
			builderStatusControl.UpdateView(data);

			currentHpLabel.text = SelectedCard.HP.ToString();
			currentAttackLabel.text = SelectedCard.Attack.ToString();

			var isChange = false;

			// [素材を選択していない]場合
			if(builderStartController.SelectedMaterialCardList.Count <= 0)
			{
				// With no materials, the after-values, cursor and slash are hidden and their label
				// texts are left as they were.
				SetActiveNewLabels(false);
			}
			else
			{
				SetActiveNewLabels(true);
				// Highlighting depends only on a level increase. CurrentLv 10 to NewLv 12 colors
				// HP and attack with changeColor, while an unchanged level leaves them white even
				// if the values differ.
				if(data.NewLv > data.CurrentLv)
				{
					isChange = true;
				}
				newHpLabel.text = data.NewHp.ToString();
				newAttackLabel.text = data.NewAttack.ToString();
				SetLabelColor(newHpLabel, isChange);
				SetLabelColor(newAttackLabel, isChange);
			}
		}

		/// <summary>
		/// 強化後のボックスの表示ステータス.
		/// </summary>
		/// <param name="active"></param>
		void SetActiveNewLabels(bool active)
		{
			// Toggles all six after-enhancement elements together, so they appear and disappear as
			// one group.
			newLevelLabel.gameObject.SetActive(active);
			newLevelBaseLabel.gameObject.SetActive(active);
			newHpLabel.gameObject.SetActive(active);
			newAttackLabel.gameObject.SetActive(active);
			cursor.SetActive (active);
			newLvSlash.SetActive (active);
		}

		/// <summary>
		/// 強化後のラベルの色設定.
		/// </summary>
		/// <param name="target">ラベルオブジェクト.</param>
		/// <param name="isChange">ステータスが変化したか.</param>
		void SetLabelColor(UILabel target, bool isChange)
		{
			if(isChange == true)
			{
				target.color = changeColor;
			}
			else
			{
				target.color = Color.white;
			}
		}
	}
}
