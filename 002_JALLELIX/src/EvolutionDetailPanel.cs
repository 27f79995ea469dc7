/*
 * Shows one card's stats on the evolution screen. Initialize copies HP, attack, skill charge
 * count, skill name and description into labels, and builds the attribute and bullet sprite names
 * from lookup tables. It also sets up the small card and the limit break display. OnDestroy clears
 * the small card.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// カード進化の詳細
    /// </summary>
    public class EvolutionDetailPanel : JallelixBehaviour
    {
        [SerializeField]
        private UILabel hpLabel;

        [SerializeField]
        private UILabel attackLabel;

        [SerializeField]
        private UILabel skillTurnLabel;

        [SerializeField]
        private UILabel skillNameLabel;

        [SerializeField]
        private UILabel skilleffectLabel;

		[SerializeField]
		private UISprite attributeIcon;
		
		[SerializeField]
		private UISprite bulletTypeIcon;

        [SerializeField]
        private SmallCardObject smallCard;

        [SerializeField]
        private LimitBreakObject limitBreakObject;

        protected override void OnDestroy()
        {
            base.OnDestroy();

            smallCard.Clear();
        }

		public void Initialize(Data.Card card, Action<GameObject> holdedSmallCard = null)
        {
            hpLabel.text = card.HP.ToString();
            attackLabel.text = card.Attack.ToString();
            skillTurnLabel.text = card.SkillData.ChargeCount.ToString();
            skillNameLabel.text = card.SkillName;
            skilleffectLabel.text = card.SkillData.Description;
            // The alignment and bullet type are cast to indices into the file-name tables, which
            // gives icon_<alignment> and inject_<alignment>_<bullet>.
            attributeIcon.spriteName = "icon_" + JallelixUtility.AlignmentTypeFileNames[(int)card.Alignment];
			bulletTypeIcon.spriteName = "inject_" + JallelixUtility.AlignmentTypeFileNames[(int)card.Alignment] + "_" + JallelixUtility.BulletTypeFileNames[(int)card.BulletType];
            smallCard.Initialize(card, -1, SmallCardObject.Type.Evolution);
            // Both the maximum and the current limit break count come from the card.
            limitBreakObject.SetLimitBreak(card.LimitBreakMax, card.LimitBreakCount, 0);

            // Only a panel given a handler reacts to holding its small card.
            if (holdedSmallCard != null)
            {
                smallCard.Holded += holdedSmallCard;
            }
        }

        public void SetSmallCardEnebled(bool enabled)
        {
            smallCard.SetEnabled(enabled);
        }
    }
}
