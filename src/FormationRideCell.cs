/*
 * One ride row. It shows the icon, name, level against maximum level and upgrade properties, plus
 * either a ride-off or a ride-on button. Clicks report the base ride with true for ride-on and
 * false for ride-off.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FormationRideCell : MonoBehaviour
{
    [SerializeField]
    private Transform icoCont;

    [SerializeField]
    private Text txt_lv;

    [SerializeField]
    private Text txt_name;

    [SerializeField]
    private Text txt_pro;

    //卸下
    [SerializeField]
    private Button btnDownRide;

    //上阵
    [SerializeField]
    private Button btnUpRide;

    private User_ride vo;
    private CommonCell cell;
    public Action<Base_ride, bool> callBack;
    public void setData(User_ride _vo)
    {
        vo = _vo;
        updataUI();
    }

    void updataUI()
    {
        if (vo == null) return;
        txt_name.text = vo.BaseRide.name;
        // Shows the current level over the maximum from BaseRide, for example 3/10 after the label
        // text.
        txt_lv.text = Language.Get(36006) + vo.lv + "/" + vo.BaseRide.lvMax;

        CommonCellData icoData = new CommonCellData(vo);
 
        if (cell == null)
        {
            cell = CommonCell.Create(icoCont);
        }
 
        // The count on the icon is set to 0 before the data is assigned.
        icoData.num = 0;
        cell.Data = icoData;
        // Both buttons are hidden first, so exactly one is shown, chosen by
        // Formation.instance.isShowDown.
        btnDownRide.gameObject.SetActive(false);
        btnUpRide.gameObject.SetActive(false);
        if (Formation.instance.isShowDown(vo))
        {
            btnDownRide.gameObject.SetActive(true);
        }
        else
        {
            btnUpRide.gameObject.SetActive(true);
        }
        Property p = new Property();
        // Reads properties from the ride's propertyUp JSON and joins the label:value entries with
        // two spaces.
        p.InitValueFromJson(vo.BaseRide.propertyUp);
        txt_pro.text = p.ToStringArray(":",false).ToString("  ");
    }

    public void OnClickUpRide()
    {

        if (callBack != null)
        {
            callBack(vo.BaseRide, true);
        }
    }

    public void OnClickDownRide()
    {
        if (callBack != null)
        {
            callBack(vo.BaseRide,false);
        }
    }

    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
        callBack = null;

    }
}
