/*
 * Shows a consumed resource's name, held amount and unit word on three labels. Initialize sets all
 * three, and ChangeNumber later updates only the amount.
 */
using UnityEngine;

namespace JALLELIX {
	public class GachaResourceDispControll : JallelixBehaviour {
		[Header("消費するものの名前"), SerializeField]
		private UILabel categoryLabel;
		[Header("消費するものの所持数"), SerializeField]
		private UILabel numberLabel;
		[Header("消費するものの桁数"), SerializeField]
		private UILabel digitLabel;

		public void Initialize(string strCategory, int number, string strDigit){
			this.categoryLabel.text = strCategory;
			this.numberLabel.text = "" + number;
			this.digitLabel.text = strDigit;
		}
		public void ChangeNumber(int number){
			this.numberLabel.text = "" + number;
		}
	}
}
