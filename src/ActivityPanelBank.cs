/*
 * Shows the user's bank deposit, income and a list of claimable entries. setData asks the server
 * for fresh activity data. It redraws at once from the cached DataPort values and again when the
 * reply arrives. Rows are pooled clones of a hidden template, one for each index present in both
 * the awards and status arrays. A row's button is enabled only while its status is "1". A click
 * sends getPrize; the reply shows the awards and triggers another redraw.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bank tab of the Activity window (base activity 3): the deposit, the expected income and one row
/// per income entry, claimable while its status is 1.
/// </summary>
public class ActivityPanelBank : MonoBehaviour
{
	private const int AID = 3;

	[SerializeField]
	private Text txtDeposit;
	[SerializeField]
	private Text txtIncome;
	/// <summary>
	/// Row template: a Text child "txtTitle", a CellItemList and a Button.
	/// </summary>
	[SerializeField]
	private GameObject cellRes;
	[SerializeField]
	private Transform content;

	private List<GameObject> cells = new List<GameObject>();

	private void Awake()
	{
		cellRes.SetActive(false);
	}

	public void setData()
	{
		JsonData jd = new JsonData();
		jd["aid"] = AID;
		SocketController.api("Activity.getData", jd, (p) =>
		{
			// Unity's null check is true once the panel is destroyed, so a late reply does
			// nothing.
			if (this != null)
			{
				updataUI();
			}
		});
		// Draws the cached state right away, without waiting for the request.
		updataUI();
	}

	private void updataUI()
	{
		User_activityBank bank = DataPort.activity.userBank;
		if (bank == null)
		{
			return;
		}
		txtDeposit.text = bank.deposit.ToString();
		txtIncome.text = bank.income.ToString();
		// Only indexes present in both arrays get a row; for example, 5 awards and 4 statuses give
		// 4 rows.
		int count = Mathf.Min(bank.awards.Length, bank.status.Length);
		for (int i = 0; i < count; i++)
		{
			if (i >= cells.Count)
			{
				GameObject cell = Instantiate(cellRes);
				cell.transform.SetParent(content, false);
				cells.Add(cell);
			}
			GameObject go = cells[i];
			int index = i;
			go.SetActive(true);
			go.transform.Find("txtTitle").GetComponent<Text>().text = (i + 1).ToString();
			// Bank awards are split on '|' rather than on a comma.
			go.GetComponentInChildren<CellItemList>().setData(bank.awards[i], '|', true, true, true);
			Button btn = go.GetComponentInChildren<Button>();
			btn.interactable = bank.status[i] == "1";
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => getPrize(index));
		}
		for (int i = count; i < cells.Count; i++)
		{
			cells[i].SetActive(false);
		}
	}

	private void getPrize(int index)
	{
		JsonData jd = new JsonData();
		jd["aid"] = AID;
		jd["id"] = index;
		SocketController.api("Activity.getPrize", jd, (p) =>
		{
			if (p != null && p.Keys.Contains("addWards"))
			{
				DataPort.tip.ViewAwardList(p["addWards"].ToString(), null);
			}
			if (this != null)
			{
				updataUI();
			}
		}, true);
	}
}
