using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Monthly sign-in calendar (the daily sign): one ActivCellSignMth per day of the month box
/// (base_sign type 3) and the sign button, which signs the day after the last signed one, today's or
/// a VIP make-up sign, through Sign.signDays {day} as the sign cells do.
/// </summary>
public class ActivityPanelSignMth : MonoBehaviour
{
	[SerializeField]
	private ActivCellSignMth cellRes;
	[SerializeField]
	private Transform content;
	[SerializeField]
	private Button btnSign;
	[SerializeField]
	private Text txtSignNum;

	private List<ActivCellSignMth> cells = new List<ActivCellSignMth>();

	private void Awake()
	{
		cellRes.gameObject.SetActive(false);
		DataPort.sign.onValueChanged += onSignChanged;
	}

	public void setData()
	{
		if (DataPort.sign.data == null)
		{
			return;
		}
		List<Base_sign> list = DataPort.sign.BaseSignMthBox;
		for (int i = 0; i < list.Count; i++)
		{
			if (i >= cells.Count)
			{
				ActivCellSignMth cell = Instantiate(cellRes);
				cell.transform.SetParent(content, false);
				cells.Add(cell);
			}
			cells[i].setData(list[i]);
		}
		for (int i = list.Count; i < cells.Count; i++)
		{
			cells[i].gameObject.SetActive(false);
		}
		if (txtSignNum != null)
		{
			txtSignNum.text = DataPort.sign.data.mthSignNum.ToString();
		}
		btnSign.interactable = canSign();
	}

	/// <summary>
	/// Same rule as the cell's highlight: the next day can be signed when today is not signed yet,
	/// or, when it is, while days are missing and the VIP level has make-up signs left.
	/// </summary>
	private bool canSign()
	{
		User_sign sign = DataPort.sign.data;
		int day = sign.mthSignNum + 1;
		if (sign.GetStatusDaysBuyMth(day) != 0 || day > DataPort.sign.BaseSignMthBox.Count)
		{
			return false;
		}
		System.DateTime curDate = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
		int today = curDate.Year * 10000 + curDate.Month * 100 + curDate.Day;
		if (sign.daysTime < today)
		{
			return true;
		}
		Base_vip vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
		return curDate.Day - sign.mthSignNum > 0 && vip.signNum - sign.signNum > 0;
	}

	public void OnClickSign()
	{
		if (!canSign())
		{
			return;
		}
		JsonData jd = new JsonData();
		jd["day"] = DataPort.sign.data.mthSignNum + 1;
		SocketController.api("Sign.signDays", jd, callback, true);
	}

	private void callback(JsonData p)
	{
		if (p != null && p.Keys.Contains("addWards"))
		{
			DataPort.tip.ViewAwardList(p["addWards"].ToString(), null);
		}
		if (this != null)
		{
			setData();
		}
	}

	private void onSignChanged(User_sign p)
	{
		setData();
	}

	private void OnDestroy()
	{
		DataPort.sign.onValueChanged -= onSignChanged;
	}
}
