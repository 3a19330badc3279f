/*
 * Plays the Ready and Open states. playEnd runs the callback given to playOpen once and then
 * clears it, so a second playEnd does nothing.
 */
using UnityEngine;
using System;

public class MaidBoxEffAnim : MonoBehaviour {

	[SerializeField]
	private Animator 	anim;

	[SerializeField]
	private Animator	boxAnim;

	[SerializeField]
	private GameObject 	Eff;

	private Action comp;
	// Use this for initialization
	void Start () {
	}

	public void playNormal(){
		anim.PlayInFixedTime ("Ready");
	}

	public void playOpen(Action _comp){
		comp = _comp;
		anim.PlayInFixedTime ("Open");
	}

	public void playOpen(){
		anim.PlayInFixedTime ("Open");
	}

	public	void	playEnd(){
		if (comp != null) {
			comp ();
			comp = null;
		}
	}
}
