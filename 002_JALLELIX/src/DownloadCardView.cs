/*
 * Fills a card display on the loading screen. It picks the card sprite by armament id and writes
 * the weapon name, description, HP and power into optional labels. Awake builds the id-to-number
 * lookup and captures each parameter label's initial text, which SetCardParameter later uses as a
 * prefix.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	public class DownloadCardView : JallelixBehaviour
	{
		private const string CardSpriteName = "loading_chara";
		[SerializeField]
		private string[] m_ArmamentId;
		[SerializeField]
		private UISprite m_TargetCard;
		[SerializeField]
		private UILabel m_TargetWeaponNameLabel;
		[SerializeField]
		private UILabel m_TargetPowerLabel;
		[SerializeField]
		private UILabel m_TargetHpLabel;
		[SerializeField]
		private UILabel m_TargetDescriptionLabel;

		/// <summary>
		/// Maps each id in m_ArmamentId to its 1-based position; a duplicate id makes Add throw in
		/// Awake.
		/// </summary>
		private Dictionary<string, int> m_armament_dict = new Dictionary<string, int>();
		private string m_first_hp_text;
		private string m_first_power_text;

		protected override void Awake()
		{
			base.Awake();
			if(m_ArmamentId != null && m_armament_dict != null)
			{
				for(int loop = 0; loop < m_ArmamentId.Length; ++loop)
				{
					m_armament_dict.Add(m_ArmamentId[loop], loop + 1);
				}
			}

			if(m_TargetHpLabel != null)
			{
				m_first_hp_text = m_TargetHpLabel.text;
			}
			if(m_TargetPowerLabel != null)
			{
				m_first_power_text = m_TargetPowerLabel.text;
			}
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		public void SetCardSprite(string armament_id)
		{
			if(m_TargetCard != null)
			{
				// Ids not in the lookup fall back to 1. The number is padded to two digits: the
				// third id in m_ArmamentId gives "loading_chara03".
				int num = 1;
				if(m_armament_dict != null)
				{
					if(m_armament_dict.ContainsKey(armament_id))
					{
						num = m_armament_dict[armament_id];
					}
				}
				
				m_TargetCard.spriteName = string.Format("{0}{1:D2}", CardSpriteName, num);
			}
		}

		public void SetWeaponInfo(string name, string description)
		{
			if(m_TargetWeaponNameLabel != null)
			{
				m_TargetWeaponNameLabel.text = name;
			}

			if(m_TargetDescriptionLabel != null)
			{
				m_TargetDescriptionLabel.text = description;
			}
		}

		public void SetCardParameter(int hp, int power)
		{
			if(m_TargetHpLabel != null)
			{
				string str = hp.ToString();
				// The label text captured in Awake becomes a prefix: with an initial text of "HP:"
				// and hp 250, the label shows "HP:250".
				if(!string.IsNullOrEmpty(m_first_hp_text))
				{
					str = m_first_hp_text + str;
				}
				m_TargetHpLabel.text = str;
			}

			if(m_TargetPowerLabel != null)
			{
				string str = power.ToString();
				if(!string.IsNullOrEmpty(m_first_power_text))
				{
					str = m_first_power_text + str;
				}
				m_TargetPowerLabel.text = str;
			}
		}
	}
}
