/*
 * CopyFriendList_VO turns a JSON array into CellFriendVo entries, and Panel_CopyFriendList shows
 * them in a grid. OnBeforeEnter reads the VO that was stored under "CopyFriendList", uses its list
 * as the grid data and preselects the first entry. Each cell gets eventSelect as its callback,
 * which clears the other selections and reloads, so at most one stays selected.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 好友出现界面数据
/// </summary>
public class CopyFriendList_VO
{
    public Vo_CellCopy copyVo;

    public List<CellFriendVo> listCellVo = new List<CellFriendVo>();

    public LitJson.JsonData objList;

    public CopyFriendList_VO(Vo_CellCopy _copyVo, LitJson.JsonData _objList)
    {
        listCellVo.Clear();
        copyVo = _copyVo;
        objList = _objList;
        // A JSON value that is not an array leaves listCellVo empty.
        if (objList.IsArray)
        {
            for (int i = 0; i < objList.Count; i++)
            {
                listCellVo.Add(new CellFriendVo(objList[i]));
            }
        }
    }
}

public class Panel_CopyFriendList : GridDataListController<CellFriendVo>
{
    private CopyFriendList_VO Vo;

    protected override void Awake()
    {
        // The template is hidden before the base class sets up. OnNewCell reactivates each copy.
        prefabCell.gameObject.SetActive(false);
        base.Awake();
    }

    void Start()
    {
        Reload();
    }

    public void OnBeforeEnter()
    {
        object o = UIViewPipeline.Get("CopyFriendList");
        if (o == null)
        {
            return;
        }

        Vo = o as CopyFriendList_VO;
        // dataList is the VO's own list, so selection flags are written into the VO.
        dataList = Vo.listCellVo;
        // The first friend is selected by default. An empty list selects nothing.
        if (dataList.Count > 0)
        {
            dataList[0].isSelect = true;
        }
    }

    protected override void OnNewCell(RectTransform cell, int i)
    {
        cell.gameObject.SetActive(true);
    }


    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        Cell_CopyFriend script = cell.GetComponent<Cell_CopyFriend>();
        script.setData(dataList[i], eventSelect);
    }

    /// <summary>
    /// The cell has already set the flag on _vo. This loop clears every other selected entry, then
    /// Reload redraws the grid.
    /// </summary>
    void eventSelect(CellFriendVo _vo)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].isSelect && dataList[i] != _vo)
            {
                dataList[i].isSelect = false;
            }
        }
        Reload();
    }


    public void OnBeforeOut()
    {

    }

    public void OnAfterEnter()
    {
        
    }

    void updataUI()
    {
        
    }

    public void onClickClose()
    {
        // The ready-fight panel's heroes are shown again before this view closes.
        Panel_ReadyFight.single.setHeroVisible(true);
        MainController.CloseUIToView("CopyFriendList");
    }

    public void onClickFight()
    {
        
    }

    void OnDestroy()
    {
        
    }
}
