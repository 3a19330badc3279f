/*
 * Draws one snatch row: the award, the price and the round's fill progress. Buying sends Plan.Buy
 * with the plan and row ids once the player meets the VIP level and has enough spar. The award
 * cell is created on the first draw and reused afterwards by swapping its data. snum and bnum are
 * static counters shared by every cell and are only printed.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class PlanCellSnatch : MonoBehaviour
{
    [SerializeField]
	LanguageLabel txt_title;
    [SerializeField]
	LanguageLabel txt_info;
    [SerializeField]
    Transform awardParent;
    [SerializeField]
    UISliderController slide;
    [SerializeField]
    Text txt_money;

    Base_planSnatch dataBase;
    User_Plan_Snatch dataUser;
    CommonCell cell;
    Base_plan _bp;
	// Use this for initialization
	void Start () 
	{
	
	}

    public void setData(Base_planSnatch _dataBase, Base_plan bp)
    {
        dataBase = _dataBase;
        _bp = bp;
        updataUI();
    }
    static int snum = 0;
    void updataUI()
    {
        dataUser = DataPort.activityYY.planSnatch.GetDataBuyID(_bp.id, dataBase.id);
       
        txt_money.text = dataBase.price.ToString("N0");
        // Reuses the existing award cell by replacing its data instead of creating another.
        if (cell)
        {
            cell.Data = new CommonCellData(dataBase.award, 0);
        }
        else
            cell = CommonCell.Create(awardParent, dataBase.award);

        txt_title.text = cell.Data.name;

        float slidevalue = 0;
        if (dataUser == null)
            txt_info.text = Language.Get(48035);
        else
        {
            // Fill ratio, e.g. num 30 of max 50 gives 0.6 and "60"; it is capped at 1. With no
            // user data the bar stays at 0 and text 48035 is shown.
            slidevalue = 1f * dataUser.num / dataBase.max;
            slidevalue = slidevalue > 1 ? 1 : slidevalue;
            string value = ((int )(slidevalue * 100)).ToString();
            txt_info.text = Language.Get(48036, new string[] { dataUser.period.ToString(), value });
        }
        slide.fillAmount = slidevalue;

    }


    public void OnClickBuy()
    {
        // VIP level is checked before spar, so a player short on both sees the VIP message.
        if (dataBase.vip > DataPort.user.data.vip)
        {
            DataPort.tip.ViewSys(Language.Get(48037, new string[] { dataBase.vip.ToString() }), false);
            return;
        }
        if (dataBase.price > DataPort.user.data.spar)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8),
                  Language.Get(4), delegate
                  {
                MainController.OpenUI("Charge");
            }, null);
            return;
        }
        JsonData sendData = new JsonData();
        sendData ["pid"] = _bp.id;
		sendData ["snid"] = dataBase.id;
        snum++;
        print("一元夺宝请求次数" + snum);
        SocketController.api ("Plan.Buy",sendData,callback,true);
    }
    static int bnum;
	void callback(JsonData p)
	{
        bnum++;
        print("一元夺宝返回次数----" + bnum);
        // The success message appears only when the reply holds user_plan_snatch.
        if (p != null && p.Keys.Contains("user_plan_snatch"))
        {
            DataPort.tip.ViewSys(Language.Get(48038), false);
        }

	}
    void OnDestroy()
    {
        if(cell)
        {
        cell.Clear();
        }
        cell = null;
    }
}
