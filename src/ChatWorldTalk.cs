/*
 * Panel for sending a paid world message that uses an item held in useItemIid. It shows how many
 * of that item the user owns and the input length against its limit, and offers to buy more
 * through the shop. Send needs non-empty text and at least one item in the bag. When ChatAll
 * reports success, it clears the input, closes the panel and shows the message as a horn on
 * ChatWorldScroll.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatWorldTalk : MonoBehaviour
{
    TipBuyVo vo;
    int useItemIid = 1043;
    /// <summary>
    /// 一个世界消息
    /// </summary>

    public ChatAll pChat;
    public Text count;
    public InputField info;
    public Text curFontNum;

    public void Show()
    {
        ReFresh();
        refreshTextNum();
    }

    public void Close()
    {
        UIViewSwitcher.SetState("WorldTalk", ViewState.Hide);
    }

    public void Buy()
    {
        // Only a shop row that awards this item and is shown can be bought. If there is none, a
        // tip is shown.
        Base_shop temp = Singleton.Instance.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + useItemIid + "' and isShow=1");
        if (temp == null)
        {
            DataPort.tip.ViewSys(Language.Get(15027));
            return;
        }
        // The purchase data is built once and reused on later calls. A "gold" pay type maps to
        // Hole, and any other pay type maps to RMB.
        if (vo == null)
        {
            vo = new TipBuyVo();
            Base_item item = Singleton.Instance.DBH.SelectFirstDB<Base_item>("base_item", "id=" + useItemIid);
            vo.name = item.name;
            vo.content = item.info;
            vo.currency = temp.payType == "gold" ? Currency.Hole : Currency.RMB;
            vo.onSuccess = buyCallBack;
            vo.originData = item;
            vo.baseId = temp.id;
            vo.price = temp.price;
            vo.tableType = 2;
        }
        DataPort.tip.ViewBuy(vo);
    }

    /// <summary>
    /// 刷新字数提示
    /// </summary>
    public void refreshTextNum()
    {
        // Shows the typed length against the field limit, for example "(12/50)".
        curFontNum.text = "(" + info.text.Length + "/" + info.characterLimit + ")";
    }

    /// <summary>
    /// 购买回掉
    /// </summary>
    public void buyCallBack()
    {
        DataPort.tip.ViewSys(Language.Get(15028));
        // Refreshes the item count after a purchase.
        ReFresh();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void ReFresh()
    {
        if (DataPort.item.GetUserBag(useItemIid) != null)
        {
            count.text = DataPort.item.GetUserBag(useItemIid).num.ToString();
        }
        else
        {
            count.text = "0";
        }
    }

    /// <summary>
    /// 发送世界信息
    /// </summary>
    public void Send()
    {
        if (string.IsNullOrEmpty(info.text))
        {
            DataPort.tip.ViewSys(Language.Get(15014));
            return;
        }
        
        if (DataPort.item.GetUserBag(useItemIid) != null)
        {
            // The horn display relies on ChatWorldScroll.instance having been loaded by
            // ChatWorldScroll.Open.
            pChat.SendWorld(info.text, true, (_name, _msg) =>
            {
                info.text = string.Empty;
                Close();
                ChatWorldScroll.instance.SetHorn(_name, _msg);
            });
        }
        else
        {
            DataPort.tip.ViewSys(Language.Get(15029));
        }
    }
}
