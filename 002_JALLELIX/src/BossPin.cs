/*
 * Boss pin placed at the chosen boss point. On Awake it hides each object from GetAllChildren
 * whose name contains "Particle" and then shows only the first of them. On Relocation it copies
 * its table entity's attribute and sets a fixed attack value of 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace JALLELIX
{
	public class BossPin : PinBase,IEnemyPin
	{
		readonly int EnemyAttackValue = 1;

		private List<GameObject> auraList;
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

		protected override void Awake ()
		{
			base.Awake ();
			auraList =  gameObject.GetAllChildren().Where(_p => _p.name.IndexOf ("Particle") >= 0).ToList();
			foreach (var aura in auraList) {
				aura.SetActive (false);
			}
			// Needs at least one matching object; with none the list is empty and indexing it
			// throws.
			auraList[0].SetActive (true);
		}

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
