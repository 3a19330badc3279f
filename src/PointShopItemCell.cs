/*
 * Shows one points-shop row. UpdateUI builds the icon once and then reuses it, filling it from the
 * row's award with the count hidden. It then sets the name, the point cost with thousands
 * separators and the hot marker. OnBtnClickCell hands the row to OnClickCell, which the controller
 * assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 每个商品的cell
/// </summary>
public class PointShopItemCell : UIViewController<PointShopItemCellVo>
{
    CommonCell cell;                    // cell
    [SerializeField]
    private Transform trans_cell;       // cell container
    [SerializeField]
    private Text txt_name;              // 商品名称
    [SerializeField]
    private Text txt_cost;              // 商品积分
    [SerializeField]
    GameObject isBuy;                   // 是否可购买的标识
    [SerializeField]
    Text txt_condition;                 // 购买此物品所需前置条件
    [SerializeField]
    GameObject isHot;                   // 是否为热销商品
    [SerializeField]
    Image img_cost;                     // 积分图片

    public Action<PointShopItemCellVo> OnClickCell;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        // Releases the icon and drops the click callback.
        if (cell != null)
            cell.Clear();
        if (OnClickCell != null)
            OnClickCell = null;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        string s = Data.baseData.award;
        // An award without a count gets ":1" so it parses the same way as in the buy tip.
        string award = s.IndexOf(":") != -1 ? s : s + ":1";
        CommonCellData commonData = new CommonCellData(award);
        commonData.hideNum = true;
        // Created once and then given new data, so a reused row keeps one icon.
        if (cell == null)
            cell = CommonCell.Create(trans_cell, commonData);
        else
            cell.Data = commonData;

        txt_name.text = cell.Data.name;
        txt_cost.text = Data.baseData.price.ToString("N0");
        isHot.SetActive(Data.baseData.hot == 1 ? true : false);
    }

    /// <summary>
    /// 点击cell
    /// </summary>
    public void OnBtnClickCell()
    {
        if (OnClickCell != null)
            OnClickCell(Data);
    }
}


/// <summary>
/// 积分商店cell 对应的值
/// </summary>
public class PointShopItemCellVo
{
    public Base_point_shop baseData;              //数据库读出来的值
}
