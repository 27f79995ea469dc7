/*
 * Editable square grid of flags, Matrix by Matrix, stored as a serializable list of columns. Reset
 * discards the grid and rebuilds it all false, so Matrix 3 gives three columns of three.
 */
using System.Collections.Generic;
using UnityEngine;
namespace JALLELIX{
	public class BurstBulletTable : ScriptableObject {
		[Header("行列数")]
		[Range(1, 10)]
		[SerializeField]
		int matrix;
		[SerializeField]
		List<BurstTableColumn> burstTable;

		[System.Serializable]
		public class BurstTableColumn{

			[SerializeField]
			List<bool> column;
			public BurstTableColumn(int _num)
			{
				column = new List<bool> ();
				for(int i = 0; i < _num; i++)
				{
					column.Add (false);
				}
			}
			/// <summary>
			/// Reads and writes the list directly; an index outside 0..Count-1 throws.
			/// </summary>
			public bool this[int i]
			{
				get { return column [i]; }
				set { column [i] = value; }
			}

			public int Count{
				get { return column.Count; }
			}
		}

		public List<BurstTableColumn> BurstTable
		{
			get { return this.burstTable; }
			private set { this.burstTable = value; }
		}

		public int Matrix {
			get { return this.matrix; }
			set { this.matrix = value; }
		}

		public void Reset()
		{
			burstTable = new List<BurstTableColumn> ();
			for (int j = 0; j < Matrix; j++)
			{
				burstTable.Add (new BurstTableColumn (Matrix));
			}
		}
}
}
