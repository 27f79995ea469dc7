/*
 * Binds one party member to its icon widgets. CreateMember stores the member index in the icon's
 * TriggerButton tag, shows the reload and skill counts, and hooks up the skill button. The skill
 * count label doubles as state, because IsSkillActive and SetSkillCount parse it back. A skill tap
 * opens a yes/no dialog, and a yes answer asks the battle context to use the skill.
 */
using UnityEngine;

namespace JALLELIX
{
    public class MemberView : BattleBehaviour
    {
        /// <summary>
        /// A skill ID of 0 marks a member with no skill; such a member gets neither the skill
        /// button nor the count label.
        /// </summary>
        private const int NoSkillID = 0;

        [SerializeField, Header("メンバーアイコン")]
        private CardIcon cardIcon;

        [SerializeField, Header("リロードカウント")]
        private ReloadCountIcon reloadCount;

        [SerializeField, Header("スキルカウント")]
        private UILabel skillCountLabel;

        [SerializeField, Header("スキルボタン")]
        private UISpriteButton skillButton;

        private TriggerButton triggerButton;
        /// <summary>
        /// Fetched from the card icon on first use and then cached. Index reads back the Tag that
        /// CreateMember sets.
        /// </summary>
        public TriggerButton TriggerButton { get { return this.triggerButton ?? (this.triggerButton = this.cardIcon.GetComponent<TriggerButton>()); } }
        public int Index { get { return (int)TriggerButton.Tag; } }
        public bool IsSkillActive
        {
            get
            {
                // Reads the displayed text, so the label must hold integer text; int.Parse throws
                // FormatException otherwise.
                return int.Parse(this.skillCountLabel.text) <= 0;
            }
            set
            {
                this.skillButton.gameObject.SetActive(value);
                this.skillCountLabel.gameObject.SetActive(!value);
            }
        }
        public bool IsHaveSkill { get; private set; }

        public void CreateMember(BattleMember _member)
        {
            this.TriggerButton.Tag = _member.Index;
            
            this.SetReloadCount(_member.ReloadCount);

            if (_member.SkillData.ID != NoSkillID)
            {
                this.IsHaveSkill = true;
                this.SetSkillCount(_member.SkillCount);
                skillButton.SetTapEvent(this.TapSkill);
            }
            else
            {
                this.IsHaveSkill = false;
				this.skillButton.gameObject.SetActive(false);
				this.skillCountLabel.gameObject.SetActive(false);
            }

			this.cardIcon.Initialize(new JALLELIX.Data.Card(_member.BattleCard.Card), CardIcon.Type.Reward, _member.Index, false);
        }

        public void SetSkillCount(int skillCount)
        {
            if (!this.IsHaveSkill) return;

            // The previous count is read before it is overwritten, so the usable sound plays only
            // on the change into readiness: 1 to 0 plays it, 0 to 0 does not.
            var lastCount = int.Parse(this.skillCountLabel.text);
            this.skillCountLabel.text = skillCount.ToString();
            if (skillCount > 0)
            {
                this.IsSkillActive = false;
            }
            else
            {
                this.IsSkillActive = true;
                if ( lastCount != 0 )
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_SKILL_USABLE);
                }
            }
        }

        public void SetReloadCount(int _reload_count)
        {
            reloadCount.ReloadCount = _reload_count;
        }

        private void TapSkill(GameObject _sender)
        {
            // The member is looked up again by Index at tap time instead of being stored on the
            // view.
            var member = Context.BattleParty.Members[Index];
            var skill = new JALLELIX.Data.Skill(member.SkillData.ID);
            SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, member.SkillData.Name, skill.Description, this.SkillDialogResult);
        }
        private void SkillDialogResult(DialogManager.DIALOG_RESULT _result)
        {
            if (_result == DialogManager.DIALOG_RESULT.YES)
            {
                var member = Context.BattleParty.Members[Index];
                Context.UseSkill( member );
            }
            // The dialog is closed whatever the answer was.
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
        }
    }
}
