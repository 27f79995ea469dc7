/*
 * Shows the episode plates of the character chosen in the character list. CreateEpisodePlate
 * builds one plate for every episode of every member in the episode selector's data and keeps them
 * all in one list. On each enable ChangeCharacter shows only the selected member's plates and
 * writes a shown/total counter taken from the master episode table. Tapping a plate checks stamina
 * and opens a dialog that either starts the episode through the selector or offers a move to the
 * shop. Open and Close slide the panel vertically, and Close reopens the episode menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エピソードプレートリスト制御.
/// </summary>
namespace JALLELIX
{
	public class EpisodeListControll : JallelixBehaviour
	{
		/// <summary>
		/// エピソードの選択管理クラス.
		/// </summary>
		[Header("全体管理")]
		[SerializeField]
		private EpisodeSelect episodeSelect;

		/// 退出先：エピソードメニュー
		[Header("エピソードメニュー")]
		[SerializeField]
		private GameObject episodeMenu;

		/// <summary>
		/// 閉じるボタン.
		/// </summary>
		[SerializeField]
		[Header("閉じるボタン")]
		private UISpriteButton closeButton;

		/// <summary>
		/// エピソードプレートリスト.
		/// </summary>
		[Header("エピソードプレートリスト")]
		[SerializeField]
		private List<GameObject> episodePlateList = new List<GameObject>();

		/// <summary>
		/// エピソードプレートの生成用プレハブ.
		/// </summary>
		[Header("エピソードプレートプレハブ")]
		[SerializeField]
		private GameObject episodePlatePrefab;

		/// <summary>
		/// エピソード数.
		/// </summary>
		[Header("エピソード数")]
		[SerializeField]
		private UILabel episodeNumLabel;

		/// <summary>
		/// キャラクターID.
		/// </summary>		
		[Header("現在選択中のキャラクタID")]
		[SerializeField]
		private int memberID = 1;

		/// <summary>
		/// 選択されたエピソードID.
		/// </summary>
		private int selectedEpisodeID = 0;
		
		/// <summary>
		/// 開始に必要なスタミナ値.
		/// </summary>
		private int paymentStamina = 0;

		/// <summary>
		/// スクロールビューリンク.
		/// </summary>
		[SerializeField]
		[Header("スクロールビュー")]
		private UIScrollView scrollView;

		/// <summary>
		/// Gridオブジェクト.
		/// </summary>
		[SerializeField]
		[Header("Grid")]
		private GameObject gridObj;

		/// <summary>
		/// キャラクターリスト.
		/// </summary>
		[SerializeField]
		[Header("キャラクターリスト")]
		private GameObject characterListObj = null;

		/// <summary>
		/// 移動時間.
		/// </summary>
		[SerializeField]
		[Header("移動時間")]
		private float moveTime = 0.5f;

		/// <summary>
		/// ベースポジション.
		/// </summary>
		[SerializeField]
		[Header("ベースポジション")]
		private Vector3 basePosition = new Vector3(0f, 0f, 0f);

		/// <summary>
		/// 現在のエピソード数.
		/// </summary>
		private int currentEpisodeNum = 0;

		/// <summary>
		/// スクロールのリセット開始フラグ.
		/// </summary>
		private bool resetFlg = false;

		//-----------------------------------------------------
		// Unity Funcitons
		//-----------------------------------------------------
		/// <summary>
		/// 初期化処理.
		/// </summary>
		protected override void Awake()
		{
			// Adds nothing to the base Awake.
			base.Awake();
		}

		/// <summary>
		/// モードが投げられた時の処理.
		/// </summary>
		private void OnEnable()
		{
			// 戻るボタンイベントセット
			this.closeButton.ClearTapEvent(true, false, false, false);
			// The back button handler is reset first; then the member is read so that
			// ChangeCharacter filters the plates already in the list by the current selection.
			this.closeButton.SetTapEvent(this.CloseButton);

			// 切り替え先キャラクターを取得
			this.memberID = this.characterListObj.GetComponent<CharacterSelectControll>().SelectedMemberID;

			// スクロールの切り替え
			this.ChangeCharacter(this.memberID);
		}

		/// <summary>
		/// 更新処理.
		/// </summary>
		protected override void Update()
		{
			// リセットが必要な場合
			if (this.resetFlg == true)
			{
				// Runs once each time Open or CreateEpisodePlate sets the flag. The grid is placed
				// at y 100 and constrained inside the panel before the scroll view resets, so the
				// reset works from the constrained position.
				this.gridObj.transform.localPosition = new Vector3(0f, 100f, 0f);
				//gridのなかにスクロールビューの初期ポジションが入るように
				this.gridObj.GetComponent<UIGrid>().ConstrainWithinPanel();
				//scrollViewをリセットして座標系を直す(位置の相対性をホームポジションに合わせる)
				this.scrollView.ResetPosition();

				// リセット終了
				this.resetFlg = false;
			} // if()
		}

		//-------------------------------------------------------------
		//退出フェーズ
		//-------------------------------------------------------------
		public void Open()
		{
			// 自身を有効化
			this.gameObject.SetActive(true);

			// 座標初期化
			this.gameObject.transform.localPosition = this.basePosition;

			// 表示位置初期化
			this.scrollView.gameObject.GetComponent<ScrollListControl>().
				Initialize(this.scrollView, this.currentEpisodeNum);

			// i-Tween処理
			Hashtable args = new Hashtable();
			// MoveFrom starts the panel at local y -680 and eases it back to basePosition, which
			// was just applied.
			args.Add("y",			-680);
			args.Add("time",		this.moveTime);
			args.Add("easetype",	iTween.EaseType.easeOutCubic);
			args.Add("islocal",		true);
			
			// Scroll initialisation above uses currentEpisodeNum, so ChangeCharacter must have run
			// for the current member before Open.
			iTween.MoveFrom(this.gameObject, args);

			// スクロールリセット開始フラグ
			this.resetFlg = true;
		}

		/// <summary>
		/// 退出.
		/// </summary>
		public void Close()
		{
			Hashtable args = new Hashtable();
			args.Add("y",				-680);
			args.Add("time",			this.moveTime);
			args.Add("easetype",		iTween.EaseType.easeOutCubic);
			args.Add("islocal",			true);
			// When the slide to y -680 ends, iTween calls EndOutTween on this object, which hides
			// the panel and opens the episode menu.
			args.Add("oncomplete",		"EndOutTween");
			args.Add("oncompletetarget",	this.gameObject);

			iTween.MoveTo(this.gameObject, args);
		}

		/// <summary>
		/// 退出時の終了処理.
		/// </summary>
		private void EndOutTween()
		{
			// 開かれたオブジェクトを非表示に
			this.gameObject.SetActive(false);

			// エピソードメニューを表示して開かれた告知
			this.episodeMenu.GetComponent<EpisodeMenuControll>().Open();
		}

		/// <summary>
		/// エピソードプレート生成.
		/// </summary>
		public void CreateEpisodePlate()
		{
			int index = 0;

			// index runs across all members, so plate indices are global. For example, members
			// with 3 and 2 episodes give plates 0 to 4.
			foreach ( JALLELIX.Api.Response.UserMemberEpisode memberData in this.episodeSelect.Data )
			{
				foreach (JALLELIX.Api.Response.UserEpisode data in  memberData.episodes )
				{
					Data.EpisodeData episode = new Data.EpisodeData();
					episode.ID = data.episode_id;
					episode.State = data.status;
				
					// オブジェクト生成
					GameObject episodePlateObj	= Instantiate( this.episodePlatePrefab );
					// ペアレント指定
					episodePlateObj.transform.parent = this.gridObj.transform;
					// ポジション設定
					episodePlateObj.transform.localPosition	= Vector3.zero;
					// スケール設定
					episodePlateObj.transform.localScale = Vector3.one;
					// パラメータセット
					episodePlateObj.GetComponent<EpisodePlateObj>().SetParam( index, episode, TapEpisodePlate );
				
					// リストに追加
					this.episodePlateList.Add( episodePlateObj );
				
					// Every plate is created, but only those of the selected member are active;
					// ChangeCharacter later toggles them without rebuilding.
					if (memberData.member_id == this.memberID)
						episodePlateObj.SetActive(true);
					else
						episodePlateObj.SetActive(false);
				
					index++;
				} // foreacch
			}

			// The grid is repositioned now, and the scroll reset is deferred to Update through
			// resetFlg.
			this.gridObj.GetComponent<UIGrid>().Reposition();
			this.resetFlg = true;	// スクロールが反映されないので２フレームめ処理
		}

		/// <summary>
		/// キャラクターの表示切り替え.
		/// </summary>
		private void ChangeCharacter(int id)
		{
			int num = 0;

			// _idを参照して表示切り替え
			foreach (GameObject plate in this.episodePlateList)
			{
				// num counts active plates and totalNum counts master episodes for the member. For
				// example, 3 plates against 5 master entries shows "3/5", and num becomes the
				// scroll count for Open.
				if (id == plate.GetComponent<EpisodePlateObj>().MemberID)
				{
					plate.SetActive(true);
					num++;
				} // if()
				else
					plate.SetActive(false);
			} // foreach()

			// エピソード数取得
			int totalNum = 0;
			foreach (KeyValuePair<int, JALLELIX.Data.EpisodeMaster> episode in Singleton<Data.Master>.Instance.EpisodeTable)
			{
				if (id == episode.Value.member_id)
				{
					totalNum++;
				} // if()
			} // foreach()

			// エピソード数を反映
			this.episodeNumLabel.text = num + "/" + totalNum;
			this.currentEpisodeNum = num;
		}

#region EpisodeStartAssist

		//====================================================
		//各イベントコントロール
		//====================================================
		//トップへ戻る
		public void CloseButton(GameObject sender)
		{
			// Ignored during a fade, so the panel cannot close mid-transition.
			if( SingletonMonoBehaviour<GameManager>.Instance.IsFade() ) return;

			Close();
		}

		//プレートタップ
		private void TapEpisodePlate(int episodeID, int stamina)
		{
			// A tap that ends a drag is ignored so that scrolling does not start an episode.
			if (this.scrollView.isDragging) return;

			this.selectedEpisodeID = episodeID;
			this.paymentStamina = stamina;
			// The episode and cost are stored in fields because the dialog result callback reads
			// selectedEpisodeID later.
			StartCoroutine(this.StaminaConfirmDialog_Coroutine());
		}

#endregion	// EpisodeStartAssist

#region Dialog

		/// <summary>
		/// 確認ダイアログ.
		/// </summary>
		private IEnumerator StaminaConfirmDialog_Coroutine()
		{
			string message = string.Empty;
			string caption = "通信エラー";
			// Equal stamina is enough: 10 stamina against a cost of 10 shows the confirmation,
			// while 9 shows the shortage dialog.
			if( SingletonMonoBehaviour<GameManager>.Instance.Player.Stamina >= this.paymentStamina )
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.STAMINA_CONSUMPTION_CONFIRMATION_CAPTION);		// エピソードを始めますか？
				message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.STAMINA_CONSUMPTION_CONFIRMATION_CONTENT, paymentStamina);		// スタミナ〇〇消費・・・
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance
					.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption,
					           message, EpisodeStartConfirmDialogResult);
				// The coroutine only waits for the dialog to finish; the result callback does the
				// actual work.
				while (dialog.IsFinished == false)
				{
					yield return null;
				}
			}
			else
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.STAMINA_SHORTAGE_CAPTION);		// スタミナが足りません！
				message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.EPISODE_STAMINA_SHORTAGE_CONTENT, paymentStamina);		// スタミナ〇〇消費・・・
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance
					.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption,
					           message, NoStaminaDialogResult);
				while (dialog.IsFinished == false)
				{
					yield return null;
				}
			}
		}

		/// <summary>
		/// エピソードスタートの確認ダイアログの返答コールバック.
		/// </summary>
		private void EpisodeStartConfirmDialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// ダイアログを閉じる
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			
			//リクエスト
			switch(_result)
			{
			case DialogManager.DIALOG_RESULT.YES:
				{
					// The script file for the selected episode is set on the player before the
					// selector's start request.
					SingletonMonoBehaviour<GameManager>.Instance.Player.SetScriptFileName(this.selectedEpisodeID);

					this.episodeSelect.GetEpisodeStart();
				}
				break;
			case DialogManager.DIALOG_RESULT.NO:
				break;
			}
		}
		
		//スタミナ確認ダイアログへ戻す
		private void NoStaminaDialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// The dialog is closed first. YES moves to the Shop scene through the selector, and NO
			// leaves the list as it is.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			
			switch(_result)
			{
			case DialogManager.DIALOG_RESULT.YES:
				this.episodeSelect.setNextScene("Shop", false);
				break;
			case DialogManager.DIALOG_RESULT.NO:
				break;
			}
		}
#endregion	//Dialog
	}
}
