using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weekly (or daily) sign-in tab of the Activity window: one ActivCellSign per base_sign day of
/// that kind, redrawn whenever the sign record changes.
/// </summary>
public class ActivityPanelSign : MonoBehaviour
{
	[SerializeField]
	private ActivCellSign cellRes;
	[SerializeField]
	private Transform content;

	private List<ActivCellSign> cells = new List<ActivCellSign>();
	private bool isWeek = true;

	private void Awake()
	{
		cellRes.gameObject.SetActive(false);
		DataPort.sign.onValueChanged += onSignChanged;
	}

	/// <summary>
	/// Base_sign type 0 is the weekly sign-in, type 1 the daily one.
	/// </summary>
	public void setData(bool _isWeek)
	{
		isWeek = _isWeek;
		updataUI();
	}

	private void updataUI()
	{
		if (DataPort.sign.data == null)
		{
			return;
		}
		List<Base_sign> list = DataPort.sign.BaseListBuyType(isWeek ? 0 : 1);
		for (int i = 0; i < list.Count; i++)
		{
			if (i >= cells.Count)
			{
				ActivCellSign cell = Instantiate(cellRes);
				cell.transform.SetParent(content, false);
				cells.Add(cell);
			}
			cells[i].gameObject.SetActive(true);
			cells[i].setData(list[i]);
		}
		for (int i = list.Count; i < cells.Count; i++)
		{
			cells[i].gameObject.SetActive(false);
		}
	}

	private void onSignChanged(User_sign p)
	{
		updataUI();
	}

	private void OnDestroy()
	{
		DataPort.sign.onValueChanged -= onSignChanged;
	}
}
