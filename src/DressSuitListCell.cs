/*
 * Row for one dress piece. It shows the piece in its DressComCell and works out a status code from
 * ownership, equip state, VIP level and the pokedex flag. It then shows the matching status
 * object, with a price or VIP text where the status calls for one. The one-key button either opens
 * the piece's detail through DressController or dresses or undresses it through DressUpController.
 * That controller's equipped list also decides the status. The card-draw button only forwards to
 * the callback that DressController assigns.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class DressSuitListCell : UIDataController<Base_dress>
{
    [SerializeField]
    Text txtName;
    [SerializeField]
    Text txtPrice;
    [SerializeField]
    Text txtVip;
    [SerializeField]
    DressComCell[] dressComCells;
    [SerializeField]
    GameObject[] _status;

    /// <summary>
    /// 0 可购买
    /// 1 已拥有
    /// 2 已装备
    /// 3 VIP解锁
    /// 4 图鉴解锁
    /// </summary>
    int curretnStatus = 0;
    bool equiped = false;
    public Action<Base_dress> OnClickGoToCardDrawAct;

    public override void UpdateUI()
    {
        base.UpdateUI();
        txtName.text = data.name;
        dressComCells[0].Data = data;
        // The status must be 0 to 4, because SetStatus uses it as an index into _status.
        curretnStatus = GetSuitActive();
        SetStatus(curretnStatus);

        switch (curretnStatus)
        {
            case 0://可购买
                // The price comes from the base_shop row whose id is the piece's shopId, formatted
                // with N0: group separators and no decimals.
                txtPrice.text = Singleton.Instance.DBH.SelectFirstDB<Base_shop>("base_shop", "id=" + Data.shopId).price.ToString("N0");
                break;
            case 1://已拥有, 未装备
                // equiped is set only for statuses 1 and 2. OnClickOneKeyEquip reads it to choose
                // between undressing and dressing an owned piece.
                equiped = false;               
                break;
            case 2://已拥有，已装备
                equiped = true;              
                break;
            case 3://VIP解锁类型，未拥有
                txtVip.text = Language.Get(30017, new string[] { Data.vip.ToString() }, '#');
                break;
            case 4://图鉴解锁类型，未拥有
                break;
        }
    }

    /// <summary>
    /// The pokedex flag is checked before the VIP gate, and the VIP gate before the plain buy case.
    /// A Data.vip of -1 or less skips the VIP branch. For example, with Data.vip 5 and player VIP
    /// 6, an owned unequipped piece gives 1. With player VIP 4 the result is 3.
    /// </summary>
    int GetSuitActive()
    {
        int retInt = 0;
        bool isHas = DataPort.dress.IsContainDressId(Data.id);
        bool isEquiped = DressUpController.Instance.IsDressEquiped(Data.id);
        int vip = DataPort.user.GetUser().vip;

        bool isVipOpen = Data.vip > -1;
        bool isPokedex = Data.isPokedex == 1;
        if (isPokedex)//图鉴解锁类型
        { if (isHas)
            { if (isEquiped) { retInt = 2; }
                else { retInt = 1; }
            }
            else { retInt = 4; }
        }        
        else if (isVipOpen)//VIP解锁类型
        {
            if (vip >= Data.vip)
            {
                if (isHas)
                {
                    if (isEquiped)
                    {
                        retInt = 2;
                    }
                    else
                    {
                        retInt = 1;
                    }
                }
                else
                {
                    retInt = 3;
                }
            }
            else
            {
                retInt = 3;
            }
        }        
        else if (isHas)
        {
            if (isEquiped)
            {
                retInt = 2;
            }
            else
            {
                retInt = 1;
            }
        }
        else
        {
            retInt = 0;
        }
        return retInt;
    }

    void SetStatus(int value)
    {
        // Every status object is hidden first, so only the one at value is left active.
        foreach (GameObject g in _status)
        {
            g.SetActive(false);
        }
        _status[value].gameObject.SetActive(true);
    }

    public void OnClickOneKeyEquip()
    {
        bool isHas = DataPort.dress.IsContainDressId(Data.id);
        List<Base_dress> bds = null;
        // An unowned piece opens its detail panel through DressController instead of being
        // equipped.
        if (!isHas)//没有 去购买
        {
            DressController.Instance.OnClickDressBase(Data);
        }
        else//一键装备
        {
            if (equiped)//已经装备的 脱下
            {
                bds = new List<Base_dress>();
                bds.Add(Data);
                DressUpController.Instance.OnClickOneKeyUndressSuit(bds);
            }
            else //没装备则装备
            {
                bds = new List<Base_dress>();
                //穿上一套装备
                bds.Add(Data);
                DressUpController.Instance.OnClickOneKeyDressSuit(bds);
            }
        }
        // The tip step advances after every click, whichever branch ran.
        WeakTip.NextStep("XXOOa", false);
    }

    public void OnClickGoToCardDraw()
    {
        if (OnClickGoToCardDrawAct != null)
        {
            OnClickGoToCardDrawAct(Data);
        }
    }

    void OnDestroy()
    {
        OnClickGoToCardDrawAct = null;
    }
}
