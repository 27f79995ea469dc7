/*
 * Shared behaviour for drop views: PlayDrop records the target, and DrawnIntoMenu moves the object
 * there while shrinking it to zero, then deactivates it.
 */
using UnityEngine;

namespace JALLELIX
{
	public class DropViewBase : BattleBehaviour
	{
		public Vector3 TargetPos { get; protected set; }

		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		public virtual void PlayDrop(Vector3 _target_pos)
		{
			this.TargetPos = _target_pos;
		}

		protected virtual void DrawnIntoMenu(Vector3 _target_pos)
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ENEMY_DROP_ITEM_AFTER);
			// Move and scale both run for DropItemDropTime with the same easing. iTween calls
			// OnCompleteDrop on this object by name when the move ends, so renaming that method
			// would stop the deactivation that DropItemController waits for.
			iTween.MoveTo(this.gameObject, iTween.Hash(
				"position", _target_pos
				, "islocal", true
				, "time", DropItemController.DropItemDropTime
				, "easetype", iTween.EaseType.easeInOutQuad
				, "oncomplete", "OnCompleteDrop"
				, "oncompletetarget", this.gameObject
			));
			iTween.ScaleTo(this.gameObject, iTween.Hash(
				"scale", Vector3.zero
				, "time", DropItemController.DropItemDropTime
				, "easetype", iTween.EaseType.easeInOutQuad
			));
		}

		protected virtual void OnCompleteDrop()
		{
			gameObject.SetActive(false);
		}
	}
}
