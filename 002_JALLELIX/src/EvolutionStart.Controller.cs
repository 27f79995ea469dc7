/*
 * Runs the list where the player picks the base card for an evolution. Awake connects the sort and
 * item buttons and the list's selection event. Start connects the scene-change and back-button
 * events, clears any earlier base selection, and decides from the previous scene whether to
 * restore the scroll position. Activate then fills the list. Picking a card raises SelectedCard,
 * requests EvolutionCheck and stores the card in EvolutionCheckPassingData for that scene.
 */
namespace JALLELIX
{
    using System;
    using System.Linq;
    using UnityEngine;
    using Data;

    public class EvolutionStartController : JallelixBehaviour
    {

        /// <summary>
        /// The default empty delegate lets this event fire even when nothing has subscribed.
        /// </summary>
        public event Action<Data.Card> SelectedCard = delegate { };

        /// <summary>
        /// Static, so it survives scene reloads. It is set when leaving for CardDetail and cleared
        /// on return, so the scroll position is restored only after a CardDetail visit that started
        /// here.
        /// </summary>
        static bool isRequestCardDeitaliScene;
        CardIconListControl cardIconListControl;
        CommonMenu commonMenu;

        protected override void Awake()
        {
            base.Awake();
            commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();

            var button = this.transform.FindChild("DecorationLineBase/SortButton").GetComponent<UISpriteButton>();
            button.SetTapEvent(this.OnTapedSortButton);
            button = this.transform.FindChild("DecorationLineBase/ItemButton").GetComponent<UISpriteButton>();
            button.SetTapEvent(this.OnTapedItemButton);

            this.cardIconListControl = this.transform.FindChild("ScrollBG/ScrollView/ListBase").GetComponent<CardIconListControl>();
            this.cardIconListControl.SelectedCardChanged += this.OnSelectedCardChanged;
        }

        protected override void Start()
        {
            base.Start();

            commonMenu.CurrentScene.RequestChangingScene += this.OnRequestChangingScene;
            this.commonMenu.TapedBackButton += this.OnTapedBackButton;
            // Clears any base card left over from an earlier selection before the list is shown.
            GameManager.Instance.Player.EvolutionCheckPassingData.SelectedBaseCard = null;

            bool isRestore = true;
            string beforeSceneName = GameManager.Instance.BeforeSceneName;
            // Restore is the default. Coming from CardTop or EvolutionCheck, the list starts at
            // the top. Coming from CardDetail, it is restored only if the static flag is set,
            // which happens when that CardDetail was opened from this list.
            if (beforeSceneName == "CardTop" || beforeSceneName == "EvolutionCheck")
            {
                isRestore = false;
            }
            else if (beforeSceneName == "CardDetail")
            {
                isRestore = false;
                if (isRequestCardDeitaliScene)
                {
                    isRequestCardDeitaliScene = false;
                    isRestore = true;
                }
            }

            commonMenu.SetTitleLabel(JallelixStringList.Info.EVOLUTION_BASE_TITLE);
            this.Activate(isRestore);
        }

        public void Activate(bool isRestoreScrollPos)
        {
            this.gameObject.SetActive(true);
            this.cardIconListControl.IsRestoreScrollPos = isRestoreScrollPos;
            // Lists only cards whose detail has a next evolution step, in the current sort order.
            this.cardIconListControl.Initialize(CardIconListControl.FilterType.EvolutionBaseSelect, Sort.GetSortDataList(false).Where(p =>
                {
                    return Master.Instance.IsNextEvolutionStep(p.DetailID);
                })
                .ToList());
        }

        void OnTapedItemButton(GameObject sender)
        {
            commonMenu.CurrentScene.RequestChangeScene("EvoliustionItem");
        }

        void OnTapedSortButton(GameObject sender)
        {
            SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.SORT, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, this.OnClosingDialog);
        }

        void OnClosingDialog(DialogManager.DIALOG_RESULT _result)
        {
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            if (_result == DialogManager.DIALOG_RESULT.OK)
            {
                // Rebuilt with the same filter as Activate so the new sort takes effect; a result
                // other than OK leaves the list as it was.
                this.cardIconListControl.Initialize(CardIconListControl.FilterType.EvolutionBaseSelect, Sort.GetSortDataList(false).Where(p =>
                    {
                        return Master.Instance.IsNextEvolutionStep(p.DetailID);
                    })
                    .ToList());
            }
        }

        void OnSelectedCardChanged(GameObject sender)
        {
            this.SelectedCard(this.cardIconListControl.SelectedCardData);

            this.commonMenu.CurrentScene.RequestChangeScene("EvolutionCheck");

            GameManager.Instance.Player.EvolutionCheckPassingData.SelectedBaseCard = this.cardIconListControl.SelectedCardData;
        }

        void OnTapedBackButton(GameObject sender)
        {
            this.commonMenu.CurrentScene.RequestChangeScene("CardTop");
        }

        void OnRequestChangingScene(string name)
        {
            if (name == "CardDetail")
            {
                isRequestCardDeitaliScene = true;
            }

            // Saves the scroll offset on every scene change request, so a later restore has a
            // position to use.
            this.cardIconListControl.UpdateRestorePositionY();
        }
    }
}
