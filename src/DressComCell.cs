/*
 * Cell for one dress piece. Clicking it runs the base click handling and then sends its Data to
 * DressController.Instance.OnClickDressBase. ActiveLongPress builds a brief tip from the piece's
 * name and its parsed properties, and adds one more line when the player owns the piece. Releasing
 * the pointer, or moving it off the cell, cancels a pending ActiveLongPress invoke and hides that
 * tip.
 */
using UnityEngine;

public class DressComCell : DressUpComCell<Base_dress>
{
    bool cancelClick;

    public override void UpdateUI()
    {
        base.UpdateUI();
        // The handler is assigned only while the slot is empty, so later refreshes keep a handler
        // that is already set.
        if (comCell.onPointerDown == null)
        {
            comCell.onPointerDown = OnPointerDownCommonCell;
        }
    }

    protected override void OnClickCommonCell(CommonCell c)
    {
        base.OnClickCommonCell(c);
        DressController.Instance.OnClickDressBase(Data);
    }

    //长按显示部件属性
    void ActiveLongPress()
    {
        cancelClick = true;
        string desc = Language.Get(30001, null, '#');
        Property prop = new Property();
        prop.InitValueFromJson(data.property, string.Empty, false, false);
        // The properties parsed from the piece's JSON property string are added as one line, with
        // two spaces between entries.
        desc += StringExtensions.ToString(prop.ToStringArray(":", false), "  ");
        desc += DataPort.dress.IsContainDressId(data.id) ? Language.Get(30002, null, '#') : string.Empty;
        DataPort.tip.ViewBriefShow(new TipBriefVO(data.name, desc, transform.position));
    }

    void OnPointerDownCommonCell(CommonCell c)
    {
    }

    void OnPointerUpCommonCell(CommonCell c)
    {
        // IsInvoking and CancelInvoke find the method by its name string, so renaming
        // ActiveLongPress stops this cancel without any compile error.
        if (IsInvoking("ActiveLongPress"))
        {
            CancelInvoke("ActiveLongPress");
        }
        DataPort.tip.ViewBriefHide();
    }

    void OnPointerExitCommonCell(CommonCell c)
    {
        if (IsInvoking("ActiveLongPress"))
        {
            CancelInvoke("ActiveLongPress");
        }
        DataPort.tip.ViewBriefHide();
    }
}
