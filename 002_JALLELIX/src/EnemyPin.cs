/*
 * Enemy pin that carries an attribute and an attack value. Relocation places it from its table
 * entity, copies the entity's attribute and sets the attack value to 1. PinController.OnDropPin
 * compares that attribute with party members.
 */
using UnityEngine;

namespace JALLELIX
{
	public class EnemyPin : PinBase,IEnemyPin
	{
		readonly int EnemyAttackValue = 1;

		public  AttributeType Attribute {
			get{ return attribute; }
			set{ attribute = value; }
		}
		
		private AttributeType attribute;
		public int AttackValue {
			get{ return attackValue; }
			set{ attackValue = value; }
		}
		
		private int attackValue;
		
		protected override void OnCollisionEnter (Collision _collision)
		{
			base.OnCollisionEnter (_collision);
		}
		
		public override void Relocation ()
		{
			base.Relocation ();
			Attribute = Entity.Attribute;
			AttackValue = EnemyAttackValue;
		}
	}
}
