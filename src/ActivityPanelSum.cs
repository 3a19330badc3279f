using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Accumulated recharge (tab 0) or spending (tab 1) tab of the Activity window: one ActivCellRecharge
/// per tier, the player's achievements of that kind (their progress is the sum so far); a cell claims
/// its tier itself (Achieve.getAwards), and the tab redraws when the claimed tier comes back.
/// </summary>
public class ActivityPanelSum : MonoBehaviour
{
	[SerializeField]
	private ActivCellRecharge cellRes;
	[SerializeField]
	private Transform content;

	private List<ActivCellRecharge> cells = new List<ActivCellRecharge>();
	private bool isRech = true;

	private void Awake()
	{
		cellRes.gameObject.SetActive(false);
		DataPort.achieve.onValueChanged += onAchieveChanged;
	}

	public void setData(bool _isRech)
	{
		isRech = _isRech;
		updataUI();
	}

	private void updataUI()
	{
		List<User_achieve> list = DataPort.achieve.GetListByType(isRech ? AchievePort.TYPE_RECHARGE : AchievePort.TYPE_COST);
		for (int i = 0; i < list.Count; i++)
		{
			if (i >= cells.Count)
			{
				ActivCellRecharge cell = Instantiate(cellRes);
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

	private void onAchieveChanged(User_achieve p)
	{
		updataUI();
	}

	private void OnDestroy()
	{
		DataPort.achieve.onValueChanged -= onAchieveChanged;
	}
}
