using UnityEngine;

// StateMachieのステートスクリプト
public class GachaMovieAnimatorState : StateMachineBehaviour {
}
