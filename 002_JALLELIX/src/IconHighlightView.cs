/*
 * Makes the sprite on this object blink for as long as it lives. Start launches an alpha tween,
 * each tween step writes the alpha to the sprite, and the completion callback launches the next
 * tween in the opposite direction.
 */
using UnityEngine;

namespace JALLELIX
{
    public class IconHighlightView : BattleBehaviour
    {
        private UISprite iconSprite;
        /// <summary>
        /// Duration in seconds of one fade, so a full off-and-on cycle takes 1.6 seconds.
        /// </summary>
        private float ICON_SPARKLE_TIME = 0.8f;
        protected override void Awake()
        {
            base.Awake();

            iconSprite = gameObject.GetComponent<UISprite>();
        }

        protected override void Start()
        {
            base.Start();
            SparkleHighlight();
        }

        protected override void Update()
        {
        }

        private void SparkleHighlight()
        {
            float from;
            float to;
            // The direction comes from the current alpha: a sprite at 0 fades in, and any other
            // alpha starts a fade out from 1.
            if (iconSprite.alpha <= 0.0f)
            {
                from = 0.0f;
                to = 1.0f;
            }
            else
            {
                from = 1.0f;
                to = 0.0f;
            }

            iTween.ValueTo(this.gameObject, iTween.Hash(
                "name", "SparkleHighlight",
                "from", from,
                "to", to,
                "time", ICON_SPARKLE_TIME,
                "easetype", iTween.EaseType.easeInOutCubic,
                "onupdate", "OnUpdateSparkle",
                "onupdatetarget", gameObject,
                "oncomplete", "OnCompleteSpakle",
                "oncompletetarget", gameObject
                ));
        }

        private void OnUpdateSparkle(float _alpha)
        {
            iconSprite.alpha = _alpha;
        }

        private void OnCompleteSpakle()
        {
            SparkleHighlight();
        }
    }
}
