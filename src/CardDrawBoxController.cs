/*
 * Cycles through a list of item ids in one cell and a name label while the "ChouTJdel" animation
 * plays. SetData stores the list and Play restarts the state. Each OnAnimationStart call moves to
 * the next entry, wrapping back to 0 after the last one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CardDrawBoxController : MonoBehaviour
{
	private CardDrawBoxVo Data;
	[SerializeField]
	private Transform transCommonCell;
	private CommonCell commonCell;
	[SerializeField]
	private Animator animatorController;
	private int currentPosition;
	[SerializeField]
	private Text txt_name;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetData(CardDrawBoxVo vo)
	{
		Data = vo;
	}

	public void SetData(string value)
	{
	}

	public void SetData(string[] value)
	{
	}

	public void Play()
	{
		this.animatorController.Play("ChouTJdel", 0, 0f);
	}

	public void Reset()
	{
		currentPosition = 0;
	}

	public void OnAnimationStart()
	{
		// SetData must come first, with a non-empty list. Example with 3 entries: positions run 1,
		// 2, 0, 1, so the first call after Reset shows entry 1.
		int num = currentPosition + 1;
		if (num >= Data.dataList.Count)
		{
			currentPosition = 0;
		}
		else
		{
			currentPosition++;
		}
		SetCommonCell(Data.dataList[currentPosition]);
		txt_name.text = commonCell.Data.name;
	}

	private void SetCommonCell(string data)
	{
		if (commonCell == null)
		{
			commonCell = CommonCell.Create(transCommonCell);
		}
		CommonCellData commonCellData = new CommonCellData(data);
		commonCellData.hideLv = true;
		commonCellData.hideNum = true;
		commonCell.Data = commonCellData;
	}

	private void OnDestroy()
	{
		if (commonCell != null)
		{
			commonCell.Clear();
		}
	}
}
