/*
 * Plays the card evolution sound effects on top of AnimatorControll. Each public method plays one
 * cue, and only while IsSkip is false. Awake resets IsSkip, so each instance starts with its
 * sounds on.
 */
using UnityEngine;

namespace JALLELIX
{
    public class EvolutionAnimatorControll : AnimatorControll
    {
        /// <summary>
        /// Checked at the top of all three SE methods, so setting it mutes them.
        /// </summary>
        public bool IsSkip { get; set; }

        protected override void Awake()
        {
            base.Awake();

            IsSkip = false;
        }

        /// <summary>
        /// 進化素材が吸い込まれていくSE
        /// </summary>
        public void PlaySEMaterialIn()
        {
            if (IsSkip) return;

            AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_EVO_MATERIAL_IN);
        }

        /// <summary>
        /// 進化素材が成功ゲージに吸い込まれていくSE
        /// </summary>
        public void PlaySEMaterialUse()
        {
            if (IsSkip) return;

            AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_EVO_MATERIAL_USE);
        }

        /// <summary>
        /// 進化素材が成功ゲージに吸い込まれていくSE
        /// </summary>
        public void PlaySEProgress()
        {
            if (IsSkip) return;

            AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_EVO_PROGRESS);
        }
    }
}
