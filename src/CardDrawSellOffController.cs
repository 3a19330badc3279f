/*
 * Shows an item being converted into an amount. SetData stores the item, parses the amount after
 * the colon and shows the cell in normal colour. Play sets the buttons from a
 * CardDrawSellOffPlayData and restarts "ChouTJSellOff". The public hooks OnNumberStart,
 * OnAnimationShowBtnBack and OnAnimationCompleted then count the label up to the amount, grey the
 * cell, show the back button if allowed and fire the completion callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardDrawSellOffController : MonoBehaviour
{
	[SerializeField]
	private Animator animator;
	[SerializeField]
	private Text txt_Cost;
	[SerializeField]
	private Transform transCommonCell;
	[SerializeField]
	private Button btn_back;
	[SerializeField]
	private Button btn_skip;
	public Action OnAnimationEnd;
	private Action OnAnimationComplete;
	private CommonCell cell;
	private CardDrawSellOffVo Data;
	private int num;
	private bool isNumAnimationPlay;
	public Action OnClickClose;
	public Action OnClickSkip;
	private CardDrawSellOffPlayData playData = new CardDrawSellOffPlayData();

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void OnAnimationStart()
	{
	}

	public void OnAnimationShowBtnBack()
	{
		btn_back.gameObject.SetActive(playData.isShowBack);
	}

	public void OnAnimationCompleted()
	{
		if (OnAnimationComplete != null)
		{
			OnAnimationComplete();
		}
	}

	public void SetData(CardDrawSellOffVo vo)
	{
		Stop();
		Data = vo;
		txt_Cost.text = string.Empty;
		// Takes the second field of convert2Award. Example: "x:250" gives 250. A missing or
		// non-numeric field throws.
		num = int.Parse(Data.convert2Award.ToArray(':', true, true)[1]);
		if (cell == null)
		{
			cell = CommonCell.Create(transCommonCell);
		}
		CommonCellData data = new CommonCellData(vo.award);
		cell.Data = data;
		cell.setGrey(false, true);
	}

	public void Play(CardDrawSellOffPlayData data, Action OnCompleted = null)
	{
		playData = data;
		Reset();
		this.animator.Play("ChouTJSellOff", 0, 0f);
		this.OnAnimationComplete = OnCompleted;
	}

	public void Play(Action OnCompleted = null)
	{
		playData = new CardDrawSellOffPlayData();
		Reset();
		this.animator.Play("ChouTJSellOff", 0, 0f);
		this.OnAnimationComplete = OnCompleted;
	}

	public void Stop()
	{
	}

	public void Reset()
	{
		btn_skip.gameObject.SetActive(playData.isShowSkip);
		btn_back.gameObject.SetActive(false);
	}

	public void OnNumberStart()
	{
		// Drives valueUpData and valueToEnd by name, so renaming either method breaks the
		// count-up.
		Func.TweenValueTo(base.gameObject, 0f, 1f, 1f, 0f, "valueUpData", "valueToEnd");
		cell.setGrey(true, true);
	}

	public void valueUpData(float value)
	{
		// Example: num 250 at value 0.5 shows "125". N0 adds group separators and drops decimals.
		this.txt_Cost.text = (value * (float)num).ToString("N0");
	}

	public void valueToEnd()
	{
		// Writes the exact total, so the last tween step cannot leave a rounded figure on the
		// label.
		this.txt_Cost.text = num.ToString("N0");
	}

	private void OnDestroy()
	{
		if (Data != null)
		{
			Data.OnDestroy();
		}
		OnClickClose = null;
		OnClickSkip = null;
		OnAnimationComplete = null;
	}

	public void OnClickBtnClose()
	{
		if (OnClickClose != null)
		{
			OnClickClose();
		}
	}

	public void OnClickBtnSkip()
	{
		if (OnClickSkip != null)
		{
			OnClickSkip();
		}
		// Hides skip after notifying, so it can be pressed only once per play.
		btn_skip.gameObject.SetActive(false);
	}
}
