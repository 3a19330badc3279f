/*
 * Turns a set of GameObjects into an exclusive tab group. Each object gets a Button whose click
 * runs the action at the same index. Only the selected item shows its "enabled" child, and every
 * other item shows "disabled". The constructor wires the listeners, and clicks, initSelect and
 * selectAgain all go through setBtnStatus, which keeps the selected index in cID. Filter entries
 * are 1-based and make a button run its action without ever becoming selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common;

public class BtnArrSwitch
{
	private GameObject[] btnArr;
	private Action[] actionArr;
	private List<int> filterIDs;
	/// <summary>
	/// -1 means nothing is selected; setBtnStatus returns false when id already equals cID, so
	/// clicking the selected button again runs nothing.
	/// </summary>
	private int cID = -1;

	/// <summary>
	/// 初始化，其中_btnArr & _actionArr 的长度必须一样。
	/// </summary>
	/// <param name="_btnArr">按钮们</param>
	/// <param name="_actionArr">按钮们对应的响应方法们</param>
	/// <param name="_filter">过滤数组(因为不想被操作，所以被过滤，不会触发响应方法)</param>
	public BtnArrSwitch(GameObject[] _btnArr, Action[] _actionArr, int[] _filter = null)
	{
		if (_filter != null)
		{
			filterIDs = new List<int>();
			for (int i = 0; i < _filter.Length; i++)
			{
				filterIDs.Add(_filter[i]);
			}
		}
		btnArr = _btnArr;
		actionArr = _actionArr;

		if (btnArr == null || actionArr == null) return;
		
		// Each button must have children named "disabled" and "enabled", because this and the
		// status methods look them up by name on every call.
		ClearBtnStatus();
			
		initEvent();
	}

	private int selectID = -1;

	/// <summary>
	/// _selectID counts from 1 and is clamped to 0 through Length, so 0 becomes index -1, which
	/// clears the selection without running any action.
	/// </summary>
	public void initSelect(int _selectID = 1)
	{
		if (btnArr == null || actionArr == null) return;

		if (_selectID < 0)
		{
			_selectID = 0;
		}
		if (_selectID > btnArr.Length)
		{
			_selectID = btnArr.Length;
		}

		// For example, with four buttons initSelect(3) selects index 2, and initSelect(9) is
		// clamped to 4 and selects index 3.
		selectID = _selectID - 1;

		onClickBtn(selectID);
	}

	public int currID
	{
		get { return cID; }
	}

	/// <summary>
	/// 事件初始化
	/// </summary>
	private void initEvent()
	{
		for (int i = 0; i < btnArr.Length; i++)
		{
			Button btn = btnArr[i].gameObject.GetComponent<Button>();
			// A Button is added where none exists, so plain GameObjects can act as tabs.
			if (btn == null) btn = btnArr[i].gameObject.AddComponent<Button>();
			this.btnAddEvent(btn, i);
		}
	}

	private void btnAddEvent(Button _btn, int id)
	{
		_btn.onClick.AddListener(delegate
		{
			// id is a parameter of this method, so each listener keeps its own index rather than
			// the loop's final value.
			onClickBtn(id);
		});
	}

	private void onClickBtn(int id)
	{
		// With id -1, setBtnStatus clears every highlight and resets cID if something was
		// selected, and the id < 0 check then stops any action from running.
		if (!setBtnStatus(id) || id < 0) return;

		actionArr[id].Invoke();
	}

	public bool setBtnStatus(int id)
	{
		if (filterIDs != null)
		{
			for (int i = 0; i < filterIDs.Count; i++)
			{
				// Filter values are 1-based: an entry of 2 matches index 1. Its action runs here,
				// and returning false leaves the current selection and highlighting unchanged.
				if (id + 1 == filterIDs[i])
				{
					actionArr[id].Invoke();
					return false;
				}
			}
		}

		if (cID == id) return false;

		for (int i = 0; i < btnArr.Length; i++)
		{
			GameObject disabled = btnArr[i].transform.Find("disabled").gameObject;
			GameObject enabled = btnArr[i].transform.Find("enabled").gameObject;
			if (id == i)
			{
				disabled.SetActive(false);
				enabled.SetActive(true);
			}
			else
			{
				disabled.SetActive(true);
				enabled.SetActive(false);
			}
		}

		cID = id;

		return true;
	}

	public void selectAgain()
	{
		// Unlike a click on the selected button, this reapplies the highlighting and runs the
		// current action again.
		if (cID == -1) return;

		for (int i = 0; i < btnArr.Length; i++)
		{
			GameObject disabled = btnArr[i].transform.Find("disabled").gameObject;
			GameObject enabled = btnArr[i].transform.Find("enabled").gameObject;
			if (cID == i)
			{
				disabled.SetActive(false);
				enabled.SetActive(true);
			}
			else
			{
				disabled.SetActive(true);
				enabled.SetActive(false);
			}
		}

		actionArr[cID].Invoke();
	}

	public void ClearBtnStatus()
	{
		this.cID = -1;

		for (int i = 0; i < btnArr.Length; i++)
		{
			GameObject disabled = btnArr[i].transform.Find("disabled").gameObject;
			GameObject enabled = btnArr[i].transform.Find("enabled").gameObject;

			disabled.SetActive(true);
			enabled.SetActive(false);
		}
	}

	public void ClearFilterIDs(int[] ids)
	{
		if (filterIDs == null) return;

		for (int i = 0; i < ids.Length; i++)
		{
			for (int j = 0; j < filterIDs.Count; j++)
			{
				if (filterIDs[j] == ids[i])
				{
					filterIDs.RemoveAt(j);
					// Stepping j back re-checks the element that shifted into slot j, so duplicate
					// filter entries are all removed.
					j--;
				}
			}
		}

		// A null list means no filtering, the same as constructing without a filter.
		if (filterIDs.Count == 0) filterIDs = null;
	}

	public void onRemove()
	{
		for (int i = 0; i < btnArr.Length; i++)
		{
			Button btn = btnArr[i].gameObject.GetComponent<Button>();
			// RemoveAllListeners also drops listeners that were attached outside this class.
			btn.onClick.RemoveAllListeners();
		}
	}
}
