/*
 * Shows one cost entry from a material string as an icon cell with an owned/needed count. UpdateUI
 * parses the string into cell data and keeps the needed amount. It then replaces the cell's count
 * with what the player owns, either bag items or a pet's cards. UpdateUITextNum then sets the
 * count text and isNumEnough. The cell is created once and cleared on destroy.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class MaterialExpend : UIDataController<string>
{
    public Text txtNum;
    private CommonCell cCell;
    /// <summary>
    /// True when the owned count covers the needed one; it is set again on every refresh.
    /// </summary>
    public bool isNumEnough;
    /// <summary>
    /// Needed amount, captured before the cell's count is overwritten with the owned amount.
    /// </summary>
    private int needNum;

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (this.cCell == null)
        {
            this.cCell = CommonCell.Create(base.transform);
        }
        // The needed amount has to be read here, before data.num is reused for the owned count.
        CommonCellData data = new CommonCellData(base.data, 0);
        this.needNum = data.num;
        if (data.originData.GetType() == typeof(Base_item))
        {
            Base_item item = (Base_item) data.originData;
            User_item item2 = DataPort.item.GetUserBag(item.id);
            if (item2 == null)
            {
                this.isNumEnough = false;
                this.txtNum.text = "<color=red>0</color>/" + this.needNum;
                // When nothing is owned the count is 0, and UpdateUITextNum then writes the same
                // red text again.
                data.num = 0;
            }
            else
            {
                data.num = item2.num;
            }
        }
        else if (data.originData.GetType() == typeof(Base_pet))
        {
            if (data.strType == "pf")
            {
                // Replaces any earlier handler, so repeated refreshes of a "pf" cell keep one
                // click handler.
                this.cCell.onPointerClick -= new Action<CommonCell>(this.onClickPF);
                this.cCell.onPointerClick += new Action<CommonCell>(this.onClickPF);
            }
            User_pet up = DataPort.pet.GetUserPetPID(((Base_pet) data.originData).id);
            if (up == null)
            {
                this.isNumEnough = false;
                this.txtNum.text = "<color=red>0</color>/" + this.needNum;
                data.num = 0;
            }
            else
            {
                data.num = up.card;
            }
        }
        this.cCell.Data = data;
        this.UpdateUITextNum();
    }

    private void onClickPF(CommonCell obj)
    {
        // At click time the cell's num holds the owned card count, not the needed one.
        string id = "pf_" + (obj.Data.originData as Base_pet).id + ":" + obj.Data.num;
        DataPort.tip.ShowTipAll(id);
    }

    private void UpdateUITextNum()
    {
        // For example, needing 5 with 3 owned gives a red "3/5" and false, while 5 owned gives
        // "5/5" and true, because an equal count is enough.
        if (this.needNum > this.cCell.Data.num)
        {
            this.isNumEnough = false;
            this.txtNum.text = "<color=red>" + this.cCell.Data.num + "</color>/" + this.needNum;
        }
        else
        {
            this.isNumEnough = true;
            this.txtNum.text = this.cCell.Data.num + "/" + this.needNum;
        }
    }

    private void OnDestroy()
    {
        if (this.cCell != null)
        {
            // The click handler is attached only to "pf" cells, so only those need it removed.
            if (this.cCell.Data.strType == "pf")
            {
                this.cCell.onPointerClick -= new Action<CommonCell>(this.onClickPF);
            }
            this.cCell.Clear();
        }
    }
}
