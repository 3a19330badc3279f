/*
 * Base for item cells. On the first UpdateUI it creates a CommonCell under itself and hooks that
 * cell's click to the overridable OnClickCommonCell. Every update then rebinds the cell's data and
 * moves it to the first sibling, so it draws behind the other children. An optional mark object
 * can be toggled and read. OnDestroy clears the created cell.
 */
using UnityEngine;

public class DressUpComCell<T> : UIDataController<T>
{     
    [SerializeField]
    GameObject objMark;
    protected CommonCell comCell;
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (comCell == null)
        {
            comCell = CommonCell.Create(transform);            
            comCell.onPointerClick = OnClickCommonCell;
        }

        comCell.Data = new CommonCellData(data, 0);//背包等级为0
        comCell.transform.SetAsFirstSibling();
    }

    public void SetMark(bool mark)
    {
        if (objMark != null) { objMark.SetActive(mark); }
    }

    public bool IsMark()
    {
        return objMark != null ? objMark.activeSelf : false;
    }

    protected void SetGrey(bool grey)
    {
        comCell.setGrey(grey);
    }

    void OnDestroy()
    {
        if (comCell != null)
        {
            comCell.Clear();
        }
    }

    protected virtual void OnClickCommonCell(CommonCell c)
    {
    }    
}
