/*
 * Lists flower record rows, handing each row's records to its cell and routing every cell's give
 * completion to sendFlowerCB, which the record controller sets.
 */
using System;
using UnityEngine;

public class SocialFlowerRecordMiddle : DataListController<SocialFlowerRecordData>
{
    public Action sendFlowerCB;

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        SocialFlowerRecordCell component = cell.GetComponent<SocialFlowerRecordCell>();
        component.SetContent(dataList[i].userSocialFlower, dataList[i].userSocialFlowerLog);
        component.sendFlowerCB = SendFlowerCB;
    }

    private void SendFlowerCB()
    {
        if (sendFlowerCB != null)
        {
            sendFlowerCB();
        }
    }
}
