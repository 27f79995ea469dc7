/*
 * Plays the card evolution movie, then applies the evolution result held in the player's
 * EvolutionResultPassingData. Start reads that result and fills the material icons from the card's
 * evolution materials, leaving out game money. It then checks whether the evolved card uses a new
 * image. If it does, Process starts once that card has loaded; if not, Process starts at once.
 * Process fades the scene in and plays three animators whose clip names depend on the material
 * count. After that either the evolved card waits for a tap or ChangeScene runs. The skip button
 * reaches the same end step early, and ChangeScene writes the result into player data before
 * opening CardDetail.
 */
namespace JALLELIX
{
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using UnityEngine;

    public class EvolutionMovie : MetaSceneBehaviour
    {
        [SerializeField]
        SmallCardObject smallCard;

        [SerializeField]
        CardObject card;

        [SerializeField]
        GameObject cardRoot;

        [SerializeField]
        List<RewardIcon> materialIconList = new List<RewardIcon>();

        [SerializeField]
        EvolutionAnimatorControll cardAnimator;

        [SerializeField]
        EvolutionAnimatorControll cameraAnimator;

        [SerializeField]
        EvolutionAnimatorControll evolveAnimator;

        [SerializeField]
        TriggerButton skipButton;

        /// <summary>
        /// Number of non-money evolution materials; Process uses it to pick the clip variant.
        /// </summary>
        int cardNum;

        /// <summary>
        /// True when the evolved card's image differs from the current one. It decides whether the
        /// new card is shown for a tap before leaving, or the scene changes at once.
        /// </summary>
        bool isCardChange;
        TriggerButton button;

        /// <summary>
        /// Material master rows for the card's current detail, with game money removed. They are
        /// used for the icons, the clip suffix and the item deduction in ChangeScene.
        /// </summary>
        List<Data.EvolutionMatrialMaster> materialList = new List<Data.EvolutionMatrialMaster>();

        protected override void Awake()
        {
            base.Awake();
            this.isCardChange = false;
            // Kept off until Process has faded the scene in and started the animations.
            this.skipButton.Enable = false;
            this.skipButton.SetTapEvent(this.OnTapedSkipButton);
        }

