/*
 * Builds the bond list for one pet and feeds it to a data-list view. SetData hides the view and
 * stops when isShow is false. Otherwise it makes one entry per FetterData item with property
 * values scaled by 100, appends the restraint entry if there is one, sorts by sortId then
 * fetterId, and reloads from the top. OnUpdateCell hands each entry and the same pet to its cell.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 宠物 收集
/// </summary>
public class HeroPetFetterController : DataListController<HeroPetFetterData>
{
	private User_pet userPet;

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        HeroPetFetterCell fetterCell = cell.GetComponent<HeroPetFetterCell>();

        fetterCell.SetContent(dataList[i], userPet);
    }

    public void SetData(User_pet _userPet, bool isShow)
    {
        this.gameObject.SetActive(isShow);
        if (!isShow)
            return;
        userPet = _userPet;
        List<HeroPetFetterData> _dataList = new List<HeroPetFetterData>();
        for (int i = 0, length = userPet.FetterData.Count; i < length; i++)
        {
            // A new entry per bond, with property and propertyNext multiplied by 100; a null
            // propertyNext stays null.
            HeroPetFetterData data = new HeroPetFetterData()
            {
                baseFetters = userPet.FetterData[i].baseFetters,
                sortId = userPet.FetterData[i].sortId,
                status = userPet.FetterData[i].status,
                type = userPet.FetterData[i].type,
                heros = userPet.FetterData[i].heros,
                property = userPet.FetterData[i].property * 100,
                propertyNext = userPet.FetterData[i].propertyNext!=null?userPet.FetterData[i].propertyNext*100:null,
                name = userPet.FetterData[i].name,
                info = userPet.FetterData[i].info,
                lv = userPet.FetterData[i].lv,
                lvup = userPet.FetterData[i].lvup,
                fetterId = userPet.FetterData[i].fetterId,
            };
            _dataList.Add(data);
        }

        // The restraint entry is added unscaled and sorted together with the rest.
        if (userPet.FetterRestraintData != null)
        {
            _dataList.Add(userPet.FetterRestraintData);
        }

        // For example, (sortId, fetterId) pairs (2,5), (1,9), (1,3) end up ordered (1,3), (1,9),
        // (2,5).
        _dataList.Sort((x, y) =>
        {
            if (x.sortId == y.sortId)
            {
                return x.fetterId.CompareTo(y.fetterId);
            }
            return x.sortId.CompareTo(y.sortId);
        });

        this.dataList = _dataList;
        ReloadToTop();
    }

    private void OnDestroy()
    {
    }
}
