/*
 * A shop product button. Initialize stores the product, writes its name and price into two labels
 * and can bind a scroll view. A tap raises Taped with this object only when that scroll view is
 * not being dragged.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
	public class ShopJallelixTicketButton : JallelixBehaviour
	{
		[SerializeField] private UILabel nameLabel;
		[SerializeField] private UILabel priceLabel;

		private UISpriteButton button;

		public event Action<GameObject> Taped = (a) => {};

		public PurchaseManager.ShopProduct Product {get; private set;}

		public object ButtonTag {
			get { return this.button.Tag; }
			set { this.button.Tag = value; }
		}

		protected override void Awake ()
		{
			base.Awake ();
			this.button = GetComponent<UISpriteButton> ();
			this.button.SetTapEvent(this.OnTaped);
		}

		protected override void Start ()
		{
			base.Start ();
		}

		public void Initialize (PurchaseManager.ShopProduct product, UIScrollView scrollView = null)
		{
			this.Product = product;
			this.nameLabel.text = this.Product.name;
			this.priceLabel.text = this.Product.price;

			if (scrollView != null)
				this.GetComponent<UIDragScrollView>().scrollView = scrollView;
		}

		void OnTaped (GameObject obj)
		{
			// Needs a UIDragScrollView with a scroll view assigned, either by Initialize or
			// beforehand; taps during a drag are dropped so scrolling the list does not count as a
			// tap.
			var scrollView = this.GetComponent<UIDragScrollView>().scrollView;
			if (!scrollView.isDragging)
				this.Taped (this.gameObject);
		}
	}
}
