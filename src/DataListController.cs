/*
 * A base controller for a scrolling list: it wires a TableView once, reporting dataList.Count rows
 * of a fixed cellHeight and supplying row views. A row reuses a dequeued cell when there is one;
 * otherwise it instantiates prefabCell and calls OnNewCell once. OnUpdateCell then runs for every
 * row shown, so subclasses bind each row's data there.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataListController<T> : UIViewController 
{
	public List<T> dataList;
	public TableView tbView;
    public RectTransform prefabCell;

    protected bool isSetTableView = false;

	public float cellHeight =100f;

	protected override void Awake ()
	{
		base.Awake ();
        SetTableView();
	}

    protected virtual void SetTableView()
    {
        if (!isSetTableView)
        {
            // The delegates read dataList and cellHeight when they are called, so dataList must be
            // set before the table asks for rows, and both can change before a Reload.
            tbView.delegateNumberOfCells = t => { return dataList.Count; };
            tbView.delegateSizeOfIndex = (t, i) => { return cellHeight; };
            tbView.delegateTransformOfIndex = (t, i) =>
            {
                RectTransform cell = t.DequeueReusabelCell(i);
                if (cell == null)
                {
                    cell = Instantiate(prefabCell);
                    OnNewCell(cell, i);
                }
                OnUpdateCell(cell, i);
                return cell;
            };
            isSetTableView = true;
        }
    }
    /// <summary>
    /// 新建cell时
    /// </summary>
    /// <param name="cell">实例化的cell预制件</param>
    /// <param name="i">大概没用的参数，应该值新覆盖前没用的cell占用过的id</param>
    protected virtual void OnNewCell(RectTransform cell, int i)
    {

    }
    /// <summary>
    /// 刷新cell时
    /// </summary>
    /// <param name="cell">实例化的cell预制件</param>
    /// <param name="i">表明这是第几个cell的id，对应的是dataList的id</param>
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
