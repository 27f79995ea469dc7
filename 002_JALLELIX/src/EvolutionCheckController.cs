/*
 * Builds the evolution confirmation panel for the card stored in the player's
 * EvolutionCheckPassingData. It fills a before panel with that card and an after panel with a card
 * of the same ID one evolution step higher. It lists the required materials with owned counts,
 * shows the game money cost and the required level, and decides whether the start button or a
 * warning is visible. Tapping start opens a YES/NO dialog, and YES raises
 * EvolutionStartButtonTaped with the card number. The back button returns to EvolutionStart, and
 * holding the before card opens CardDetail.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JALLELIX
{
    /// <summary>
    /// カード進化コントローラ
    /// </summary>
    public class EvolutionCheckController : JallelixBehaviour
    {
        /// <summary>
        /// A fixed set of inspector slots that is indexed in step with the non-money materials.
        /// Slots with no material, or whose material amount is zero or less, are hidden.
        /// </summary>
        [SerializeField]
        private List<NecessaryMaterilalObject> necessaryMaterilalList = new List<NecessaryMaterilalObject>();

        [SerializeField]
        private UILabel necessaryGameMoneyLabel;

        [SerializeField]
        private UILabel necessaryLvLabel;


        private CommonMenu commonMenu;

        private EvolutionDetailPanel beforePabel;
        private EvolutionDetailPanel afterPanel;
        private GameObject warningLabelRoot;
        private UILabel warningLabel;
        private UISpriteButton startButton;

        private int targetCardno;
        /// <summary>
        /// Filled in Start from the game money row of the material list and later used to compute
        /// the remaining money shown in the confirm dialog.
        /// </summary>
        private int necessaryGameMoney;

        /// <summary>
        /// Starts with an empty delegate, so raising it works even when nothing has subscribed.
        /// </summary>
        public event System.Action<int> EvolutionStartButtonTaped = delegate { };

        protected override void Awake()
        {
            base.Awake();

            // Subscribes in Awake so that the header's back button is routed to this controller.
            commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
            commonMenu.TapedBackButton += OnTapedBackButton;

            startButton = transform.FindChild("EvolutionButton").GetComponent<UISpriteButton>();
            startButton.SetTapEvent(OnTapedEvolutionButton);

            beforePabel = transform.FindChild("Evolution_Before").GetComponent<EvolutionDetailPanel>();
            afterPanel = transform.FindChild("Evolution_After").GetComponent<EvolutionDetailPanel>();
            warningLabelRoot = transform.FindChild("Warning").gameObject;
            warningLabel = warningLabelRoot.transform.FindChild("Warning_Label").GetComponent<UILabel>();
        }

        protected override void Start()
        {
            base.Start();

            // The base card must be placed in EvolutionCheckPassingData before this scene starts.
            var card = GameManager.Instance.Player.EvolutionCheckPassingData.SelectedBaseCard;
            targetCardno = card.No;
            // 進化前のパネル
            beforePabel.Initialize(card, OnHoldedSmallCard);
            // 進化後のパネル
            var evolvedCard = new Data.Card(card.ID, card.EvolutionStep + 1);
            afterPanel.Initialize(evolvedCard);

            // 必要素材
            var necessaryMeterial = Singleton<JALLELIX.Data.Master>.Instance.GetEvolutionMatrialListFromCardDetailId(card.DetailID);
            // The game money row is split out of the material list. Its amount becomes the cost
            // label, and every other row is treated as an item material.
            necessaryGameMoney = necessaryMeterial.FirstOrDefault(p => p.category == (int)JALLELIX.Data.Master.CategoryType.GameMoney).amount;
            necessaryGameMoneyLabel.text = necessaryGameMoney.ToString();
            var meterialOnly = necessaryMeterial.Where(p => p.category != (int)JALLELIX.Data.Master.CategoryType.GameMoney).ToList();
            // With three slots and materials [A needing 2, B needing 0], slot 0 shows A with the
            // owned count and 2 needed. Slot 1 is hidden because B's amount is 0. Slot 2 is hidden
            // because there is no third material.
            for (int i = 0; i < necessaryMaterilalList.Count; i++)
            {
                if (i < meterialOnly.Count)
                {
                    if (meterialOnly[i].amount <= 0)
                    {
                        necessaryMaterilalList[i].gameObject.SetActive(false);
                        continue;
                    }
                    var itemId = meterialOnly[i].value;
                    // Items missing from ItemList count as 0 owned.
                    int num = 0;
                    if (GameManager.Instance.Player.ItemList.ContainsKey(itemId))
                    {
                        num = GameManager.Instance.Player.ItemList[itemId].Num;
                    }
                    necessaryMaterilalList[i].Initialize(meterialOnly[i], num, meterialOnly[i].amount);
                }
                else
                {
                    necessaryMaterilalList[i].gameObject.SetActive(false);
                }
            }

            // 進化出来るかチェック
            CheckEvolution(targetCardno);

            // 必要レベル
            necessaryLvLabel.text = card.MaxLimitLv.ToString();
            commonMenu.SetTitleLabel(JallelixStringList.Info.EVOLUTION_CONFIRMATION_TITLE);
        }

        private void OnTapedBackButton(GameObject sender)
        {
            commonMenu.CurrentScene.RequestChangeScene("EvolutionStart");
        }

        //進化ボタンタップ
        private void OnTapedEvolutionButton(GameObject sender)
        {
            //ゲーム内通貨を消費するため、確認ダイアログ
            StartCoroutine(CheckEvolutionStart_Coroutine());
        }

        /// <summary>
        /// The second formatted value is the money left after paying. For example, 5000 owned and
        /// 1200 needed gives 3800. This coroutine only shows the number and does not check it.
        /// </summary>
        private IEnumerator CheckEvolutionStart_Coroutine()
        {
            //カードのゲーム内通貨確認ダイアログ
            string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.EvolutionStartPopup.Message,
										GameManager.Instance.Player.GameMoney,
										GameManager.Instance.Player.GameMoney - necessaryGameMoney);
			string caption = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.EvolutionStartPopup.Caption);
			
			var dialog = DialogManager.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON,
				DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
				caption,
				message
			);
            while (!dialog.IsFinished)
            {
                yield return null;
            }
            // Only YES raises the event. Either answer then closes every dialog through CloseAll.
            if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
            {
                EvolutionStartButtonTaped(targetCardno);
            }
            DialogManager.Instance.CloseAll();
        }

        /// <summary>
        /// Registered only on the before panel. The held card's data is placed in
        /// CardDetailPassingData before the scene change.
        /// </summary>
        private void OnHoldedSmallCard(GameObject sender)
        {
            var smallCardObject = sender.GetComponent<SmallCardObject>();

            GameManager.Instance.Player.CardDetailPassingData.CardData = smallCardObject.Data;
            commonMenu.CurrentScene.RequestChangeScene("CardDetail");
        }

        private void OnRequestChangingScene(string name)
        {
        }

        //進化ができるかどうかをチェック
        private void CheckEvolution(int cardNo)
        {
            // 進化できる
            CanEvolutionResult result = CanEvolutionResult.Success;
            // The out parameter decides the UI. Success hides the warning and shows the start
            // button, and any other result does the reverse.
            GameManager.Instance.Player.CanEvolution(cardNo, out result);
            if (result == CanEvolutionResult.Success)
            {
                warningLabelRoot.SetActive(false);
                startButton.gameObject.SetActive(true);
                return;
            }

            warningLabelRoot.SetActive(true);
            startButton.gameObject.SetActive(false);
            // CardList is indexed here by the card number that was passed in.
            var card = GameManager.Instance.Player.CardList[cardNo];
            var message = string.Empty;
            switch (result)
            {
                case CanEvolutionResult.LevelShortage:
                    // The level shortage message shows how many levels are missing. For example,
                    // MaxLimitLv 50 and Lv 42 gives 8.
                    message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.EvolutionWarning.LevelShortage, (card.MaxLimitLv - card.Lv));
                    break;
                case CanEvolutionResult.MeaterialShortage:
                    message = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.EvolutionWarning.MeterialShortage);
                    break;
                case CanEvolutionResult.GameMoneyShortage:
                    message = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.EvolutionWarning.GameMoneyShortage);
                    break;
            }
            warningLabel.text = message;
            // When evolution is not possible, the after panel's small card is also disabled.
            afterPanel.SetSmallCardEnebled(false);
        }
    }
}
