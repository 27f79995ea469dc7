using UnityEngine;

/// <summary>
/// On entering a state, jumps each current clip to its end (normalized time 1), so the state shows
/// its final pose at once.
/// </summary>
public class GachaResultAnimatorState : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if( null != animator ) {
			var info = animator.GetCurrentAnimatorClipInfo( layerIndex );
			if( null != info ) {
				foreach( var I in info ) {
					animator.Play( I.clip.name, layerIndex, 1.0f );
				}
			}
		}
	}
}
