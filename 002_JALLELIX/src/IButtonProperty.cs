/*
 * Contract for a touchable button. It holds a scenario script to notify, a linked touch object, a
 * touch ID and an enabled flag. It receives tap, press, release, hold, drag and drag-out events,
 * each carrying the sending GameObject, and drag also carries a delta.
 */
using UnityEngine;

namespace JALLELIX
{
    public interface IButtonProperty
    {
        /// <summary>
        /// 通知先スクリプト
        /// </summary>
        ScenarioScripts NotifyTarget { get; set; }

        /// <summary>
        /// タッチ連動オブジェクト
        /// </summary>
        GameObject TouchLinkObject { get; set; }

        /// <summary>
        /// タッチID
        /// </summary>
        int TouchID { get; set; }

        /// <summary>
        /// 有効か
        /// </summary>
        bool Enable { get; set; }

        void TapEvent(GameObject _sender);
        void PressEvent(GameObject _sender);
        void ReleaseEvent(GameObject _sender);
        void HoldEvent(GameObject _sender);
        void DragEvent(GameObject _sender, Vector2 _delta);
        void DragOutEvent(GameObject _sender);
    }
}
