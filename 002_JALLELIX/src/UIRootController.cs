/*
 * Exposes the UIRoot's manual size and its screen-to-NGUI scale, and converts screen positions
 * into scaled coordinates centered on the screen.
 */
using UnityEngine;

namespace JALLELIX
{
    public class UIRootController : UIRoot, IJallelixController
    {
        private UIRoot uiRoot;

        public Vector2 ViewRect
        {
            get
            {
                return new Vector2(uiRoot.manualWidth, uiRoot.manualHeight);
            }
        }

        public float ScreenRatio
        {
            get
            {
                // Example with fitWidth, manualWidth 1136 and a screen 2272 pixels wide: the ratio
                // is 0.5. With neither fit flag set, the ratio is 1.
                if (uiRoot.fitWidth)
                {
                    return uiRoot.manualWidth / (float)Screen.width;
                }
                else if (uiRoot.fitHeight)
                {
                    return uiRoot.manualHeight / (float)Screen.height;
                }

                return 1.0f;
            }
        }
        
        protected override void Awake()
        {
            base.Awake();

            uiRoot = gameObject.GetComponent<UIRoot>();
        }

        protected override void Start()
        {
            base.Start();
        }
        // Update is called once per frame
        void Update()
        {
        }

        public Vector3 ScreenPosToNguiPanelPos(Vector3 _local_pos)
        {
            // Continuing that example on a 2272x1280 screen, (2272, 640) becomes (1136, 0) and
            // then (568, 0).
            _local_pos -= new Vector3(Screen.width / 2.0f, Screen.height / 2.0f);
            _local_pos *= ScreenRatio;
            return _local_pos;
        }
    }
}
