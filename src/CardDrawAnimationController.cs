/*
 * Plays a reveal animation for one awarded item on animator layer 0 and reports the result through
 * callbacks. Play fills a lazily created cell with the award, picks the animation state from the
 * type, shows only the skip button and stores the completion callback. Update then polls the
 * animator every frame and calls that callback once the chosen state has finished. Stop clears the
 * callback, which ends the polling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardDrawAnimationController : MonoBehaviour
{
	public Action<string> OnAnimationComplete;
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private Transform tranCommonCell;
	private CommonCell cell;
	private string _award;
	public Action OnClickSingleFunc;
	private Action<string, string, string> AnimationComplete;
	public Action<string, string> AnimationSkip;
	public Action OnClickBack;
	private string _currentStatus;
	private string _sameWard;
	[SerializeField]
	private Button btn_skip;
	[SerializeField]
	private Button btn_again;
	[SerializeField]
	private Button btn_back;
	private int curType;

	private void Start()
	{
	}

	private void Update()
	{
		if (AnimationComplete == null)
		{
			return;
		}
		if (this.animator != null)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.animator.GetCurrentAnimatorStateInfo(0);
			// The name check keeps this from firing while another state is playing. normalizedTime
			// >= 1 means one full pass is done. The callback fires on every frame in which both
			// hold, until Stop clears it or a new Play replaces it.
			if (currentAnimatorStateInfo.IsName(_currentStatus) && currentAnimatorStateInfo.normalizedTime >= 1f)
			{
				AnimationComplete(_currentStatus, _award, _sameWard);
			}
		}
	}

	public void Play(string award, string sameAward)
	{
		// No callback is passed, so Update returns early and no completion is reported.
		Play(award, sameAward, null);
	}

	public void Play(string award, string sameAward, Action<string, string, string> onComplete, int type = 0)
	{
		_award = award;
		_sameWard = sameAward;
		if (cell == null)
		{
			cell = CommonCell.Create(tranCommonCell);
		}
		CommonCellData data = new CommonCellData(_award);
		data.hideLv = true;
		cell.Data = data;
		animator.enabled = true;
		curType = type;
		// Type 0 plays "ChouZB 1", and its skip goes to the AnimationSkip listener. Any other
		// value plays "ChouTJ_Only", and its skip jumps to "ChouTJ_Jump".
		if (curType == 0)
		{
			_currentStatus = "ChouZB 1";
		}
		else
		{
			_currentStatus = "ChouTJ_Only";
		}
		SetButtonStart();
		animator.Play(_currentStatus, 0, 0f);
		AnimationComplete = onComplete;
	}

	public void SetButtonStart()
	{
		btn_skip.gameObject.SetActive(true);
		btn_again.gameObject.SetActive(false);
		btn_back.gameObject.SetActive(false);
	}

	public void SetButtonEnd()
	{
		btn_skip.gameObject.SetActive(false);
		btn_again.gameObject.SetActive(true);
		btn_back.gameObject.SetActive(true);
	}

	public void Stop()
	{
		_currentStatus = "Idle";
		animator.Play(_currentStatus);
		AnimationComplete = null;
	}

	private void OnDestroy()
	{
		AnimationComplete = null;
		OnClickSingleFunc = null;
		OnClickBack = null;
	}

	public void OnClickBtnSkip()
	{
		if (curType == 0)
		{
			if (AnimationSkip != null)
			{
				AnimationSkip(_award, _sameWard);
			}
		}
		else
		{
			// Changing _currentStatus makes Update wait for the jump state to finish before it
			// calls the completion callback.
			_currentStatus = "ChouTJ_Jump";
			animator.Play(_currentStatus, 0, 0f);
			SetButtonEnd();
		}
	}

	public void OnClickBtnBack()
	{
		base.gameObject.SetActive(false);
		DataPort.redMessage.UpdateMessageByName("all", null);
		if (OnClickBack != null)
		{
			OnClickBack();
		}
	}

	public void OnClickBtnAgain()
	{
		if (OnClickSingleFunc != null)
		{
			OnClickSingleFunc();
		}
	}
}
