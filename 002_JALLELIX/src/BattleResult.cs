/*
 * Battle result scene: Start sets the result BGM cue and subscribes OnCompleteAutoFadeIn before
 * calling base Start, and that handler plays the cue through the AudioManager singleton once the
 * automatic fade-in completes.
 */
using UnityEngine;

namespace JALLELIX
{
    public class BattleResult : SceneBehaviour
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            bgmId = AtomCueList.BGM_SE_VC.BGM_BATTLE_RESULT;
            AutoFadeInComplete += OnCompleteAutoFadeIn;
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        void OnCompleteAutoFadeIn()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);
        }
    }
}
