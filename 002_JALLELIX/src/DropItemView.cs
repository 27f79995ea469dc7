/*
 * Item drop view whose sprite is chosen by drop type; once its own animator stops, it flies into
 * the menu through the base class.
 */
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
	public class DropItemView : DropViewBase
	{
		[SerializeField]
		private Sprite[] sprites;

		private AnimatorControll Controll { get { return this.controll ?? (this.controll = this.gameObject.GetComponent<AnimatorControll>()); } }
		private AnimatorControll controll;
		private UI2DSprite Sprite { get { return this.sprite ?? (this.sprite = this.gameObject.GetComponent<UI2DSprite>()); } }
		private UI2DSprite sprite;

		public void SetType(DropItemType _type)
		{
			// The enum value is used as the array index, so the serialized sprites must be ordered
			// to match DropItemType.
			this.Sprite.sprite2D = sprites[(int)_type];
		}

		public override void PlayDrop(Vector3 _target_pos)
		{
			base.PlayDrop(_target_pos);

			this.Controll.OnStop = _sender =>
			{
				this.DrawnIntoMenu(_target_pos);
			};
		}

		protected override void DrawnIntoMenu(Vector3 _target_pos)
		{
			base.DrawnIntoMenu(_target_pos);
		}

		protected override void OnCompleteDrop()
		{
			base.OnCompleteDrop();
		}
	}
}
