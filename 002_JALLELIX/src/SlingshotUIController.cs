/*
 * Forwards slingshot drag input to the scroll arrows: a press shows them, each drag updates which
 * ones are visible from the position and limits, and a release hides them.
 */
namespace JALLELIX
{
    using UnityEngine;
	
    ///<summary>
    /// エンドレス召喚システムのスリングショットパート管理クラス
    /// </summary>
    public class SlingshotUIController : JallelixBehaviour, IJallelixController
    {
        #region SerializeField
        [SerializeField] ScrollArrowView scrollArrowView;
        #endregion

        public void DragEvent(Vector2 _value, Vector4 _limit)
        {
            scrollArrowView.UpdateArrow(_value, _limit);
        }

        public void PressEvent(Vector2 _value, Vector4 _limit)
        {
            scrollArrowView.ShowArrow(_value, _limit);
        }

        public void ReleaseEvent()
        {
            scrollArrowView.HideArrow();
        }
	}
}
