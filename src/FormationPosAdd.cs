/*
 * List of formation position slots. It sizes its background from the slot count and passes a slot
 * click up through callBack.
 */
using UnityEngine;
using LitJson;
using DarkTonic.MasterAudio;
using System;

public class FormationPosAdd : DataListController<FormationAddPosOBJ>
{
    [SerializeField]
    private RectTransform rectBg;

    [SerializeField]
    private float[] rectBgWith;

    public Action<FormationAddPosOBJ> callBack;

    /// <summary>
    /// Only the width changes, and the height is kept. A count of 2 or more uses rectBgWith[1], and
    /// anything lower uses rectBgWith[0], so the array needs two entries.
    /// </summary>
    public void SetData(int num)
    {
        if (num >= 2)
        {
            rectBg.SetSize(rectBgWith[1], rectBg.rect.height);
        }
        else
        {
            rectBg.SetSize(rectBgWith[0], rectBg.rect.height);
        }

    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FormationPosAddCell r = cell.GetComponent<FormationPosAddCell>();
        // Handlers are attached once per reused cell.
        if (r.callBack == null)
        {
            r.callBack = OnClickFormation;
        }

        r.setData(dataList[i]);
    }

    private void OnClickFormation(FormationAddPosOBJ arg1)
    {
        if (callBack != null)
        {
            callBack(arg1);
        }
    }
}
