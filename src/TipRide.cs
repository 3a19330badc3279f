/*
 * Fills a mount detail view from a Base_ride: a shared item cell, the name, whether the player
 * owns the mount, its properties two per row, and its skill text with description. The cell is
 * created on the first UpdateUI and re-fed with new data afterwards, and is cleared when the view
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipRide : UIViewController<Base_ride>
{
    [SerializeField]
    private Transform conComCell;

    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Text txtProp;


    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Text txtProcess;
    private CommonCell cell;

    public override void UpdateUI()
    {
        base.UpdateUI();
        if (cell == null)
            cell = CommonCell.Create(conComCell, data);
        else
            cell.Data = new CommonCellData(data);
        txtName.text = data.name;
        // The status text comes from one of two language entries, chosen by whether the player's
        // ride list contains this mount's id.
        txtProcess.text = DataPort.ride.IsContainRideId(data.id) ? Language.Get(121) : Language.Get(122);
        
        Property ppt = new Property();
        ppt.InitValueFromJson(data.property,string.Empty);
        txtProp.text = formatText(ppt.ToStringArray(), 0, 2, "      ");
        User_skill skill = new User_skill(1, DataPort.user.data.roleId, data.skillId, 5);
        txtInfo.text =Language.Get(115) + ":"+ skill.Info + "。\n" + LanguageKit.GetLabel(data.info) +string.Empty;
        
    }
    private string formatText(string[] data, int direction, int num, string rowSplitstring)
    {
        string result = string.Empty;
        for (int i = 0; i < data.Length; i++)
        {
            // Each item is followed by the separator, and a line break is added after every num-th
            // item; four items with num 2 give "a sep b sep\nc sep d sep\n".
            result += data[i] + rowSplitstring + ((i + 1) % num == 0 ? "\n" : string.Empty);
        }
        return result;
    }

    void OnDestroy()
    {
        if (cell != null)
            cell.Clear();
    }
}
