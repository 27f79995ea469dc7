/*
 * Draws a timing gauge with a centre impact zone and two mirrored cursors, both sized from
 * normalised values. Setting ImpactZoneSize rescales the four zone sprites, and setting
 * CursorPosition moves both cursors. OnValidate reapplies both whenever inspector values change in
 * the editor.
 */
using UnityEngine;

namespace JALLELIX
{
    public class PowerGauge : BattleBehaviour
    {
        [SerializeField]
        private UISprite failLeft;

        [SerializeField]
        private UISprite impactLeft;

        [SerializeField]
        private UISprite impactRight;

        [SerializeField]
        private UISprite failRight;

        [SerializeField]
        private UISprite cursor1;

        [SerializeField]
        private UISprite cursor2;

        [SerializeField]
        private float impactZoneSize = 0.3f;

        [SerializeField]
        private float cursorPosition = -1.0f;

        public float ImpactZoneSize
        {
            get { return impactZoneSize; }
            set
            {
                impactZoneSize = value;
                updateImpactZone();
            }
        }

        public float CursorPosition
        {
            get { return cursorPosition; }
            set
            {
                cursorPosition = value;
                updateCursorPosition();
            }
        }

        private void updateImpactZone()
        {
            // Clamping to 0..1 keeps the fail parts, which are scaled to what is left, in 0..1 as
            // well: 0.3 gives an impact of 0.3 and a fail of 0.7 on each side.
            impactZoneSize = Mathf.Clamp01(impactZoneSize);

            // scale値は0以下だと壊れる
            Vector3 impact = new Vector3(impactZoneSize, 1.0f, 1.0f);
            Vector3 fail = new Vector3(1.0f - impactZoneSize, 1.0f, 1.0f);

            failLeft.transform.localScale = fail;
            impactLeft.transform.localScale = impact;

            impactRight.transform.localScale = impact;
            failRight.transform.localScale = fail;
        }

        private void updateCursorPosition()
        {
            cursorPosition = Mathf.Clamp(cursorPosition, -1.0f, 1.0f);

            Vector3 pos = cursor1.transform.localPosition;
            // The position is a fraction of failLeft's width, and cursor2 mirrors cursor1 about
            // the centre: at 0.5 with a width of 200, cursor1 sits at 100 and cursor2 at -100.
            pos.x = failLeft.localSize.x * cursorPosition;
            cursor1.transform.localPosition = pos;

            pos.x = -pos.x;
            cursor2.transform.localPosition = pos;
        }

        private void OnValidate()
        {
            updateImpactZone();
            updateCursorPosition();
        }
    }
}
