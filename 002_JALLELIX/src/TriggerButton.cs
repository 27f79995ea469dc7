/*
 * Plain trigger button on NGUIButtonBase. Each event override runs the base logic first, stops if
 * it returns false, and then invokes the matching callback delegate registered through the
 * Set*Event methods. Release and hold also play the tap sound and flick plays the flick sound,
 * each subject to IsSePlay. Press, cancel, drag, drag-out and click stay silent.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// SetAutoAdjust in the base class sizes the collider from this widget.
    /// </summary>
    [RequireComponent(typeof(UIWidget))]
    public class TriggerButton : NGUIButtonBase
    {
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

        protected override bool PressEvent(GameObject _sender)
        {
            if (!base.PressEvent(_sender)) return false;
            OnPressEvent(_sender);
            return true;
        }
        protected override bool ReleaseEvent(GameObject _sender)
        {
            if (!base.ReleaseEvent(_sender)) return false;
            OnReleaseEvent(_sender);
            PlaySE(TapSEID);
            return true;
        }

        protected override bool CancelEvent(GameObject _sender)
        {
            if (!base.CancelEvent(_sender)) return false;
            OnCancelEvent(_sender);
            return true;
        }
        protected override bool HoldEvent(GameObject _sender)
        {
            if (!base.HoldEvent(_sender)) return false;
            OnHoldEvent(_sender);
            PlaySE(TapSEID);
            return true;
        }
        protected override bool DragEvent(GameObject _sender, Vector2 _delta)
        {
            if (!base.DragEvent(_sender, _delta)) return false;
            OnDragEvent(_sender, _delta);
            return true;
        }
        protected override bool DragOutEvent(GameObject _sender)
        {
            if (!base.DragOutEvent(_sender)) return false;
            OnDragOutEvent(_sender);
            return true;
        }
        protected override bool ClickEvent(GameObject _sender)
        {
            // Base returns false after a long press, so no click callback follows a hold.
            if (!base.ClickEvent(_sender)) return false;
            OnClickEvent(_sender);
            return true;
        }
        protected override bool FlickEvent(GameObject _sender, FLICK_DIRECTION _dir)
        {
            if (!base.FlickEvent(_sender, _dir)) return false;
            OnFlickEvent(_sender, _dir);
            PlaySE(FlickSEID);
            return true;
        }
    }
}
