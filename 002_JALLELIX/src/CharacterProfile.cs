/*
 * Shows the profile panel for the member picked in the linked character selector. When the panel
 * is enabled, it wires the back button and fills the name and profile labels from the selector's
 * SelectedMember. Open activates the panel at basePosition, slides it in from a local y of -680
 * and plays the member's introduction voice. Close slides it back down to -680. Only after that
 * tween completes does EndOutTween hide the panel and open the episode menu. The labels are set
 * only in OnEnable, so a selection made while the panel stays active shows up only after it is
 * enabled again.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// キャラプロフィール設定
	/// </summary>
	public class CharacterProfile : JallelixBehaviour {
		#region 変数定義
		/// <summary>
		/// 名前ラベル
		/// </summary>
		[SerializeField]
		[Header ("名前ラベル")]
		private UILabel		nameLabel;
		/// <summary>
		/// プロフィールラベル
		/// </summary>
		[SerializeField]
		[Header ("プロフィールラベル")]
		private UILabel		profileLabel;
		/// <summary>
		/// バックボタン
		/// </summary>
		[SerializeField]
		[Header ("バックボタン")]
		private UISpriteButton backButton;
		/// <summary>
		/// アイコンリスト
		/// </summary>
		[SerializeField]
		[Header ("エピソードメニュー")]
		private GameObject	episodeMenu;
		/// <summary>
		/// キャラクターリスト
		/// </summary>
		[SerializeField]
		[Header ("キャラクターリスト")]
		private CharacterSelectControll characterSelectControll;
		/// <summary>
		/// 基本位置
		/// </summary>
		[SerializeField]
		[Header ("ベースポジション")]
		Vector3 basePosition = new Vector3(0.0f, 0.0f, 0.0f);
		/// <summary>
		/// 出現時のアニメーション時間
		/// </summary>
		[SerializeField]
		[Header ("移動時間")]
		float moveTime = 0.5f;
		#endregion
		#region 初期化
		protected override void Awake ()
		{
			base.Awake();
		}
		public void Open()
		{
			// 位置初期化
			gameObject.SetActive(true);
			// Reset to basePosition before MoveFrom, because MoveFrom animates from the given y
			// back to the current position; if the panel were left off-screen from an earlier
			// Close, it would tween back to the wrong place.
			gameObject.transform.localPosition = basePosition;

			// アニメーション開始
			Hashtable tweenParam = new Hashtable();
			// MoveFrom puts the panel at local y -680 at once and eases it back up to basePosition
			// over moveTime.
			tweenParam.Add("y",-680);
			tweenParam.Add("time",moveTime);
			tweenParam.Add("easetype",iTween.EaseType.easeOutCubic);
			tweenParam.Add("islocal",true);
			iTween.MoveFrom(gameObject,tweenParam);

			// Voice再生
			SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(characterSelectControll.SelectedMemberID, AudioManager.VoiceChannel.Leader);
			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_EP_CHOICE_INTRODUCT, characterSelectControll.SelectedMemberID);
		}
		public void Close()
		{
			// アニメーション開始
			Hashtable tweenParam = new Hashtable();
			tweenParam.Add("y",-680);
			tweenParam.Add("time",moveTime);
			tweenParam.Add("easetype",iTween.EaseType.easeOutCubic);
			tweenParam.Add("islocal",true);
			// iTween calls this completion method by name on oncompletetarget, so renaming
			// EndOutTween breaks the close sequence without any compile error.
			tweenParam.Add ("oncomplete", "EndOutTween");
			tweenParam.Add ("oncompletetarget", gameObject);
			iTween.MoveTo(gameObject,tweenParam);
		}
		/// <summary>
		/// Runs only as the Close tween's completion, so the episode menu opens after the panel has
		/// left the screen; episodeMenu must carry an EpisodeMenuControll.
		/// </summary>
		private void EndOutTween()
		{
			// 非表示に
			gameObject.SetActive(false);

			// エピソードメニューの表示
			episodeMenu.GetComponent<EpisodeMenuControll>().Open();
		}
		#endregion
		#region UIイベント
		private void OnEnable()
		{
			// ボタンイベント設定
			backButton.ClearTapEvent();
			backButton.SetTapEvent(BackButton);

			// プロフィールラベル設定
			SetLabel();
		}
		/// <summary>
		/// キャラクターをもどるボタン
		/// </summary>
		/// <param name="sender">ボタンHumanObject.</param>
		public void BackButton(GameObject sender)
		{
			// フェード中は操作を受け付けない
			if (GameManager.Instance.IsFade() == true)
			{
				// Taps during a fade are ignored, so Close cannot start in the middle of a
				// transition.
				return;
			}

			// 閉じる
			Close();
		}
		/// <summary>
		/// プロフィールラベルをセットする
		/// </summary>
		private void SetLabel()
		{
			Data.Member member = characterSelectControll.SelectedMember;
			nameLabel.text = member.Data.name;
			// The name comes from the member's own data, while the profile text is looked up in
			// the master table by the member's ID.
			profileLabel.text = Data.Master.Instance.MemberProfileTable[member.ID].profile;
		}
		#endregion
	}
}
