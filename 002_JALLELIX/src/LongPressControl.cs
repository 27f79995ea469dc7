/*
 * Shows this object only while a long press is held. In Start it subscribes to the long press
 * events of the ScenarioScriptsAdventure on its parent and then hides itself. The begin event
 * activates it, and the end event deactivates it.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// スマホ画面で長押ししている間だけ表示するオブジェクト
    /// </summary>
    public class LongPressControl : JallelixBehaviour
    {
        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            // Requires the parent to carry a ScenarioScriptsAdventure component.
            ScenarioScriptsAdventure myscript = transform.parent.gameObject.GetComponent<ScenarioScriptsAdventure>();
            myscript.LongPressBegin += LongPressBegin;
            myscript.LongPressUpdate += LongPressUpdate;
            myscript.LongPressEnd += LongPressEnd;

            // Deactivating does not undo the subscriptions, so the parent's events can still show
            // this object again.
            gameObject.SetActive(false);
        }

        protected override void Update()
        {
        }

        public void LongPressBegin()
        {
            gameObject.SetActive(true);
        }

        public void LongPressUpdate(Vector2 _delta)
        {
        }

        public void LongPressEnd()
        {
            gameObject.SetActive(false);
        }

        #endregion
    }
}
