using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A panel listing dataList in tbView, one prefabCell copy a row. Cells are made on demand and
/// reused; OnNewCell runs for a new copy, OnUpdateCell on every bind.
/// </summary>
public class GridDataListController<T> : UIViewController
{
    public List<T> dataList = new List<T>();
    public TableView tbView;
    public RectTransform prefabCell;

    public float cellHeight = 100f;
    /// <summary>
    /// Width of one grid column; 0 keeps the prefab's width.
    /// </summary>
    public float columnWdith = 0f;

    protected override void Awake()
    {
        base.Awake();
        tbView.delegateNumberOfCells = t => { return dataList.Count; };
        tbView.delegateSizeOfIndex = (t, i) => { return cellHeight; };
        tbView.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform cell = t.DequeueReusabelCell(i);
            if (cell == null)
            {
                cell = Instantiate(prefabCell);
                cell.gameObject.SetActive(true);
                OnNewCell(cell, i);
            }
            if (columnWdith > 0)
            {
                cell.sizeDelta = new Vector2(columnWdith, cell.sizeDelta.y);
            }
            OnUpdateCell(cell, i);
            return cell;
        };
    }

    protected virtual void OnNewCell(RectTransform cell, int i)
    {
    }

    protected virtual void OnUpdateCell(RectTransform cell, int i)
    {
    }

    public virtual void Reload()
    {
        tbView.ReloadData(TableView.State.Retain);
    }

    public virtual void ReloadToTop()
    {
        tbView.ReloadData(TableView.State.Top);
    }

    public virtual void ReloadToTopWithAnimation()
    {
        tbView.ReloadData(TableView.State.TopWithAnimation);
    }
}
