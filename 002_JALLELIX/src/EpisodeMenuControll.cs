/*
 * Runs the character menu panel. Open slides the panel in and fills in the chosen character's name
 * and new-episode mark, and the character list calls ChangeCharacter whenever the player switches
 * character. The episode, profile and costume buttons each store a target in nextPhase and call
 * Close. When the close tween finishes, EndCloseTween hides the panel and opens the screen that
 * nextPhase names. The back button fades out and loads the HomeTop scene, and every button handler
 * does nothing while GameManager reports a fade in progress.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	// ==============================
	// メインクラス :EpisodeMenuControll
	// ==============================
	public class EpisodeMenuControll : JallelixBehaviour
	{

		/// <summary>
		/// ChangeCharacter scans its Data list for the selected member's new-episode flag.
		/// </summary>
		[Header("全体管理")]
		[SerializeField]
		private EpisodeSelect episodeSelect;
	
		// ==============================
		// 名前表示ラベル:EpisodeMenuControll.charaNameLabel
		// ==============================
		[Header("キャラクタ名ラベル")]
		[SerializeField]
		private UILabel charaNameLabel;

		// ==============================
		// エピソードボタン:EpisodeMenuControll.episodeButton
		// ==============================
		[SerializeField]
		[Header("エピソードボタン")]
		private UISpriteButton episodeButton;

		// ==============================
		// プロフィールボタン:EpisodeMenuControll.profileButton
		// ==============================
		[SerializeField]
		[Header("プロフィールボタン")]
		private UISpriteButton profileButton;
	
		// ==============================
		// 衣装ボタン:EpisodeMenuControll.dressButton
		// ==============================
		[SerializeField]
		[Header("衣装ボタン")]
		private UISpriteButton dressButton;	
	
		// ==============================
		// 戻るボタン:EpisodeMenuControll.backButton
		// ==============================
		[SerializeField]
		[Header("戻るボタン")]
		private UISpriteButton backButton;

		// ==============================
		// エピソードリスト:EpisodeMenuControll.episodeListObj
		// ==============================
		[Header("エピソードリスト")]
		[SerializeField]
		private GameObject episodeListObj;

		// ==============================
		// キャラクターリスト:EpisodeMenuControll.characterListObj
		// ==============================
		[SerializeField]
		[Header("キャラクターリスト")]
		private GameObject characterListObj;

		// ==============================
		// プロフィール:EpisodeMenuControll.profileObj
		// ==============================
		[Header("プロフィール")]
		[SerializeField]
		private GameObject profileObj;
	
		// ==============================
		// 衣装リスト:EpisodeMenuControll.dressListObj
		// ==============================
		[SerializeField]
		[Header("衣装リスト")]
		private GameObject dressListObj;		
	
		// ==============================
		// 新エピソードあり:EpisodeMenuControll.newEpisodeObj
		// ==============================
		[SerializeField]
		[Header("新規エピソードマーク")]
		private GameObject newEpisodeObj;
	
		// ==============================
		// キャラクター切り替え左ボタン:EpisodeMenuControll.leftButton
		// ==============================
		[SerializeField]
		[Header("キャラクター切り替え←ボタン")]
		private GameObject leftButton;

		// ==============================
		// キャラクター切り替え右ボタン:EpisodeMenuControll.rightButton
		// ==============================
		[SerializeField]
		[Header("キャラクター切り替え→ボタン")]
		private GameObject rightButton;

		// ==============================
		// ベースポジション:EpisodeMenuControll.basePosition
		// ==============================
		[SerializeField]
		[Header("ベースポジション")]
		private Vector3 basePosition = new Vector3 (-115f, -240f, 0f);

		// ==============================
		// 移動時間:EpisodeMenuControll.moveTime
		// ==============================
		[SerializeField]
		[Header("移動時間")]
		private float moveTime = 0.5f;
	
		// ==============================
		// 次の動き:EpisodeMenuControll.nextPhase
		// ==============================	
		private NEXT_PHASE nextPhase;

		/// <summary>
		/// 次に行くフェーズ
		/// </summary>
		private enum NEXT_PHASE {
			/// <summary>
			/// Zero is the enum default, so EndCloseTween opens the episode list if no button has
			/// set nextPhase.
			/// </summary>
			EPISODE_LIST = 0,
			PROFILE,
			COSTUME,
		};


		/// <summary>
		/// Button tap handlers are bound once here. ChangeCharacter is registered with the
		/// character list so that switching character refreshes the label and the new mark, and the
		/// arrow objects' buttons are handed to the list so it can drive them.
		/// </summary>
		protected override void Awake()
		{
			episodeButton.SetTapEvent(EpisodeButton);
			profileButton.SetTapEvent(ProfileButton);
			dressButton.SetTapEvent(DressButton);
			backButton.SetTapEvent(BackButton);
		
			characterListObj.GetComponent<CharacterSelectControll>().AddSelectedCallback(ChangeCharacter);
			characterListObj.GetComponent<CharacterSelectControll>().LeftButton = leftButton.GetComponent<UISpriteButton>();
			characterListObj.GetComponent<CharacterSelectControll>().RightButton = rightButton.GetComponent<UISpriteButton>();
		}

		protected override void Start ()
		{
			base.Start();

		}

		void OnEnable()
		{
			// The back tap is cleared and bound again on every enable, so it points at BackButton
			// whatever was bound while the panel was hidden.
			backButton.ClearTapEvent();
			backButton.SetTapEvent(BackButton);
		
			// When Open activates an inactive panel, Unity runs OnEnable during SetActive(true),
			// so the list is opened both here and in Open.
			characterListObj.GetComponent<CharacterSelectControll>().Open();
		}

		// ==============================
		/// <summary>
		/// メニュー窓を開く
		/// </summary>
		// ==============================	
		public void Open()
		{
			// The arrows stay hidden during the slide-in, and EndInTween shows them again when the
			// tween completes.
			leftButton.SetActive(false);
			rightButton.SetActive(false);
			gameObject.SetActive(true);
			// The position is reset before MoveFrom, so the panel moves from local y = -680 to
			// basePosition's y, which is -240 by default.
			gameObject.transform.localPosition = basePosition;
			Hashtable hash = new Hashtable();
			hash.Add ("y", -680);
			hash.Add ("time", moveTime);
			hash.Add ("easetype", iTween.EaseType.easeOutCubic);
			hash.Add ("islocal", true);
			// iTween calls the completion method by name on the target object, so this string must
			// match EndInTween exactly.
			hash.Add ("oncomplete", "EndInTween");
			hash.Add ("oncompletetarget", gameObject);
			iTween.MoveFrom (gameObject, hash);

			characterListObj.GetComponent<CharacterSelectControll>().Open();
		
			Data.Member member = characterListObj.GetComponent<CharacterSelectControll>().SelectedMember;
			charaNameLabel.text = member.Name;
		
		
			// Refreshes the new-episode mark for the selected member, and sets the label again as
			// well.
			ChangeCharacter();
		}
	
		private void EndInTween()
		{
			leftButton.SetActive(true);
			rightButton.SetActive(true);
		}
	
		// ==============================
		/// <summary>
		/// メニュー窓を閉じる
		/// </summary>
		// ==============================	
		public void Close()
		{
			// The arrows are hidden at once, but the panel stays active until EndCloseTween runs
			// after the moveTime slide to y = -680.
			characterListObj.GetComponent<CharacterSelectControll>().Close();
		
		
			Hashtable hash = new Hashtable();
			hash.Add ("y", -680);
			hash.Add ("time", moveTime);
			hash.Add ("easetype", iTween.EaseType.easeOutCubic);
			hash.Add ("islocal", true);
			hash.Add ("oncomplete", "EndCloseTween");
			hash.Add ("oncompletetarget", gameObject);
			iTween.MoveTo (gameObject, hash);
			characterListObj.GetComponent<CharacterSelectControll>().Close();
		
			leftButton.SetActive(false);
			rightButton.SetActive(false);
		}
	
		/// <summary>
		/// Runs when the close tween ends. It deactivates the panel, then opens the screen chosen
		/// by the last button tap.
		/// </summary>
		private void EndCloseTween()
		{
			gameObject.SetActive(false);
		
			// 次の画面を開く
			switch(nextPhase)
			{
			case NEXT_PHASE.EPISODE_LIST:
				episodeListObj.GetComponent<EpisodeListControll>().Open();
				break;
			case NEXT_PHASE.PROFILE:
				profileObj.GetComponent<CharacterProfile>().Open();
				break;
			case NEXT_PHASE.COSTUME:
				dressListObj.GetComponent<CostumeChangeControll>().Open();
				break;
			}
		}
	
		// ==============================
		/// <summary>
		/// キャラクターエピソード関連ボタン
		/// </summary>
		// ==============================	
		public void EpisodeButton(GameObject sender)
		{
			// Taps are ignored while a fade runs, so nextPhase cannot change mid-transition.
			if(GameManager.Instance.IsFade()){
				return;
			}
			// nextPhase must be set before Close, because EndCloseTween reads it only after the
			// tween.
			nextPhase = NEXT_PHASE.EPISODE_LIST;
			Close();
		}
	
		// ==============================
		// プロフィールボタン
		// ==============================	
		public void ProfileButton(GameObject sender)
		{
			if(GameManager.Instance.IsFade()){
				return;
			}
			// Same flow as EpisodeButton, but it leads to the profile screen.
			nextPhase = NEXT_PHASE.PROFILE;
			Close();
		}

		// ==============================
		// 衣装ボタン
		// ==============================	
		public void DressButton(GameObject sender)
		{
			if(GameManager.Instance.IsFade()){
				return;
			}
			// Same flow as EpisodeButton, but it leads to the costume list.
			nextPhase = NEXT_PHASE.COSTUME;
			Close();
		}
	
		// ==============================
		// キャラクターを切り替える
		// ==============================
		private void ChangeCharacter()
		{
			Data.Member member = characterListObj.GetComponent<CharacterSelectControll>().SelectedMember;
			charaNameLabel.text = member.Name;

			// Stops at the first entry for the member, and any nonzero flag shows the mark. For
			// example, member 3 with new_episode_flg 2 shows it. If no entry matches, the mark
			// keeps its previous state.
			foreach(Api.Response.UserMemberEpisode ep in episodeSelect.Data){
				if(ep.member_id == member.ID)
				{
					if(ep.new_episode_flg != 0){
						newEpisodeObj.SetActive(true);
					}
					else{
						newEpisodeObj.SetActive(false);
					}
					break;
				}
			}
		}
	
		// ==============================
		/// <summary>
		/// 戻るボタン
		/// </summary>
		// ==============================	
		public void BackButton(GameObject sender)
		{
			if(GameManager.Instance.IsFade()){
				return;
			}
			// Leaves the menu for the HomeTop scene instead of running a close tween.
			setNextScene("HomeTop");
		}
	
		// ==============================
		/// <summary>
		/// 指定したSceneに飛ぶ
		/// </summary>
		/// <param name="sceneName">Scene name.</param>
		// ==============================	
		void setNextScene(string sceneName)
		{
			// The fade check is repeated here, so a second call during the fade-out is dropped.
			// The scene loads only in FadeOut's completion callback.
			if (GameManager.Instance.IsFade())
			{
				return;
			}
			GameManager.Instance.FadeOut(() => {
				GameManager.Instance.LoadLevel(sceneName);
			});
		}
	
	}
}
