/*
 * Fills each seed shop grid cell by handing its Base_item to FarmSeedsShopCell.setCreate.
 */
using UnityEngine;

public class FarmSeedsShop : GridDataListController<Base_item> {

    private Transform thisT;

    protected override void Awake()
    {
        base.Awake();
        thisT = transform;
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FarmSeedsShopCell _fsc = cell.GetComponent<FarmSeedsShopCell>();
        _fsc.setCreate(dataList[i]);
    }
}
