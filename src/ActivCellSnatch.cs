/*
 * Shows one snatch-activity entry. setData stores the base record, then refreshes the award cell,
 * price, period/progress text and fill bar from the user's record for that id. OnClickBuy checks
 * VIP level and spar balance before sending a buy request, and its reply shows a tip when it holds
 * a user record. The award cell is reused across refreshes and cleared on destroy.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivCellSnatch : MonoBehaviour
{
	[SerializeField] private LanguageLabel txt_title;
	[SerializeField] private LanguageLabel txt_info;
	[SerializeField] private Transform awardParent;
	[SerializeField] private UISliderController slide;
	[SerializeField] private Text txt_money;

	private Base_activitySnatch dataBase;
	private User_activitySnatch dataUser;
	private CommonCell cell;

	/// <summary>
	/// Static counters shared by every instance; they are only printed as request and reply counts.
	/// </summary>
	private static int snum = 0;
	private static int bnum;
	private static Action akx;

	private void Start()
	{

	}

	public void setData(Base_activitySnatch _dataBase)
	{
		dataBase = _dataBase;
		updataUI();
	}

	private void updataUI()
	{
		dataUser = DataPort.activitySnatch.GetDataBuyID(dataBase.id);

		txt_money.text = dataBase.price.ToString("N0");
		if (cell)
		{
			cell.Data = new CommonCellData(dataBase.award);
		}
		else
		{
			cell = CommonCell.Create(awardParent, dataBase.award);
		}
		txt_title.text = cell.Data.name;

		float pf = 0;

		if (dataUser == null)
		{
			// With no user record the text shows period 1 and 0 percent, and the bar stays empty.
			txt_info.text = Language.Get(17026, new[] { "1", "0" });
		}
		else
		{
			// Float casts avoid integer division, and the result is capped at 1; e.g. num 25 with
			// max 50 gives 0.5 and the text "50".
			pf = (float)(dataUser.num ) / (float) dataBase.max;
			pf = pf > 1 ? 1 : pf;
			txt_info.text = Language.Get(17026, new []{dataUser.period.ToString(),((int)(pf * 100)).ToString()});
		}
		slide.fillAmount = pf;
		
	}

	public void OnClickBuy()
	{
		if (dataBase.vip > DataPort.user.data.vip)
		{
			DataPort.tip.ViewSys(Language.Get(17027, new []{dataBase.vip.ToString() }), false);
			return;
		}
		if (dataBase.price > DataPort.user.data.spar) {
			DataPort.tip.ViewAnswerGo (Language.Get (8), Language.Get (4), delegate {
				MainController.OpenUI ("Charge");
			});
			return;
		}
		JsonData upData = new JsonData ();
		// Sends the user record's snid when one exists, otherwise the base id.
		if (dataUser != null)
			upData ["snid"] = dataUser.snid;
		else
			upData ["snid"] = dataBase.id;

		snum++;
		print("一元夺宝请求次数"+snum);

		SocketController.api ("Activity_snatch.Buy", upData,callback);
	}

	private void callback(JsonData p)
	{
		bnum++;
		print("一元夺宝返回次数----"+bnum);
		if (p != null && p.Keys.Contains("user_activity_snatch"))
		{
			DataPort.tip.ViewSys(Language.Get(17), false);	
		}
	}

	private void OnDestroy()
	{
		if (cell)
		{
			cell.Clear();
		}
		cell = null;
	}
}
