/*
 * Builds the timed-reward list. setData loads the activity row from the local database once and
 * then redraws. updataUI mirrors the user's status array into pooled rows cloned from a hidden
 * template. A row's button is enabled only inside its slot's time window and while its status is
 * "0" or "3". A click sends a getPrize request; the reply shows the awards and redraws the list.
 * Rows are reused on every redraw, and surplus rows are hidden, never destroyed.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Timed reward tab of the Activity window (base activity 8): one row per slot of the activity's
/// property, claimable inside the slot's time window while its status is "0" or "3".
/// </summary>
public class ActivityPanelAction : MonoBehaviour
{
	private const int AID = 8;

	/// <summary>
	/// Row template: a Text child "txtTitle", a CellItemList and a Button.
	/// </summary>
	[SerializeField]
	private GameObject cellRes;
	[SerializeField]
	private Transform content;

	private List<GameObject> cells = new List<GameObject>();
	private Base_activity baseData;

	private void Awake()
	{
		cellRes.SetActive(false);
	}

	public void setData()
	{
		if (baseData == null)
		{
			baseData = Singleton.Instance.DBH.SelectFirstDB<Base_activity>("base_activity", "id = " + AID, "");
		}
		updataUI();
	}

	private void updataUI()
	{
		User_activityAction user = DataPort.activity.userActivityAction;
		if (user == null || baseData == null)
		{
			return;
		}
		JsonData pro = baseData.propertyDataSeven;
		long curTime = Func.GetServerUnixTimestamp();
		// There is one row per status entry, so every index i needs a matching slot key in the
		// property data.
		for (int i = 0; i < user.status.Length; i++)
		{
			if (i >= cells.Count)
			{
				GameObject cell = Instantiate(cellRes);
				cell.transform.SetParent(content, false);
				cells.Add(cell);
			}
			GameObject go = cells[i];
			// A copy of i, so each listener captures its own row index rather than the loop
			// variable's final value.
			int index = i;
			// Slots are keyed by their index as a string: row 0 reads pro["0"], row 1 reads
			// pro["1"].
			JsonData slot = pro[i + ""];
			// Both bounds add the slot's offset to curTime. The comparison below is strict, so a
			// time equal to either bound counts as outside the window.
			long sTime = int.Parse(slot["timeS"].ToString()) + curTime;
			long eTime = int.Parse(slot["timeE"].ToString()) + curTime;
			bool inTime = Singleton.Instance.curServerTime > sTime && Singleton.Instance.curServerTime < eTime;
			// Clones of the hidden template start inactive, so each used row is switched on here.
			go.SetActive(true);
			go.transform.Find("txtTitle").GetComponent<Text>().text = (i + 1).ToString();
			if (slot.Keys.Contains("prize"))
			{
				go.GetComponentInChildren<CellItemList>().setData(slot["prize"].ToString(), ',', true, true, true);
			}
			Button btn = go.GetComponentInChildren<Button>();
			btn.interactable = inTime && (user.status[i] == "0" || user.status[i] == "3");
			// Clearing first stops a reused row from stacking one more listener on every redraw.
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => getPrize(index));
		}
		for (int i = user.status.Length; i < cells.Count; i++)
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
			// The panel may be destroyed before the reply arrives; Unity's null check on a
			// destroyed object skips the redraw.
			if (this != null)
			{
				updataUI();
			}
		}, true);
	}
}
