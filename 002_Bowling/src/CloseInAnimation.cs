/*
 * Hides the animated object as soon as the Animator enters the state this behaviour is attached
 * to.
 */
using UnityEngine;

public class CloseInAnimation : StateMachineBehaviour {
    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.gameObject.SetActive(false);
    }
}
