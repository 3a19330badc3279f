using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Accumulated recharge (or spending) tab of the Activity window: base activity 1 (or 2), one row
/// per base_activity_sum tier with its awards, the progress towards it and a claim button that is
/// on once the sum reaches the tier and the tier is not claimed yet.
/// </summary>
public class ActivityPanelSum : MonoBehaviour
{
	[SerializeField]
	private Text txtSum;
	/// <summary>
	/// Row template: a Text child "txtTitle", a CellItemList, a UISliderController and a Button.
	/// </summary>
	[SerializeField]
	private GameObject cellRes;
	[SerializeField]
	private Transform content;

	private List<GameObject> cells = new List<GameObject>();
	private bool isRech = true;

	private void Awake()
	{
		cellRes.SetActive(false);
		DataPort.activity.onValueChanged += onActivityChanged;
	}

	public void setData(bool _isRech)
	{
		isRech = _isRech;
		updataUI();
	}

	private int aid
	{
		get { return isRech ? 1 : 2; }
	}

	private void updataUI()
	{
		User_activity user = DataPort.activity.GetDataBuyType(isRech);
		int sum = user == null ? 0 : user.sum;
		txtSum.text = sum.ToString();
		List<Base_activitySum> list = Singleton.Instance.DBH.SelectDB<Base_activitySum>("base_activity_sum", "aid=" + aid, "");
		for (int i = 0; i < list.Count; i++)
		{
			if (i >= cells.Count)
			{
				GameObject cell = Instantiate(cellRes);
				cell.transform.SetParent(content, false);
				cells.Add(cell);
			}
			GameObject go = cells[i];
			Base_activitySum tier = list[i];
			go.SetActive(true);
			go.transform.Find("txtTitle").GetComponent<Text>().text = tier.sum.ToString();
			go.GetComponentInChildren<CellItemList>().setData(tier.awards, ',', true, true, true);
			float p = tier.sum > 0 ? sum / (float)tier.sum : 1;
			go.GetComponentInChildren<UISliderController>().fillAmount = p > 1 ? 1 : p;
			bool got = user != null && user.isGet(tier.id);
			Button btn = go.GetComponentInChildren<Button>();
			btn.interactable = !got && sum >= tier.sum;
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => getPrize(tier.id));
		}
		for (int i = list.Count; i < cells.Count; i++)
		{
			cells[i].SetActive(false);
		}
	}

	private void getPrize(int id)
	{
		JsonData jd = new JsonData();
		jd["aid"] = aid;
		jd["id"] = id;
		SocketController.api("Activity.getPrize", jd, callback, true);
	}

	private void callback(JsonData p)
	{
		if (p != null && p.Keys.Contains("addWards"))
		{
			DataPort.tip.ViewAwardList(p["addWards"].ToString(), null);
		}
	}

	private void onActivityChanged(User_activity p)
	{
		updataUI();
	}

	private void OnDestroy()
	{
		DataPort.activity.onValueChanged -= onActivityChanged;
	}
}
