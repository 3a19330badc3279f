using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievement tab of the Activity window (tab 7): one ActivCellAchieve per achievement of the
/// player, redrawn whenever one changes (a claim's reply brings it back claimed).
/// </summary>
public class ActivityPanelAchieve : MonoBehaviour
{
	[SerializeField]
	private ActivCellAchieve cellRes;
	[SerializeField]
	private Transform content;

	private List<ActivCellAchieve> cells = new List<ActivCellAchieve>();

	private void Awake()
	{
		cellRes.gameObject.SetActive(false);
		DataPort.achieve.onValueChanged += onAchieveChanged;
	}

	private void Start()
	{
		updataUI();
	}

	private void updataUI()
	{
		List<User_achieve> list = DataPort.achieve.GetListAchieve();
		for (int i = 0; i < list.Count; i++)
		{
			if (i >= cells.Count)
			{
				ActivCellAchieve cell = Instantiate(cellRes);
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
