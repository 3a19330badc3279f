/*
 * Loads a maid's small model from the town/personmaid bundle and loops its idle animations. Update
 * polls the animator each frame and calls AnimationComplete once the current state's normalized
 * time reaches 0.9. The playIdle methods set that callback, and the callbacks restart play only
 * while the state is still an idle one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MaidModelLoad : MonoBehaviour {
	public const string IDLE_1 = "Idle_1";
	public const string IDLE_2 = "Idle_2";

	[SerializeField]
	private Animator animator;

	private int idleNum;

	private string	curAction = string.Empty;
	private bool isFirst = true;
	public Action<MaidModelLoad, Animator> AnimationComplete { get; set; }

	public static void CreateModel(Base_maid _maid,Action<MaidModelLoad> _onComplete = null)
	{

		string loadID = _maid.resName+"_small";
		string _loadId2 = _maid.resName+"_Small";
		// The load is requested under the "_small" name and the asset is read under "_Small".
		// _onComplete runs only when that asset exists.
		AppLoad.LoadAsset(new List<string>(){"town/personmaid"}.ToArray(), loadID,
			()=>{
				MaidModelLoad model = null;
				GameObject maidObj = LoadManager.GetBundleAsset<GameObject>("town/personmaid", _loadId2);
				if(maidObj != null){
					model = GameObject.Instantiate(maidObj).GetComponent<MaidModelLoad>();
					if(_onComplete != null) _onComplete(model);
				}
			}
		);
	}

	void complete(MaidModelLoad p, Animator a){

		AnimatorStateInfo state = a.GetCurrentAnimatorStateInfo (0);

		if (state.IsName (IDLE_1) || state.IsName (IDLE_2)) {

			playIdle_1And2 ();
		}
	}

	public void playIdle_1And2(){

		// The first call plays Idle_1 on a 0–99 roll above 45 and sets a countdown of 4–19. Later
		// calls play Idle_1 and count down; at zero they play Idle_2 unless the roll exceeds 95,
		// and reset the countdown to 4–29.
		if (isFirst) {
			isFirst = false;
			System.Random ro = new System.Random ();
			int num = ro.Next (0, 100);
			idleNum = ro.Next (4,20);
			SetAction (num > 45 ? IDLE_1: IDLE_2, true);
		} else {
			
			if (idleNum <= 0) {
				idleNum = UnityEngine.Random.Range (4,30);
				System.Random ro = new System.Random ();
				int num = ro.Next (0, 100);
				SetAction (num > 95 ? IDLE_1 : IDLE_2, true);
			}else{
				idleNum--;
				SetAction (IDLE_1, true);
			}
		}
		AnimationComplete = complete;
	}

	public void playIdle_1(){
		System.Random ro = new System.Random ();
		SetAction (IDLE_1, true);

		AnimationComplete = completeIdle1;
	}

	void completeIdle1(MaidModelLoad p, Animator a){

		AnimatorStateInfo state = a.GetCurrentAnimatorStateInfo (0);

		if (state.IsName (IDLE_1)) {

			playIdle_1 ();
		}
	}

	public void SetAction(string _action = "Idle_1", bool isAction = false){

		// Unless isAction is true, requesting the action already playing does nothing.
		if (!isAction && curAction == _action) {
			return;
		}
			
		animator.PlayInFixedTime (_action, -1, 0f);

		//更新一次Animator
		animator.Update (0);

		// The state is applied at once, so the next normalizedTime check reads the new state
		// rather than the old one, which is still at 0.9 or more.
		curAction = _action;
	}


	// Update is called once per frame
	void Update () {
		HandlerAnimation();
	}

	private void HandlerAnimation()
	{
		if(AnimationComplete == null)
			return;
		
		if(animator != null)
		{
			if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f)
			{
				AnimationComplete(this, animator);
			}
		}
	}

	void OnDestroy(){
		AnimationComplete = null;
	}
}
