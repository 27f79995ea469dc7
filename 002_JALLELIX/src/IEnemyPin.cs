using UnityEngine;

namespace JALLELIX
{
	public interface IEnemyPin
	{
		int AttackValue { get; set; }
		/// <summary>
		/// Inside namespace JALLELIX, this is JALLELIX.AttributeType, not the global flag enum.
		/// </summary>
		AttributeType Attribute { get; set; }
	}
}
