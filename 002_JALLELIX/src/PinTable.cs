/*
 * ScriptableObject asset with a pin table id (-1 when unset) and the list of PinTableEntity
 * placements that PinController instantiates as pins.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
	//====================================================
	//本編
	public class PinTable : ScriptableObject
	{
		public const int INVALID_ID = -1;
		
		[SerializeField]
		private int pinTableId = INVALID_ID;

		[SerializeField]
		private List<PinTableEntity> pinTables = new List<PinTableEntity> ();
		
		public int PinTableId
		{
			get { return pinTableId; }
			set { pinTableId = value; }
		}

		public List<PinTableEntity> PinTables
		{
			get { return pinTables; }
			set{pinTables = value;}
		}
	}
}
