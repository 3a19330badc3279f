/*
 * Shows a User_gem by wrapping it in CommonCellData for one CommonCell that is created under this
 * transform on the first UpdateUI, reused after that and cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipStoneDataCell : UIViewController<User_gem>
{
    private CommonCell commonCell;

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(transform);
        }
        commonCell.Data = new CommonCellData(Data);
    }

    private void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }

        commonCell = null;
    }
}
