/*
 * Clears two Animator parameters on the same GameObject, caching the Animator in Awake so the
 * reset needs no lookup.
 */
using UnityEngine;

public class AnimatorEvent : MonoBehaviour {

    private Animator _Animator;

    private void Awake()
    {
        _Animator = this.gameObject.GetComponent<Animator>();
    }
    private void ResetParameterOfAnimator()
    {
        _Animator.SetBool("BumpLeft", false);
        _Animator.SetInteger("DodgeDirection", 0);
    }

}
