/*
 * Plays the animator's "fly" state from its start each time this component is enabled.
 */
using UnityEngine;

public class BirdMove : MonoBehaviour {

    public Animator animator;

	void Start () {
	
	}
	
	void Update () {
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
        }
	}
    void OnEnable()
    {
        animator.PlayInFixedTime("fly");
    }
}
