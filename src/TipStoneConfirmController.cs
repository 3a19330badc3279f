/*
 * Confirmation dialog that lists gems in a TableView. setView, called from Awake, connects the
 * table's cell count, fixed 130-unit row size and cell factory to Data.gemData, and UpdateUI
 * reloads the table. OnClickConfirm runs the caller's OnConfirm callback, then closes the
 * "TipStoneConfirm" view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipStoneConfirmController : UIViewController<TipStoneConfirmVo>
{
    [SerializeField] TableView tableView;
    List<User_gem> listData;
    [SerializeField] GameObject cellRes;
    protected override void Awake()
    {
        base.Awake();
        
        setView();
    }

    void setView()
    {
        // The delegates read Data when the table calls them, so they use the data that was set
        // before UpdateUI reloads.
        tableView.delegateNumberOfCells = delegate (TableView t)
         {
             return Data.gemData.Count;
         };

        tableView.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            return 130;
        };
        tableView.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            // A dequeued cell is reused when one is available, and otherwise a new one is created
            // from cellRes; in both cases it then gets row i's gem.
            RectTransform info = t.DequeueReusabelCell(i);
            EquipStoneDataCell dataCell = null;
            if (info == null)
            {
                GameObject tempObject = Instantiate(cellRes) as GameObject;
                dataCell = tempObject.GetComponent<EquipStoneDataCell>();
                info = dataCell.GetComponent<RectTransform>();
            }
            else
            {
                dataCell = info.GetComponent<EquipStoneDataCell>();
            }
            dataCell.Data = Data.gemData[i];
            return info;
        };

    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        tableView.ReloadData(-2);

    }
    private static TableView.SizeOfIndex cxv;

    public void OnClickConfirm()
    {
        // The callback runs before the view closes, and a null OnConfirm only closes the view.
        if (Data.OnConfirm != null)
        {
            Data.OnConfirm();
        }
        MainController.CloseUI("TipStoneConfirm",false);
    }
}
