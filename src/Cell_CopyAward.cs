/*
 * Lists a copy's award icons in a TableView. setData splits vo.dataBase.awardShow on commas into
 * listIcoStrItem and reloads the table, and the delegates installed in Awake count, size and fill
 * rows from that list. A new row clones cellParent and gets a CommonCell; a recycled row only has
 * its CommonCell's Data replaced.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copy列表界面单元
/// </summary>
public class Cell_CopyAward : MonoBehaviour
{
    [SerializeField]
    TableView itemView;
    [SerializeField]
    GameObject cellParent;

    List<string> listIcoStrItem;

    Vo_CellCopy vo;
    /// <summary>
    /// Every CommonCell created for a new row, cleared in OnDestroy.
    /// </summary>
    List<CommonCell> commList = new List<CommonCell>();
    #region
    static TableView.SizeOfIndex cei;
    #endregion

    void Awake()
    {
        updataItemView();
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_vo"></param>
    public void setData(Vo_CellCopy _vo)
    {
        vo = _vo;

        listIcoStrItem = new List<string>();
        string[] strIcoItem = vo.dataBase.awardShow.ToArray(',', true, true);
        for (int i = 0; i < strIcoItem.Length; i++)
        {
            listIcoStrItem.Add(strIcoItem[i]);
        }

        UpdateUI();

    }

    void updataItemView()
    {
        itemView.delegateNumberOfCells = delegate (TableView t)
        {
            // Read only when the table asks, so listIcoStrItem must be filled first; UpdateUI
            // reloads only once vo is set.
            return listIcoStrItem.Count;
        };

        itemView.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            // Every row has the fixed size 140.
            return 140;
        };
        itemView.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            RectTransform trans = t.DequeueReusabelCell(i) as RectTransform;
            GameObject g;
            if (trans == null)
            {
                g = (GameObject)GameObject.Instantiate(cellParent);
                CommonCell cell = CommonCell.Create(g.transform, listIcoStrItem[i]);
                commList.Add(cell);
                trans = g.GetComponent<RectTransform>();
            }
            else
            {
                g = trans.gameObject;
                g.GetComponentInChildren<CommonCell>().Data = new CommonCellData(listIcoStrItem[i]);
            }
            return trans;
        };
    }

    void UpdateUI()
    {
        if (vo != null)
        {
            itemView.ReloadData();
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < commList.Count; i++)
        {
            commList[i].Clear();
        }
        commList.Clear();
    }
}
