/*
 * Switches between two tab buttons, tracked by index 0 or 1. Clicking the active button reports
 * its index through OnClickButton. Clicking the other button starts the "CardDrawButton" animation
 * and blocks clicks until ChangeState runs. OnSwitchButtonLayer flips the index and moves the
 * newly chosen pair to sibling position 1. OnAnimationEnd recolours the buttons to match.
 */
using System;
using UnityEngine;

public class CardDrawButtonController : MonoBehaviour
{
	[SerializeField]
	private GameObject[] buttonGroup;
	[SerializeField]
	private GameObject[] imageButton;
	private int index;
	private bool isAnimationPlay;
	[SerializeField]
	private Animator animator;
	public Action<int> OnClickButton;

	private void Start()
	{
		ChangeState(index);
	}

	public void SetData(CardDrawButtonVo vo)
	{
	}

	private void Update()
	{
	}

	private void Play()
	{
		this.animator.Play("CardDrawButton", 0, 0f);
		isAnimationPlay = true;
	}

	public void OnSwitchButtonLayer()
	{
		switch (index)
		{
		case 0:
			this.buttonGroup[1].transform.SetSiblingIndex(1);
			this.imageButton[1].transform.SetSiblingIndex(1);
			index = 1;
			break;
		case 1:
			this.buttonGroup[0].transform.SetSiblingIndex(1);
			this.imageButton[0].transform.SetSiblingIndex(1);
			index = 0;
			break;
		}
	}

	public void OnAnimationEnd()
	{
		ChangeState(index);
	}

	public void ChangeState(int value)
	{
		isAnimationPlay = false;
		// Ignores value and colours by the index field. The active group gets uint.MaxValue and
		// the other group the second packed colour.
		switch (index)
		{
		case 0:
			Func.SetColor(this.buttonGroup[0].gameObject, uint.MaxValue);
			Func.SetColor(this.buttonGroup[1].gameObject, 976434175u);
			break;
		case 1:
			Func.SetColor(this.buttonGroup[0].gameObject, 976434175u);
			Func.SetColor(this.buttonGroup[1].gameObject, uint.MaxValue);
			break;
		}
	}

	public void OnClickButtonAction(int value)
	{
		if (isAnimationPlay)
		{
			return;
		}
		// A click is only reported when it lands on the button that is already active.
		if (value == index)
		{
			if (OnClickButton != null)
			{
				OnClickButton(index);
			}
		}
		else
		{
			Play();
		}
	}
}
