/*
 * Drives the buy panel for one exchange item. Show stores the item and its slot index, turns the
 * cell kind into a numeric type and runs a setter for that kind. Each setter sets button
 * visibility through SetOther and fills the icon, name, currency and starting quantity through
 * SetItem. The quantity buttons change curNum, and SetMoney then redraws the total. OnBuy checks
 * funds with CheckMoney, sends the purchase to Exchange.Buy and acts on the reply keys, refreshing
 * the parent and hiding the panel when the purchase goes through.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using System;

public class EBuyCell : MonoBehaviour
{
    /// <summary>
    /// Parent exchange view. Refresh asks it to redraw the bought slot, and a ladder failure reply
    /// notifies it.
    /// </summary>
    [SerializeField]
    Exchange Eparent;

    [SerializeField]
    LanguageLabel itemName;

    [SerializeField]
    Image priceType;

    [SerializeField]
    Text price;

    [SerializeField]
    GameObject iconParent;
    
    [SerializeField]
    LanguageLabel info;

    [SerializeField]
    Text num;

    [SerializeField]
    LanguageLabel group;

    [SerializeField]
    GameObject hot;

    [SerializeField]
    Image btn_subDisable;

    [SerializeField]
    Image btn_addDisable;

    [SerializeField]
    Button btn_sub;

    [SerializeField]
    Button btn_add;

    [SerializeField]
    Button btn_min;

    [SerializeField]
    Button btn_max;

    [SerializeField]
    Button btn_buy;

    /// <summary>
    /// Item icon, created under iconParent on the first SetItem and reused by later Show calls.
    /// OnDestroy clears it.
    /// </summary>
    CommonCell cell;

    /// <summary>
    /// Parts of the award string from ToArray('_'). Only the first part is compared, to decide
    /// whether to add an extra label to the name.
    /// </summary>
    string[] nameList;

    ExchangeItemData data;

    /// <summary>
    /// type is the numeric kind (0 common, 1 silver, 2 ladder, 3 guild); it is sent to the server,
    /// and 3 enables the guild discount. curNum is the chosen quantity, which the buttons keep
    /// between 1 and 99. index is the slot passed back to the parent. sumPrice is the last total
    /// shown.
    /// </summary>
    int type, curNum = 1, index, sumPrice;

    void Awake()
    {
        // The disabled-look overlays start hidden, and nothing in this class shows them again.
        btn_subDisable.gameObject.SetActive(false);
        btn_addDisable.gameObject.SetActive(false);
    }

    public void Show(ExchangeCellType _type, ExchangeItemData _data, int _index)
    {
        // Only ladder items use the group label, so it is hidden first and SetLadder turns it back
        // on.
        if (group)
            group.gameObject.SetActive(false);

        data = _data;
        index = _index;
        gameObject.SetActive(true);

        // An unlisted kind runs no setter, and type keeps its value from the previous Show.
        switch (_type)
        {
            case ExchangeCellType.Common:
                type = 0;
                SetCommon();
                break;
            case ExchangeCellType.Silver:
                type = 1;
                SetSilver();
                break;
            case ExchangeCellType.Ladder:
                type = 2;
                SetLadder();
                break;
            case ExchangeCellType.Guild:
                type = 3;
                SetGuild();
                break;
            default:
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
            // An award amount of one or less is stored as 0 on the icon data. Both branches apply
            // the same rule.
            if (commonCelldata.num <= 1)
            {
                commonCelldata.num = 0;
            }
            cell.Data = commonCelldata;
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

        itemName.text = cell.Data.name;

        if (nameList[0] == "pf")
        {
            itemName.text += Language.Get(22016);
        }

        info.text = cell.Data.info;
        priceType.sprite = DataPort.func.MoneyIcon(data.priceType);
        // The starting quantity is the award amount. An award of 5 starts curNum at 5, and an
        // amount of 1 (stored as 0) starts it at 1.
        curNum = cell.Data.num <= 0 ? 1 : cell.Data.num;
        SetMoney();
    }

    void SetCommon()
    {
        hot.SetActive(data.hot == 1);
        SetItem();

        // Item types 2 and 3 hide the quantity buttons and can be bought only while isBuy is not
        // 1. Other types keep the quantity buttons and always leave buying enabled.
        if (data.type == 2 || data.type == 3)
        {
            bool isBuy = data.isBuy == 1 ? false : true;
            btn_buy.interactable = true;
            btn_buy.gameObject.SetGrey(false);
            SetOther(false, false, data.hot == 1 ? true : false, isBuy);
        }
        else
        {
            btn_buy.interactable = true;
            btn_buy.gameObject.SetGrey(false);
            SetOther(false, true, data.hot == 1 ? true : false, true);
        }

    }

    void SetSilver()
    {
        // An isBuy of 1 marks the item as already bought, so the buy button is disabled and
        // greyed.
        bool isBuy = data.isBuy == 1 ? false : true;
        SetOther(false, false, false, isBuy);
        SetItem();
    }

    void SetLadder()
    {
        bool isBuy = data.isBuy == 1 ? false : true;
        SetOther(true, false, false, isBuy);
        // needGroup is passed as the only argument of text 216, and the label is then made
        // visible.
        group.text = Language.Get(216, new string[] { data.needGroup.ToString() });
        group.gameObject.SetActive(true);
        SetItem();
    }

    void SetGuild()
    {
        bool isBuy = data.isBuy == 1 ? false : true;
        SetOther(true, false, false, isBuy);
        SetItem();
    }

    public void SetOther(bool _group, bool _num, bool _hot, bool _buy)
    {
        hot.SetActive(_hot);
        btn_add.gameObject.SetActive(_num);
        btn_sub.gameObject.SetActive(_num);
        btn_min.gameObject.SetActive(_num);
        btn_max.gameObject.SetActive(_num);
        // One flag drives both interactable and the grey look, so they always match.
        btn_buy.interactable = _buy;
        btn_buy.gameObject.SetGrey(!_buy);
    }


    /// <summary>
    /// 调整购买的数量
    /// </summary>
    public void OnClickAddOrSub(bool isAdd)
    {
        //减
        if (!isAdd && curNum > 1)
        {
            // Decrease stops at 1 and increase stops at 99; a press at either limit only redraws
            // the total.
            curNum -= 1;
        }
        //加
        if (isAdd && curNum < 99)
        {
            curNum += 1;
        }
        SetMoney();
    }

    public void OnClickMaxMin(bool isAdd)
    {
        // Jumps to the next or previous multiple of ten through getNumFormat.
        curNum = getNumFormat(curNum, isAdd);
        SetMoney();
    }

    int getNumFormat(int _num, bool _isAdd)
    {
        int results = 0;
        if (_isAdd)
        {
            // Rounds down to a multiple of ten, then adds ten. For example, 23 gives 30, 30 gives
            // 40, and 95 gives 100, which the clamp cuts to 99.
            results = _num % 10;
            results = _num - results + 10;
        }
        else
        {
            results = _num % 10;
            // An exact multiple drops a full ten and anything else rounds down. For example, 30
            // gives 20, 23 gives 20, and 5 gives 0, which the clamp raises to 1.
            results = results == 0 ? _num - 10 : _num - results;
        }

        if (results > 99)
            results = 99;
        if (results < 1)
            results = 1;

        return results;
    }

    public void SetMoney()
    {
        // The total is unit price times quantity, before any discount.
        sumPrice = data.price * curNum;

        //计算公会科技打折
        if (type == 3 && DataPort.user.data.gid != 0 && DataPort.guild.userGuild != null)
        {
            float GuildScience = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.PRICE).Count();
            // GuildScience is a float, so the percentage stays fractional before rounding up. For
            // example, 7 items at 33 make 231; with 10 this gives 207.9, shown as 208.
            sumPrice = (int)Mathf.Ceil(sumPrice * ((100 - GuildScience) / 100));
        }

        price.text = sumPrice.NumAddUintComm();
        num.text = curNum.ToString();
    }

    public bool CheckMoney()
    {
        // Recomputes the same discounted total as SetMoney instead of reading sumPrice.
        int prices = data.price * curNum;

        //计算公会科技打折
        if (type == 3 && DataPort.user.data.gid != 0 && DataPort.guild.userGuild != null)
        {
            float GuildScience = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.PRICE).Count();
            prices = (int)Mathf.Ceil(prices * ((100 - GuildScience) / 100));
        }

        // Lacking gold fails with no message. Lacking spar opens a dialog whose confirm opens the
        // Charge view. The other currencies each show their own tip.
        if (data.priceType == "gold")
        {
            return DataPort.user.data.gold >= prices;
        }
        else if (data.priceType == "spar")
        {
            bool isSpar = DataPort.user.data.spar >= prices;
            if (!isSpar)
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate { MainController.OpenUI("Charge"); });
            return isSpar;
        }
        else if (data.priceType == "honor")
        {//名望
            if (DataPort.user.data.honor < prices)
                showTip(Language.Get(22019));
            return DataPort.user.data.honor >= prices;
        }
        else if (data.priceType == "badge")
        {//文部
            if (DataPort.user.data.badge < prices)
                showTip(Language.Get(22020));
            return DataPort.user.data.badge >= prices;
        }
        else if (data.priceType == "cristal")
        {//水晶
            if (DataPort.user.data.cristal < prices)
                showTip(Language.Get(22021));
            return DataPort.user.data.cristal >= prices;
        }
        else if (data.priceType == "consCoin")
        {//消费积分
            if (DataPort.user.data.consCoin < prices)
                showTip(Language.Get(22022));
            return DataPort.user.data.consCoin >= prices;
        }
        else if (data.priceType == "consDis")
        {//充值折扣；
            if (DataPort.user.data.consDis < prices)
                showTip(Language.Get(22023));
            return DataPort.user.data.consDis >= prices;
        }
        // A currency name not listed here fails with no message.
        return false;
    }


    public void OnCancel()
    {
        this.gameObject.SetActive(false);
    }
    void Refresh()
    {
        // Redraws the parent's slot for this index and item type, then updates ladder info
        // whatever the item kind.
        if (Eparent != null)
            Eparent.ReFreshOnce(index, data.type);
        DataPort.ladder.UpdateBaseInfo();
    }
    public void OnBuy()
    {
        if (!CheckMoney())
        {
            return;
        }
        // The request carries the numeric kind, the slot index, the item id and the quantity.
        JsonData datac = new JsonData();

        datac["type"] = type;
        datac["index"] = index;
        datac["id"] = data.id;
        datac["num"] = curNum;

        SocketController.api("Exchange.Buy", datac, delegate (JsonData _d)
        {
            // Reply keys are tested in this order and only the first match acts. The first four
            // error keys show a tip and leave the panel open.
            if (_d.Keys.Contains("noMoney"))
            {
                showTip(Language.Get(22024));
            }
            else if (_d.Keys.Contains("noPrice"))
            {
                showTip(Language.Get(22025));
            }
            else if (_d.Keys.Contains("noGroup"))
            {
                showTip(Language.Get(22026));
            }
            else if (_d.Keys.Contains("noRank"))
            {
                showTip(Language.Get(22027));
            }
            else if (_d.Keys.Contains("noLadder"))
            {
                showTip(Language.Get(22028));
                 Eparent.onLadder();
                OnCancel();
            }
            else if (_d.Keys.Contains("bought") )
            {
                showTip(Language.Get(22029));
                Refresh();
                OnCancel();
            }
            
            else
            {
                // A reply with none of the listed keys counts as success: tip, sound, refresh and
                // close.
                showTip(Language.Get(17));
                MasterAudio.PlaySound("BuyItem");
                Refresh();
                OnCancel();
            }
        }, true);
    }

    void showTip(string info)
    {
        // The text goes through LanguageKit.GetLabel before it is shown.
        DataPort.tip.ViewSys(LanguageKit.GetLabel(info));
    }

    void OnDestroy()
    {
        // Releases the icon before the reference is dropped.
        if (cell)
            cell.Clear();
        cell = null;
    }

}
