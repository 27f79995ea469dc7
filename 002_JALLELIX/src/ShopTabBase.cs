/*
 * Base for shop tab panels: holds the dialog and mode that ShopController sets, and switches the
 * panel object and its optional tab's selection together.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ShopTabBase : JallelixBehaviour
	{
		public DialogBase Dialog {
			get;
			set;
		}

		public ShopController.MODE Mode {
			get;
			set;
		}

		[SerializeField] protected GachaShopTab tab;

		public virtual void Activate()
		{
			if (this.tab != null) this.tab.Selected = true;
			this.gameObject.SetActive (true);
		}

		public virtual void Deactivate()
		{
			if (this.tab != null) this.tab.Selected = false;
			this.gameObject.SetActive (false);
		}
	}
}
