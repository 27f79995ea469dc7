/*
 * Plays three builder sound effects through AudioManager: a material card entering, a material
 * being absorbed, and enhancement progress. Each one is skipped while IsSkip is true.
 */
using UnityEngine;

namespace JALLELIX 
{
	public class BuilderAnimatorControll : AnimatorControll
	{
		/// <summary>
		/// アニメーションスキップ有無.
		/// </summary>
		public bool IsSkip { get; set; }

		protected override void Awake ()
		{
			base.Awake ();

			// Cleared after base setup, so the sounds play by default until IsSkip is set.
			IsSkip = false;
		}

		/// <summary>
		/// 素材カード→IN 時に再生するSE.
		/// </summary>
		public void PlaySEMaterialIn ()
		{
			if (IsSkip) { return; }
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (AtomCueList.BGM_SE_VC.SE_SYNTH_MATERIAL_IN);
		}

		/// <summary>
		/// 素材カード→吸収時に再生するSE.
		/// </summary>
		public void PlaySEMaterialUse ()
		{
			if (IsSkip) { return; }
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (AtomCueList.BGM_SE_VC.SE_SYNTH_MATERIAL_USE);
		}

		/// <summary>
		/// 強化進行中に再生するSE.
		/// </summary>
		public void PlaySEProgress ()
		{
			if (IsSkip) { return; }
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (AtomCueList.BGM_SE_VC.SE_SYNTH_PROGRESS);
		}
	}
}
