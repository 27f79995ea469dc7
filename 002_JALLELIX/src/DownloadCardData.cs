/*
 * Holds one card's id, weapon name, description, power and HP as a serializable asset.
 */
using UnityEngine;

namespace JALLELIX
{
	public class DownloadCardData : ScriptableObject
	{
		public string m_Id = string.Empty;
		public string m_Weapon = string.Empty;
		public string m_Description = string.Empty;
		public int m_Power = 0;
		public int m_Hp = 0;
	}
}
