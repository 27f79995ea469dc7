/*
 * Pass-through scene: it turns off the automatic fade-in before base Awake runs, then switches to
 * the BattleResult scene as soon as base Start finishes.
 */
using UnityEngine;

namespace JALLELIX
{
    public class BattleEnd : SceneBehaviour
    {
        protected override void Awake()
        {
            autoFadeInFlg = false;
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            ChangeScene("BattleResult", false);
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
