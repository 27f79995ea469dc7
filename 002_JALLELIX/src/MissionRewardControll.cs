/*
 * Slides a list panel up and down along local y when the top button is tapped. The status field is
 * CLOSE, OPEN or MOVE. A tap while it is closed tweens the panel to openY, and a tap while it is
 * open tweens it to closeY. A tap during MOVE changes nothing, because Move's switch has no MOVE
 * case. The iTween completion callbacks set the final state.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
    public class MissionRewardControll : JallelixBehaviour
    {
        /// <summary>
        /// MOVE lasts for the whole tween, so taps do nothing until EndOpenTween or EndCloseTween
        /// runs.
        /// </summary>
        enum STATUS
        {
            CLOSE,
            MOVE,
            OPEN
        }

        [SerializeField]
        [Header("トップボタン")]
        private UISpriteButton topButton;

        [SerializeField]
        [Header("移動対象(リストそのもの)")]
        private GameObject listRootObj;
        /// <summary>
        /// The starting value comes from the inspector, and the first tap acts on it, not on where
        /// the panel actually sits.
        /// </summary>
        [SerializeField]
        [Header("ステータス")]
        private STATUS status;
        [Header("オープン位置")]
        [SerializeField]
        private float openY;
        [SerializeField]
        [Header("クローズ位置")]
        private float closeY = -715.0f;
        [Header("移動時間")]
        [SerializeField]
        private float tweenTime = 0.5f;

        protected override void Awake()
        {
            topButton.SetTapEvent(OnTapedTop, null, null, null);
        }

        private void Move()
        {
            switch (status)
            {
                case STATUS.CLOSE:
                    Open();
                    break;

                case STATUS.OPEN:
                    Close();
                    break;
            }

            // Set after the tween is started; the completion callback later overwrites MOVE with
            // OPEN or CLOSE.
            status = STATUS.MOVE;
        }

        private void Open()
        {
            Hashtable MoveArg = new Hashtable();
            // Local y target; openY defaults to 0 and closeY to -715 unless set in the inspector.
            MoveArg.Add("y", openY);//to
            MoveArg.Add("time", tweenTime);
            MoveArg.Add("easetype", iTween.EaseType.easeOutQuint);
            MoveArg.Add("islocal", true);
            // The callback name is looked up on this object, not on listRootObj, which is the
            // object being moved.
            MoveArg.Add("oncomplete", "EndOpenTween");
            MoveArg.Add("oncompletetarget", this.gameObject);

            iTween.MoveTo(listRootObj, MoveArg);
        }

        private void Close()
        {
            Hashtable MoveArg = new Hashtable();
            MoveArg.Add("y", closeY);//to
            MoveArg.Add("time", tweenTime);
            MoveArg.Add("easetype", iTween.EaseType.easeOutQuint);
            MoveArg.Add("islocal", true);
            MoveArg.Add("oncomplete", "EndCloseTween");
            MoveArg.Add("oncompletetarget", this.gameObject);

            iTween.MoveTo(listRootObj, MoveArg);
        }

        private void EndOpenTween()
        {
            status = STATUS.OPEN;
        }

        private void EndCloseTween()
        {
            status = STATUS.CLOSE;
        }

        private void OnTapedTop(GameObject sender)
        {
            Move();
        }
    }
}
