/*
 * Shows the cards of a gacha result as icons and relays the OK button to GachaResult. SetCards has
 * to run before Start, which fills the icons once: it hides every icon and then fills only as many
 * as there are cards. Holding an icon opens the card detail scene. OK is forwarded only after
 * SetEnable(true).
 */
using UnityEngine;
using System;

using JALLELIX;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class GachaResultController : JallelixBehaviour {
		private enum STATE
		{
			Disable			= 0,
			Enable			= 1
		}

		[SerializeField]
		private CardIconButton[] m_CardIcons = null;

		[SerializeField]
		private UISpriteButton m_OkButton = null;

		private STATE m_state = STATE.Disable;

		private GachaCard[] m_cards;

		public Action TapedOkButton { get; set; }

		protected override void Awake() {
			base.Awake();
		}

		protected override void Start() {
			base.Start();
			if (m_cards!=null && m_CardIcons!=null) {
				int len = m_CardIcons.Length;
				int cardCount = m_cards.Length;
				for (int i = 0; i < len; i++) {
					if (m_CardIcons[i]!=null) {
						m_CardIcons[i].gameObject.SetActive(false);
					}
				}
				// The number of icons shown is the smaller of the two counts. With 10 icons and 3
				// cards, icons 0 to 2 are filled and the rest stay hidden. A null card still shows
				// an icon with id 0 and no new mark.
				int num = (cardCount <= len) ? cardCount : len;
				for (int i = 0; i < num; i++) {
					int cardId=0;
					int evolutionStep=0;
					bool newFlag=false;
					if (m_cards[i]!=null && m_cards[i].card!=null) {
						cardId = m_cards[i].card.card_id;
						evolutionStep = m_cards[i].card.evolution_step;
						newFlag = (m_cards[i].new_flg!=0);
					}
					if (m_CardIcons[i]!=null) {
						m_CardIcons[i].gameObject.SetActive(true);
						m_CardIcons[i].Initialize (null, cardId, evolutionStep, CardIcon.Type.Reward, 0, newFlag, false);
						m_CardIcons[i].SetEnabled(true);
						m_CardIcons[i].GetComponent<CardIconButton>().Holded += OnHoldIcon;
					}
				}
			}

			if ( null != m_OkButton ) {
				m_OkButton.SetTapEvent(OnTapedOkButton);
			}
		}

		private void OnHoldIcon(CardIconButton sender){
			// Stores the held card's data on the player for the detail scene, then asks the scene
			// object named GachaResult to switch to CardDetail.
			var cardIcon = sender.GetComponent<CardIcon>();
			SingletonMonoBehaviour<GameManager>.Instance.Player.CardDetailPassingData.CardData = cardIcon.Data;
			GameObject.Find("GachaResult").GetComponent<GachaResult>().RequestChangeScene("CardDetail");
		}

		protected override void Update() {
			base.Update();
		}

		// OKボタンタップ時の通知
		private void OnTapedOkButton(GameObject sender){
			if ( m_state != STATE.Enable ) return;

			// A null sender is dropped, so only real button taps reach TapedOkButton.
			if ( null != sender && null != TapedOkButton ) {
				TapedOkButton();
			}
		}

		public void SetEnable(bool flag) {
			if (flag) m_state = STATE.Enable;
			else m_state = STATE.Disable;
		}

		public void SetCards(GachaCard[] cards) {
			m_cards = cards;
		}
	}
}
