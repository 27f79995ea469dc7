/*
 * Fills an info dialog from one battle member: the card icon, attribute icon, weapon name, skill
 * name and reload count.
 */
using UnityEngine;

namespace JALLELIX
{
	public class BattleWeaponInfoDialog : DialogBase 
	{
		public BattleWeaponInfoDialog()
		{
		}

		/// <summary>
		/// Sets the member data.
		/// </summary>
		public void SetMemberData(BattleMember _member)
		{
			this.cardIcon.Initialize(new JALLELIX.Data.Card(_member.BattleCard.Card), CardIcon.Type.Reward, _member.Index, false);
			// The attribute's integer value indexes the file-name table, so that table needs an
			// entry for every attribute value.
			this.attributeSprite.spriteName = "icon_" + JallelixUtility.AlignmentTypeFileNames[(int)_member.Attribute];
			// Read from the icon's data, so the icon must be initialized on the line above first.
			this.weaponNameLabel.text = cardIcon.Data.CardName;
			this.skillNameLabel.text = _member.BattleCard.Skill.name;
			this.reloadCountLabel.text = _member.BattleCard.ReloadCount.ToString();
		}

		[SerializeField]
		CardIcon cardIcon;

		[SerializeField]
		UISprite attributeSprite;

		[SerializeField]
		UILabel weaponNameLabel;

		[SerializeField]
		UILabel skillNameLabel;

		[SerializeField]
		UILabel reloadCountLabel;
	}
}
