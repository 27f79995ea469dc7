/*
 * Draws one cell of the picture-book grid. An unlocked entry shows a card icon button and a locked
 * one shows a placeholder sprite. The card button is instantiated from the prefab handed to
 * Initialize the first time the cell is public and is reused afterwards. A cell set back to locked
 * only hides that button. Holding the button is relayed outward through Holded. SetEnabled only
 * tints the placeholder sprite. Awake must run before Initialize, because it finds that sprite.
 */
using UnityEngine;

namespace JALLELIX
{
	/// -------------------------------------------------
	/// <summary>
	/// 図鑑アイコン.
	/// </summary>
	public class PictureBookIcon : JallelixBehaviour {
		#region events
		/// <summary>
		/// The empty default delegate lets Holded be raised with no subscribers and no null check.
		/// </summary>
		public event System.Action<CardIconButton> Holded = delegate {  };
		#endregion

		#region variables public
		/* none */
		#endregion

		#region variables protected
		/* none */
		#endregion

		#region variables private
		//リソース
		UISprite nonPublicIconSprite;
		CardIconButton cardIconButton;
		#endregion

		#region builtin methodvoid 
		protected override void Awake()
		{
			base.Awake();
		
			nonPublicIconSprite = transform.FindChild("NonPublicIcon").GetComponent<UISprite>();
		}
		#endregion

		#region public
		public bool Enabled { get; protected set; }

		public void Initialize(PictureBookData data, GameObject loadObject, int index)
		{
			//公開出来るなら
			if(data.IsPublic)
			{
				nonPublicIconSprite.gameObject.SetActive(false);
				
				if(cardIconButton == null)
				{
					// Created once per cell; later public Initialize calls reuse the same button.
					CreateCardIconButton(loadObject);
				}

				cardIconButton.gameObject.SetActive(true);
				//カード配置
				cardIconButton.Initialize(data.CardData, CardIcon.Type.Reward, index, false);
			}
			else	//公開出来ないなら
			{
				nonPublicIconSprite.gameObject.SetActive(true);
				
				if(cardIconButton != null)
				{
					// Guarded because a cell that was never public has no button yet.
					cardIconButton.gameObject.SetActive(false);
				}
			}
		}

		void CreateCardIconButton(GameObject loadObject)
		{
			if(loadObject != null)
			{
				GameObject icon = Instantiate(loadObject);
				cardIconButton = icon.GetComponent<CardIconButton>();
				// worldPositionStays is false, so the prefab keeps its local layout inside this
				// cell.
				cardIconButton.transform.SetParent(this.transform, false);
				cardIconButton.name = "CardIconButton";
				cardIconButton.Holded += OnHolded;
			}
		}
		/// -------------------------------------------------
		/// <summary>
		/// チュートリアル用にボタンを有効化、無効化します.
		/// </summary>
		public void SetEnabled(bool enabled)
		{
			Enabled = enabled;

			if(Enabled)
			{
				nonPublicIconSprite.color = Color.white;
			}
			else
			{
				// A disabled cell takes GameManager's shared disabled color, so its tint matches
				// other disabled icons.
				nonPublicIconSprite.color = SingletonMonoBehaviour<GameManager>.Instance.MetaProperties.IconDisableColor;
			}
		}
		#endregion

		#region private
		/// -------------------------------------------------
		/// <summary>
		/// ホールドボタンが押されたときのコールバック.
		/// </summary>
		void OnHolded(CardIconButton sender)
		{
			Holded(cardIconButton);
		}
		#endregion

		#region coroutine
		/* none */
		#endregion

		#region virtual
		#endregion
	}
}
