/*
 * Shows one buyable seed in the shop grid and opens a purchase prompt when its icon is clicked.
 * setCreate builds the CommonCell icon once and reuses it on later calls, then reads the price
 * from the item's cost property. clickBuyBtn copies the cell data and price into a TipBuyVo for
 * DataPort.tip.ViewBuy.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmSeedsShopCell : MonoBehaviour
{
    [SerializeField]
    private Text itemName;
    [SerializeField]
    private Text priceTxt;
    [SerializeField]
    private Image priceIcon;
    [SerializeField]
    private GameObject iconS;
    [SerializeField]
    private Sprite[] priceIconS;

    private CommonCell commonCell;
    private Base_item data;
    public object Data { get { return data; } }
    private string[] cost;

    private TipBuyVo vo;

    void Start()
    {
    }

    public void setCreate(Base_item _data)
    {
        data = _data;
        // The icon and its click handler are created only once. Recycled cells just swap the data,
        // so the handler is never added twice.
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(iconS.transform, data);
            commonCell.onPointerClick  += clickBuy;
        }
        else
        {
            commonCell.Data = new CommonCellData(_data);
        }

        // Cost is parsed from "currency:amount". "gold" selects the first icon and currency 0;
        // anything else selects the second icon and currency 1. For example, "gold:50" shows 50
        // with the gold icon, and 50 is parsed as a float at buy time.
        cost = data.propertyData["cost"].ToString().ToArray(':',true);
        priceIcon.sprite = cost[0] == "gold" ? priceIconS[0] : priceIconS[1];
        priceTxt.text = cost[1];

        itemName.text = data.name;
    }

    public void clickBuy(CommonCell _cell)
    {
        clickBuyBtn();
    }

    public void clickBuyBtn()
    {
        vo = new TipBuyVo();
        vo.name = commonCell.Data.name;
        vo.content = commonCell.Data.info;
        vo.currency = (Currency)(cost[0] == "gold" ? 0 : 1);
        vo.onSuccess = buyItem;
        vo.originData = commonCell.Data;
        vo.baseId = commonCell.Data.baseId;
        vo.price = float.Parse(cost[1]);
        vo.tableType = 1;
        DataPort.tip.ViewBuy(vo);
    }

    private void buyItem()
    {
        DataPort.tip.ViewSys("购买成功",false);
    }

    /// <summary>
    /// Detaches the click handler before clearing the icon.
    /// </summary>
    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.onPointerClick -= clickBuy;
            commonCell.Clear();
        }

        commonCell = null;
        data = null;
    }
}
