/*
 * Grid entry for one exchange item. Show stores the item, slot and kind, then a setter for that
 * kind calls SetOther to switch the bought marker, price and group label, and SetItem to build the
 * icon, name and price. A click on the entry or its icon goes through OnClick. OnClick blocks
 * bought items and rides that cannot yet be bought; otherwise it opens the parent's buy panel.
 * AfterBuy marks the entry bought locally.
 */
using UnityEngine;
using UnityEngine.UI;

public class EItemCell : MonoBehaviour
{
    [SerializeField]
    Exchange Eparent;

    [SerializeField]
    Text itemName;

    [SerializeField]
    LanguageLabel group;

    [SerializeField]
    GameObject hot;

    [SerializeField]
    GameObject isBuy;

    [SerializeField]
    GameObject bgMoney;

    [SerializeField]
    GameObject iconParent;

    [SerializeField]
    Image moneyType;

    [SerializeField]
    Text price;

    [SerializeField]
    Text textInfo;

    /// <summary>
    /// Icon created on the first SetItem and reused afterwards.
    /// </summary>
    CommonCell cell;       
    string[] nameList;
    ExchangeItemData data;
    int index;
    /// <summary>
    /// Kept so SetItem can apply the guild discount.
    /// </summary>
    ExchangeCellType type;

    void Awake()
    {
        
    }

    public void Show(ExchangeCellType _type, ExchangeItemData _data, int _index)
    {
        // The ride notice is hidden on every Show and comes back only when SetItem finds a ride
        // that cannot be bought.
        if(textInfo != null)
        {
            textInfo.gameObject.SetActive(false);
        }

        if (group)
            group.gameObject.SetActive(false);

        data = _data;
        index = _index;
        type = _type;

        switch (_type)
        {
            case ExchangeCellType.Common:
                SetCommon();
                break;
            case ExchangeCellType.Silver:
                SetSilver();
                break;
            case ExchangeCellType.Ladder:
                SetLadder();
                break;
            case ExchangeCellType.Guild:
                SetGuild();
                break;
        }
    }

    void SetItem()
    {
        nameList = data.award.ToArray('_');

        if (cell == null)
        {
            cell = CommonCell.Create(iconParent.transform);
            CommonCellData commonCelldata = new CommonCellData(data.award);
            if (commonCelldata.num <= 1)
            {
                commonCelldata.num = 0;
            }
            cell.Data = commonCelldata;
            // The click handler is attached only when the icon is created, so later Show calls do
            // not add it again.
            cell.onPointerClick += clickItem;
        }
        else
        {
            CommonCellData commonCelldata = new CommonCellData(data.award);
            if (commonCelldata.num <= 1)
            {
                commonCelldata.num = 0;
            }
            cell.Data = commonCelldata;
        }

        itemName.text = LanguageKit.GetLabel(cell.Data.name);

        if (nameList[0] == "pf")
        {
            itemName.text += Language.Get(22016);
        }
        // A ride that cannot be bought shows the notice and hides both the bought marker and the
        // price background.
        if(nameList[0] == "r")
        {
            Base_ride CellBaseRide = cell.Data.originData as Base_ride;
            if(!DataPort.ride.IsCanBuyRide(CellBaseRide))
            {
                if(textInfo != null)
                {
                    textInfo.text = Language.Get(22030);
                    textInfo.gameObject.SetActive(true);
                }
                isBuy.SetActive(false);
                bgMoney.SetActive(false);
            }
        }

        moneyType.sprite = DataPort.func.MoneyIcon(data.priceType);
        // The shown price covers the whole award amount. A price of 10 with an amount of 5 shows
        // 50, and an amount of 1 (stored as 0) shows 10.
        int allPrice = data.price * (cell.Data.num <= 0? 1: cell.Data.num);

        if(type == ExchangeCellType.Guild)
        {
            if (DataPort.user.data.gid != 0 && DataPort.guild.userGuild != null)
            {
                float GuildScience = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.PRICE).Count();
                // Same discount as the buy panel. For example, 50 with 15 gives 42.5, shown as 43.
                allPrice = (int)Mathf.Ceil(allPrice * ((100 - GuildScience) / 100));
            }
        }

        price.text = allPrice.NumAddUintComm();
    }

    void SetCommon()
    {
        hot.SetActive(data.hot == 1);

        if (data.isBuy == 1)
        {
            SetOther(true, false, false);
        }
        else
        {
            SetOther(false, true, false);
        }

        SetItem();
    }

    void SetSilver()
    {
        SetOther(data.isBuy == 1, !(data.isBuy == 1), false);
        SetItem();
    }

    void SetLadder()
    {
        SetOther(data.isBuy == 1, !(data.isBuy == 1), true);
        group.text = Language.Get(216, new string[] { data.needGroup.ToString() });
        group.gameObject.SetActive(true);
        SetItem();
    }

    void SetGuild()
    {
        SetOther(data.isBuy == 1, !(data.isBuy == 1), true);
        SetItem();
    }

    /// <summary>
    /// 置灰
    /// </summary>
    public void SetOther(bool _isBuy, bool _price, bool _group)
    {
        // bgMoney is switched only when the bought marker exists, and then exactly one of the two
        // is visible.
        if (isBuy != null)
        {
            bgMoney.SetActive(!_isBuy);
            isBuy.SetActive(_isBuy);
        }

        // needGroup 6 leaves the group label as it is.
        if (group != null && data.needGroup != 6)
        {
            group.gameObject.SetActive(_group);
        }

        moneyType.gameObject.SetActive(_price);
        price.gameObject.SetActive(_price);
    }

    public void OnClick()
    {
        // An already-bought item shows a tip instead of opening the buy panel.
        if (isBuy != null && data.isBuy ==1 )
        {
            DataPort.tip.ViewSys(Language.Get(22029));
            return;
        }

        // A ride shows its tower value in the refusal tip.
        if(cell.Data.originData is Base_ride)
        {
            Base_ride CellBaseRide = cell.Data.originData as Base_ride;
            if (!DataPort.ride.IsCanBuyRide(CellBaseRide))
            {
                DataPort.tip.ViewSys(Language.Get(22031, new string[] { CellBaseRide.tower.ToString() }));
                return;
            }
        }

        if (Eparent != null)
        {
            Eparent.ShowBuy(data, index);
        }
    }

    public void AfterBuy()
    {
        data.isBuy = 1;
        // Marks the item bought without asking the server. The group label is shown whenever it
        // exists.
        SetOther(data.isBuy == 1, !(data.isBuy == 1), group != null);
    }

    void clickItem(CommonCell _cell)
    {
        OnClick();
    }

    void onDestroy()
    {
        if (cell)
            cell.Clear();
        cell = null;
    }
}
