/*
 * Lists the pets handed in through the view pipeline for the guild fight, with a count label and a
 * tip text. The static goodNum can raise the shown count, and it resets to -1 when the view is
 * destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildFightGood : GridDataListController<GuildFightUI.GuildFightPetVO>
{
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private Text txtTip;
    internal static int goodNum = -1;

    protected override void Awake()
    {
        // The prefab template gets an x scale of 0 before the base setup, and OnNewCell sets each
        // new cell back to 1.
        prefabCell.transform.SetLocalScaleX(0);
        base.Awake();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();

        object data = GetPinelineData();
        // Only an exact List<GuildFightPetVO> is accepted; any other data, or none, leaves the
        // current list and labels untouched.
        if (data == null || data.GetType() != typeof(List<GuildFightUI.GuildFightPetVO>))
            return;

        dataList = data as List<GuildFightUI.GuildFightPetVO>;
        updataUI();
    }

    protected override void OnNewCell(RectTransform trans, int i)
    {
        trans.SetLocalScaleX(1);
    }

    protected override void OnUpdateCell(RectTransform trans, int i)
    {
        GuildFightUI.GuidlFightGoodCell cell;
        // A null transform gets a fresh instance from the prefab, scaled back to 1 on x.
        if (trans == null)
        {
            trans = Instantiate(prefabCell).gameObject.GetComponent<RectTransform>();
            trans.SetLocalScaleX(1);
            cell = trans.gameObject.GetComponent<GuildFightUI.GuidlFightGoodCell>();
        }
        else
        {
            cell = trans.gameObject.GetComponent<GuildFightUI.GuidlFightGoodCell>();
        }

        cell.setData(dataList[i]);
    }

    public void updataUI()
    {
        if (dataList == null || dataList.Count == 0)
        {
            txtNum.text = "x0";
            txtTip.text = Language.Get(23225);
        }
        else
        {
            txtTip.text = Language.Get(23226);
            // The label shows the larger of goodNum and the list size, with -1 meaning unset. With
            // 3 pets, a goodNum of 5 shows "x5", while a goodNum of 2 or -1 shows "x3".
            if (goodNum == -1 || goodNum < dataList.Count)
                txtNum.text = "x" + dataList.Count;
            else
                txtNum.text = "x" + goodNum;
            Reload();
        }
    }

    public void onClickClose()
    {
        MainController.CloseUI("GuildFightGood", false);
    }

    void OnDestroy()
    {
        goodNum = -1;
    }
}