        protected override void Start()
        {
            //全画面フェードイン無効
            autoFadeInFlg = false;

            // Process runs the fade-in itself, once resource loading and the small card are done.
            base.Start();

            Data.Player player = GameManager.Instance.Player;
            var result = player.EvolutionResultPassingData.ResultData;
            // ChangeScene later passes the evolved card to UpdateUserCard; until then this entry
            // is what the result is compared against below.
            var userCard = player.CardList[result.evolution_card.user_card_id];
            this.smallCard.Initialize(userCard, -1, SmallCardObject.Type.Builder);

            int detailId = userCard.DetailID;

            var materialData = Data.Master.Instance.GetEvolutionMatrialListFromCardDetailId(detailId);

            // Removing game money here keeps it out of the icons, out of cardNum and out of the
            // item deduction.
            this.materialList = materialData.Where(p => p.category != (int)Data.Master.CategoryType.GameMoney).ToList();

            for (int i = 0; i < this.materialIconList.Count; i++)
            {
                if (i < this.materialList.Count)
                {
                    Data.RewardBase reward = new Data.RewardBase();
                    reward.category = this.materialList[i].category;
                    reward.amount = this.materialList[i].amount;
                    reward.value = this.materialList[i].value;

                    this.materialIconList[i].Initialize(reward, true);
                }

                // Every slot is hidden here, whether it was initialized or not.
                this.materialIconList[i].gameObject.SetActive(false);
            }

            this.cardNum = this.materialList.Count;

            this.cardAnimator.Stop();
            this.cameraAnimator.Stop();
            this.evolveAnimator.Stop();

            this.skipButton.Enable = false;

            this.bgmId = AtomCueList.BGM_SE_VC.BGM_EVO;

            // Detail row of the evolved card, found from the result's card id and new evolution
            // step; only its image is used.
            int cardDetailId = Data.Master.Instance.GetCardDetailID(result.evolution_card.card_id, result.evolution_card.evolution_step);

            string id = Data.Master.Instance.CardDetailTable[cardDetailId].image;

            button = cardRoot.GetComponent<TriggerButton>();
            button.SetTapEvent(this.OnTapedButton);

            // A different image means the evolved card must be loaded and shown, so Process waits
            // until the card raises LoadComplete. With the same image Process starts right away.
            if (userCard.DetailData.image != id)
            {

                isCardChange = true;
                this.card.Initialize(result.evolution_card.card_id, result.evolution_card.evolution_step);
                this.card.LoadComplete += this.OnLoadComplaeteCard;
            }
            else
            {
                StartCoroutine(this.Process());
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            this.smallCard.Clear();
        }

        /// <summary>
        /// Ends the movie early. It marks all three animators as skipped so Process returns after
        /// its wait, stops them, and then runs the same end step Process would: it shows the new
        /// card, or it changes scene when the image is unchanged.
        /// </summary>
        private void OnTapedSkipButton(GameObject sender)
        {
            this.skipButton.Enable = false;
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_EVO_SKIP);
            this.cardAnimator.IsSkip = true;
            this.cameraAnimator.IsSkip = true;
            this.evolveAnimator.IsSkip = true;

            this.cardAnimator.Stop();
            this.cameraAnimator.Stop();
            this.evolveAnimator.Stop();

            this.cardAnimator.gameObject.SetActive(false);

            if (this.isCardChange)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_EVO_RESULT_SUCCESS);
                this.cardRoot.SetActive(true);
                this.button.Enable = true;
            }
            else
            {
                ChangeScene();
            }
        }

        /// <summary>
        /// Tap on the shown evolved card. It is only enabled at the end step, and it leads to
        /// CardDetail.
        /// </summary>
        private void OnTapedButton(GameObject sender)
        {
            this.button.Enable = false;
            ChangeScene();
        }

        private void OnLoadComplaeteCard(GameObject sender)
        {
            this.StartCoroutine(this.Process());
        }

        /// <summary>
        /// Waits for resource loading and the small card, hides the card root and small card, and
        /// fades in. It then plays the camera, card and evolve clips together, and only the evolve
        /// animator decides when the movie has ended.
        /// </summary>
        private IEnumerator Process()
        {
            while (ResourceManager.Instance.IsLoading)
            {
                yield return null;
            }

            while (this.smallCard.IsLoadComplete == false)
            {
                yield return null;
            }

            this.cardRoot.SetActive(false);
            this.smallCard.gameObject.SetActive(false);


            // シーンのフェードイン
            GameManager.Instance.FadeIn();
            while (GameManager.Instance.IsFade())
            {
                yield return null;
            }

            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(this.bgmId);

            this.skipButton.Enable = true;

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_EVO_START);
            // Clip names carry the material count as two digits, so three materials play
            // sinka_camera03, CardAnime03 and Sinka03, and twelve play sinka_camera12.
            string animName = "sinka_camera" + string.Format("{0:D2}", this.cardNum);
            this.cameraAnimator.PlayAnimation(animName, true);
            animName = "CardAnime" + string.Format("{0:D2}", this.cardNum);
            this.cardAnimator.PlayAnimation(animName, true);
            animName = "Sinka" + string.Format("{0:D2}", this.cardNum);
            this.evolveAnimator.PlayAnimation(animName, true);

            while (this.evolveAnimator.IsDone == false)
            {
                yield return null;
            }
            // A skip has already run the end step.
            if (this.evolveAnimator.IsSkip)
            {
                yield break;
            }
            // Normal end: the skip button goes off because nothing is left to skip.
            this.skipButton.Enable = false;

            this.cardAnimator.gameObject.SetActive(false);

            if (this.isCardChange)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_EVO_RESULT_SUCCESS);
                this.cardRoot.SetActive(true);
                this.button.Enable = true;
            }
            else
            {
                ChangeScene();
            }
        }

        /// <summary>
        /// Applies the evolution result to local player data and hands the updated card to
        /// CardDetail. All end paths lead here. It reads ResultData, so it must run before that
        /// field is set to null at its end.
        /// </summary>
        void ChangeScene()
        {
            var player = GameManager.Instance.Player;
            var result = player.EvolutionResultPassingData.ResultData;
            player.SetUserPoint(result.user_point);
            player.UpdateUserCard(result.evolution_card);

            for (int i = 0; i < this.materialList.Count; i++)
            {
                int id = this.materialList[i].value;
                // The item id is each material's value. Materials with no entry in ItemList are
                // skipped rather than added.
                if (player.ItemList.ContainsKey(id))
                {
                    player.ItemList[id].Num = player.ItemList[id].Num - this.materialList[i].amount;
                }
            }

            // Read back from CardList after UpdateUserCard, so CardDetail gets the entry with the
            // result applied.
            GameManager.Instance.Player.CardDetailPassingData.CardData = player.CardList[result.evolution_card.user_card_id];
            player.EvolutionResultPassingData.ResultData = null;

            RequestChangeScene("CardDetail");
        }
    }
}
