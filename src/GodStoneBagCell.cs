/*
 * Keeps one CommonCell under this object's transform. The cell is created on the first setData and
 * reused after that, and OnDestroy clears it.
 */
using UnityEngine;
using UnityEngine.UI;


public class GodStoneBagCell : MonoBehaviour
{
    private CommonCell commonCell;
    private object data;

    public GodStoneBagCell()
    {

    }

    public void setData(CommonCellData _data)
    {
        // The cell is built only once, so later calls just replace its Data.
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(transform);
        }
        commonCell.Data = _data;
    }

    public CommonCell CommomCell
    {
        get { return commonCell; }
    }

    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
        data = null;
    }
}
