using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tip a hatched mount egg shows: the mount that came out of it. RideUpController opens it
/// with the mount's Base_ride and reports the hatch once the tip is shown.
/// </summary>
public class TipRideHatchComplete : UIViewController<Base_ride>
{
    [SerializeField]
    private Transform conComCell;

    [SerializeField]
    private Text txtName;

    private CommonCell cell;

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (cell == null)
            cell = CommonCell.Create(conComCell, data);
        else
            cell.Data = new CommonCellData(data);
        txtName.text = data.name;
    }

    public void OnClickClose()
    {
        MainController.CloseUI(UIViewName.TIP_RIDE_HATCH_COMPLETE);
    }

    void OnDestroy()
    {
        if (cell != null)
            cell.Clear();
    }
}
