/*
 * Shows one episode entry in a list. SetParam fills the plate from an EpisodeData: it sets the
 * title, the stamina cost and a status icon, and stores a callback. A tap on the plate's button
 * then passes that callback the episode ID and the stamina cost. Stamina and MemberID read from
 * the stored data, so they hold values only after SetParam.
 */
using UnityEngine;

namespace JALLELIX
{
	// ==============================
	// メインクラス :EpisodePlateObj
	// ==============================
	public class EpisodePlateObj : JallelixBehaviour
	{
	
		// ==============================
		// ID:EpisodePlateObj.ID
		// ==============================
		[Header("ID")]
		[SerializeField]
		private int id;

		// ==============================
		// エピソードID:EpisodePlateObj.EpisodeID
		// ==============================
		[Header("エピソードID")]
		[SerializeField]
		private int episodeId;
	
		// ==============================
		// プレート絵:EpisodePlateObj.bgSprite
		// ==============================
		[Header("プレート絵")]
		[SerializeField]
		private UISprite bgSprite;

		// ==============================
		// エピソードタイトルラベル:EpisodePlateObj.titleLabel
		// ==============================
		[SerializeField]
		[Header("エピソードタイトルラベル")]
		private UILabel titleLabel;

		// ==============================
		// 必要スタミナラベル:EpisodePlateObj.staminaLabel
		// ==============================
		[Header("必要スタミナラベル")]
		[SerializeField]
		private UILabel staminaLabel;

		// ==============================
		// newアイコン:EpisodePlateObj.newIconObj
		// ==============================
		[Header("newアイコン")]
		[SerializeField]
		private GameObject newIconObj;
	
		// ==============================
		// クリアアイコン:EpisodePlateObj.clearIconObj
		// ==============================
		[Header("クリアアイコン")]
		[SerializeField]
		private GameObject clearIconObj;
	
		// ==============================
		// パーフェクトアイコン:EpisodePlateObj.perfectIconObj
		// ==============================
		[SerializeField]
		[Header("パーフェクトアイコン")]
		private GameObject perfectIconObj;
	
		// ==============================
		// ボタン:EpisodePlateObj.spriteButton
		// ==============================
		[SerializeField]
		[Header("ボタン")]
		private UISpriteButton spriteButton;

		// ==============================
		// エピソードデータ:EpisodePlateObj.data
		// ==============================
		[SerializeField]
		[Header("エピソードデータ")]
		private JALLELIX.Data.EpisodeData data;
	
	
		/// <summary>
		/// Called with (episodeId, Stamina) when the plate is tapped, and replaced on each SetParam
		/// call.
		/// </summary>
		private System.Action<int, int> callback;

		/// <summary>
		/// エピソードの状態
		/// </summary>
		public enum STATUS
		{
			/// <summary>
			/// data.State is cast to this enum. A value with no matching case, such as 3, leaves
			/// all three icons as they were.
			/// </summary>
			CLOSE = 0,
			NEW = 1,
			PLAYED = 2,
			CLEAR  = 8,
			PERFECT = 9
		}

		public int ID {
			get{ 
				return id;
			} 
		}
		public int EpisodeID {
			get{ 
				return episodeId;
			} 
		}

		public int Stamina
		{
			get
			{
				// Comes from the stored data's detail, so the data must be set first.
				return data.DetailData.use_stamina;
			}
		}
		public int MemberID
		{
			get
			{
				return data.DetailData.member_id;
			}
		}

		/// <summary>
		/// Write-only, and it just toggles the clear icon's visibility.
		/// </summary>
		public bool Clear
		{
			set
			{
				clearIconObj.SetActive(value);
			}
		}

		public bool Perfect
		{
			set
			{
				perfectIconObj.SetActive(value);
			}
		}

		public bool New
		{
			set
			{
				newIconObj.SetActive(value);
			}
		}
	
		// ==============================
		/// <summary>
		/// パラメータを再設定する
		/// </summary>
		/// <param name="_id">ID.</param>
		// ==============================	
		public void SetParam(int _id, JALLELIX.Data.EpisodeData _data, System.Action<int, int> _callback = null)
		{
			data = _data;
			id = _id;


			// At most one icon ends up visible. PERFECT shows only the perfect icon, not the clear
			// icon as well.
			switch((STATUS)data.State)
			{
			case STATUS.CLOSE:
				Clear = false;
				New = false;
				Perfect= false;
				break;
			case STATUS.NEW:
				Clear = false;
				New = true;
				Perfect = false;
				break;
			case STATUS.PLAYED:
				Clear = false;
				New = false;
				Perfect = false;
				break;
			case STATUS.CLEAR:
				Clear = true;
				New = false;
				Perfect = false;
				break;
			case STATUS.PERFECT:
				Clear = false;
				New = false;
				Perfect = true;
				break;
			}

			// The button on this object takes the plate sprite's current name as its first sprite,
			// and the other two names are empty.
			gameObject.GetComponent<UISpriteButton>().SetSpriteNames(bgSprite.spriteName, string.Empty, string.Empty);

			// episodeId comes from the data and can differ from the caller-supplied id stored
			// above.
			episodeId = data.ID;

			titleLabel.text = data.DetailData.title;
			staminaLabel.text = Stamina.ToString();

			spriteButton.SetTapEvent(OnEpisodeButton);

			callback = _callback;
		}


	
		/// <summary>
		/// Passes the episode's own ID, not the list id, along with its stamina cost.
		/// </summary>
		public void OnEpisodeButton(GameObject sender)
		{
			callback(episodeId, Stamina);
		}
	
		// ダイアログの結果
		private void DialogResult(DialogManager.DIALOG_RESULT _result)
		{
		
			// Closes the dialog first. Every result then takes the same path.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		
			switch(_result){
			case DialogManager.DIALOG_RESULT.OK:
				break;
			case DialogManager.DIALOG_RESULT.YES:
				break;
			case DialogManager.DIALOG_RESULT.NO:
				break;

			}
		}

	}
}
