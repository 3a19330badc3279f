/*
 * Moves a highlight around a ring of award slots until it stops on a chosen slot. SetAwardsData
 * fills the slots from a comma list and counts the filled ones. Run picks how many single-slot
 * moves to make. A repeating Running call then advances the highlight every 0.025 s, wrapping at
 * the filled count, and calls the completion action. With IsSkip set, Run places the highlight
 * directly and completes at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyGameAwardsController : MonoBehaviour {

    [SerializeField]
    private LuckyGameAward[] listAwards;
    [SerializeField]
    private GameObject selectObj;

    private int curIndex = -1;
    /// <summary>
    /// Number of filled slots. The highlight wraps at this count, not at the array length.
    /// </summary>
    private int awardsLength = -1;
    private int runningIndex = -1;
    /// <summary>
    /// Moves left in the current run, with one used per Running tick.
    /// </summary>
    private int step = -1;
	private int endIndex=-1;


    private bool isSkip;
    private bool isRunning;
    private System.Action OnSkip;
    private System.Action OnAnimationComplete;

	public bool IsSkip{

		get{ 
			return isSkip;
		}
		set{
			isSkip=value;
		}
	}

	public bool IsRunning{
		get{ return isRunning;}
	}
	[SerializeField]
	private AudioClip[] audios;
	public void SkipAnimiation (System.Action OnSkipComplete) {

    }

	public void SetAwardsData (string awards, int index = -1) {
        awardsLength = 0;
        var _awards = awards.ToArray(',');
        for (int i = 0; i < listAwards.Length; i++) {
            if (i < _awards.Length) {
				LuckyGameAwardVo vo=new LuckyGameAwardVo();
				vo.awards=_awards[i];
				listAwards[i].Data=vo;
                awardsLength++;
            } else {
				// Slots beyond the award count are hidden.
				listAwards[i].Clear();
            }
        }
		selectObj.SetActive(true);
		SetCurPosition(index);
    }

	public void SetCurPosition(int index=-1){
		// -1 means the first slot, and larger indexes are capped at the last slot, so 10 with 8
		// slots gives 7.
		curIndex= ( index==-1?0:(index<listAwards.Length-1?index:listAwards.Length-1) ) ;
		selectObj.transform.position=listAwards[curIndex].transform.position;
	}
	public void flagSkip(bool skip){
		isSkip=skip;
	}
    public void SetSkipAction(System.Action skip) {
        OnSkip = skip;
    }

    public void Run (int startIndex, int endIndex, System.Action OnComplete) {

    }
    

    private void SetRunData (int startIndex, int endIndex) {
    }

	public void Run (int endIndex, System.Action OnComplete) {
		OnAnimationComplete=OnComplete;
		isRunning=true;
		if(!isSkip){
			Clear();
			this.endIndex=endIndex;
			// Example with 8 filled slots, moving from slot 2 to slot 5: goal 3 gives 11 or 19
			// moves at random, and (2+11) mod 8 = 5. Goal 0 runs one full lap. A negative goal,
			// such as 6 to 1, runs 16-5 = 11 moves.
			int goalIndex=endIndex-curIndex;
			if(goalIndex>0){
				step =Random.Range(0f,1f)>0.5f?awardsLength+goalIndex:(awardsLength*2+goalIndex);
			}else if(goalIndex==0){
				step=awardsLength;
			}else if(goalIndex<0){
				step=awardsLength*2+goalIndex;
			}
			BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audios[0]);
			// Each tick moves one slot, so 11 moves take about 0.3 s.
			InvokeRepeating("Running", 0.025f, 0.025f);
		}else{
			SetCurPosition(endIndex);
			if(OnAnimationComplete!=null){
				OnAnimationComplete();
			}
			isRunning=false;
		}
    }

	public void Clear () {
	}

	private void Running () {
        // The completion action runs on the tick after the last move, once step has reached 0.
        if (step > 0) {
			int nextIndex=curIndex+1;
			if(nextIndex>=awardsLength){
				nextIndex=0;
			}
			SetCurPosition(nextIndex);
		}else{
            StopRunning();
			if(OnAnimationComplete!=null){
				OnAnimationComplete();
			}
			isRunning=false;
        }
        step--;
    }
	public void OnClickBtnClose(){
	}

    private void StopRunning () {
        if (IsInvoking("Running")) {
            CancelInvoke("Running");
        }
    }

    public void Skip (int endIndex, System.Action OnComplete) {

    }

    
}
