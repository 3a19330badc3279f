/*
 * Varies the idle on a timer: after changeTime seconds it fires IdleChange, then after
 * waitNextRandom seconds it picks a new changeTime between rangeStartTime and rangeEndTime.
 */
using UnityEngine;

public class SpiderBossTreeSMB : CustomSMB
{
	public float rangeStartTime = 0f;
	public float rangeEndTime = 15f;
	
	public float waitNextRandom = 2f;
	float lastChangeTime;
	bool firstEnter = true;
	bool doChangeIdle=false;

	float changeTime = 3f;
	
	public float currentTime=0f;
	
	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter (animator, stateInfo, layerIndex);
		// Only the first entry seeds the timer, with a first delay of 1 to 15 s.
		if (firstEnter)
		{
			changeTime = UnityEngine.Random.Range(1f,15f);
			currentTime = Time.time;
			lastChangeTime = currentTime;
			doChangeIdle=true;
			firstEnter = false;
		}
		
	}

	public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateUpdate (animator, stateInfo, layerIndex);
		// Time only advances while the state updates. Example: a changeTime of 4 fires the trigger
		// 4 s in, and the next delay is picked 2 s later.
		currentTime += Time.deltaTime;
		if(doChangeIdle && currentTime-lastChangeTime >changeTime)
		{
			animator.SetTrigger("IdleChange");
			doChangeIdle=false;
			lastChangeTime = currentTime;

		}
		
		if(!doChangeIdle && currentTime-lastChangeTime >waitNextRandom)
		{
			changeTime = UnityEngine.Random.Range(rangeStartTime, rangeEndTime);
			lastChangeTime = currentTime;
			doChangeIdle=true;		
		}	
			
	}
	
	
	
}
