/*
 * Grid of the dress pieces for the selected part. Each show refilters the catalogue for the role
 * and reloads the grid. Each row cell gets a Base_dress and a callback that opens the card-draw
 * UI. A piece click fills the detail panel and activates it. Awake sets the static Instance, and
 * OnDestroy clears it and raises OnDressDestroy with true.
 */
using UnityEngine;
using System;

public class DressController : GridDataListController<Base_dress>
{
    public DressDetailController dressDetailController;
    protected User_pet role;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        role = DataPort.user.Role;
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        GetData();
        Reload();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    public virtual void GetData()
    {
        int career = role.BasePet.career;
        // A piece is kept when its part equals currentPage, isOpen is 1 and its career is 0 or the
        // role's career. For example, a role of career 2 keeps pieces of career 0 or 2 and drops
        // those of career 3.
        dataList = DataPort.dress.ListBaseDress.FindAll(d =>( d.part == currentPage) && (d.isOpen == 1) && (d.career == 0 || d.career == career));
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        DressSuitListCell pdc = cell.GetComponent<DressSuitListCell>();
        pdc.Data = dataList[i];
        pdc.OnClickGoToCardDrawAct = OnClickGoToCardDraw;
    }

    public void OnClickGoToCardDraw(Base_dress dr)
    {
        // The card-draw UI opens only when CommonAPI.IsHas returns false for this handler.
        if (!CommonAPI.IsHas(GoToCardDraw, null))
        {
            GoToCardDraw(null);
        }
    }

    void GoToCardDraw(object obj)
    {
        MainController.OpenUI("ChouCardV2", null, DrawHeroCardV2.Type_Card);
    }

    public void OnClickDressBase(Base_dress d)
    {
        dressDetailController.Data = d;
        dressDetailController.gameObject.SetActive(true);
    }
    public void OnClickDressComCell(DressComCell c)
    {
        dressDetailController.Data = c.Data;
        dressDetailController.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        Instance = null;
        if (OnDressDestroy != null)
        {
            OnDressDestroy(true);
        }
    }

    public static DressController Instance = null;

    public int currentPage;
    public Action<bool> OnDressDestroy;
}
