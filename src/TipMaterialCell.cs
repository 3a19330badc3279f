/*
 * One selectable material slot in the grid. The first UpdateUI creates a CommonCell as its first
 * child, and later calls only rebind its data. Tapping that cell advances the tutorial step and
 * raises onAddNum, and the clear button raises onClearNum. SetSelectNumber shows the picked count
 * with the clear button, or hides both at zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class TipMaterialCell : UIDataController<CommonCellData>
{
    public Action<TipMaterialCell> onAddNum, onClearNum;
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private GameObject btnClear;
    CommonCell cCell;
    [SerializeField]
    private Text txt_name;

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (cCell == null) {
            cCell = CommonCell.Create(transform);
            // Moving the cell to first sibling draws it behind the count badge and clear button.
            cCell.transform.SetAsFirstSibling();
            cCell.onPointerClick = OnCommonCellClick;
            cCell.Data = data;
        }
        else
        {
            cCell.Data = data;
        }
    }

    /// <summary>
    /// Zero hides the badge (txtNum's parent) and the clear button; any other value shows both with
    /// the number. SetActive is called only when the state actually changes.
    /// </summary>
    public void SetSelectNumber(int num)
    {
        bool show = false;
        if (num == 0)
        {
            show = false;
        }
        else
        {
            show = true;
            txtNum.text = num.ToString();
        }
        GameObject objNum=txtNum.transform.parent.gameObject;
        if (show != objNum.activeSelf)
        { 
            txtNum.transform.parent.gameObject.SetActive(show);
        }
        if (show != btnClear.activeSelf)
        {
            btnClear.SetActive(show);
        }
    }

    public void SetName(bool value) {
        if (Data != null && txt_name != null)
        {
            txt_name.text = Data.name;
            txt_name.gameObject.SetActive(value);
        } 
    }

    private void OnCommonCellClick(CommonCell c)
    {
        if (onAddNum != null)
        {
            // The tutorial step advances only when someone listens for onAddNum.
            Teach.StepNext();
            onAddNum(this);
        }
    }

    public void OnClearNumButtonClick()
    {
        if (onClearNum != null)
        {
            onClearNum(this);
        }
    }

    void OnDestroy()
    {
        if (cCell != null)
        {
            cCell.Clear();
        }
        onAddNum = null;
        onClearNum = null;
    }
}
