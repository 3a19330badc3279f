/*
 * Fills one cloned cell per snatch row and redraws whenever a snatch record changes; the rows are
 * read once and kept, and cells are reused across redraws.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-yuan snatch tab of the Activity window: one ActivCellSnatch per base_activity_snatch row,
/// redrawn when a purchase changes the snatch records.
/// </summary>
public class ActivityPanelSnatch : MonoBehaviour
{
	[SerializeField]
	private ActivCellSnatch cellRes;
	[SerializeField]
	private Transform content;

	private List<ActivCellSnatch> cells = new List<ActivCellSnatch>();
	private List<Base_activitySnatch> listData;

	private void Awake()
	{
		cellRes.gameObject.SetActive(false);
		// Paired with the removal in OnDestroy, so the port stops calling this panel once it is
		// destroyed.
		DataPort.activitySnatch.onValueChanged += onSnatchChanged;
	}

	public void setData()
	{
		// Loaded on the first call only, so later redraws reuse the same rows.
		if (listData == null)
		{
			listData = Singleton.Instance.DBH.SelectDB<Base_activitySnatch>("base_activity_snatch", "1");
		}
		for (int i = 0; i < listData.Count; i++)
		{
			// A cell is cloned only when there are more rows than cells made so far.
			if (i >= cells.Count)
			{
				ActivCellSnatch cell = Instantiate(cellRes);
				cell.transform.SetParent(content, false);
				cells.Add(cell);
			}
			cells[i].gameObject.SetActive(true);
			cells[i].setData(listData[i]);
		}
	}

	private void onSnatchChanged(User_activitySnatch p)
	{
		setData();
	}

	private void OnDestroy()
	{
		DataPort.activitySnatch.onValueChanged -= onSnatchChanged;
	}
}
