/*
 * Shows and sells the limited offer on the fourth tab. SetContent parses the task property into
 * prices, awards, title, stock and per-user limit, and computes the remaining counts. OnClickBuy
 * checks the limit and the diamonds; a confirm dialog then calls BuyItem, whose server reply
 * refreshes the panel through SetContent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class ActivityCrazyPanelT : MonoBehaviour
{
    [SerializeField]
    private Text txtLeft;
    [SerializeField]
    private Text txtRight;
    [SerializeField]
    private Text txtTitle;
    [SerializeField]
    private CellItemList viewAward;
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Text txtOld;
    [SerializeField]
    private Text txtNew;
    [SerializeField]
    private RectTransform container;

    private Base_seven baseSeven;

    //用户数据
    private User_seven userSeven;

    private User_sevenGamesShop userSevenShop;

    //服务器数据
    private int serverShopNum;
    private int userShopNum;

    private int newPrice;

    //设置数据
    public void SetContent(Base_seven _baseSeven)
    {
        baseSeven = _baseSeven;

        userSeven = DataPort.seven.GetUserSeven(baseSeven.id);
        userSevenShop = DataPort.seven.GetUserSevenShop(baseSeven.id);

        //基础数据
        string[] _temp = baseSeven.property.ToArray('#', true,true);
        //相对可购买数量
        serverShopNum = int.Parse(_temp[4]) - userSevenShop.cur;
        // Remaining stock is clamped so it never reads below 0.
        serverShopNum = serverShopNum < 0 ? 0 : serverShopNum;
        //特殊逻辑，可购买显示向上浮动
        userShopNum = int.Parse(_temp[5]) == 0 ? int.MaxValue : int.Parse(_temp[5]) - int.Parse(userSeven.sum[0]);

        // A per-user limit of 0 means unlimited and yields int.MaxValue; otherwise the count is
        // limit minus bought, e.g. limit 5 with 3 bought leaves 2.
        txtLeft.text = Language.Get(185);
        // Unlimited offers show no count; when none are left, the count is drawn in red, e.g. 0/5.
        txtRight.text = int.Parse(_temp[5]) == 0 ? string.Empty : 
            userShopNum > 0 ? 
            Language.Get(16010) + userShopNum + "/" + _temp[5] : "<color=red>" + Language.Get(16010) + userShopNum + "/" + _temp[5] + "</color>";

        //赋值展示
        txtTitle.text = _temp[3];
        if (viewAward != null)
        {
            viewAward.setData(_temp[2]);
        }
        txtInfo.text =baseSeven.info;
        txtOld.text = Language.Get(16011) + _temp[1];
        newPrice = int.Parse(_temp[0]);
        txtNew.text = Language.Get(16012) + newPrice;

        container.pivot = new Vector2(0.5f, 0.5f);
    }

    //处理购买逻辑，并请求添加服务端
    public void OnClickBuy()
    {
        // Checks run in order: purchase limit, then diamonds against the price, then a
        // confirmation dialog.
        if (userShopNum <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(16014), false);
        }
        else
        {
            if (newPrice > DataPort.user.data.spar)
            {
                //钻石不足
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                {
                    MainController.OpenUI("Charge");
                });
            }
            else
            {
                TipDialogVo _vo = new TipDialogVo();
                // The price uses group separators (N0), e.g. 12000 becomes 12,000 under an English
                // culture.
                _vo.content = Language.Get(16015 , new string[] { newPrice.ToString("N0"), txtTitle.text.ToString()  } );
                _vo.isAnswer = true;
                _vo.enterBtnName = Language.Get(3);
                _vo.cancelBtnName = Language.Get(25);

                _vo.onEnter = BuyItem;

                DataPort.tip.ViewDialog(_vo);
            }
        }
    }

    //请求服务端
    private void BuyItem()
    {
        //请求加相应的物品
        JsonData data = new JsonData();

        data["id"] = baseSeven.id;
        // The offer has a single entry, so the index is 0.
        data["index"] = 0;

        SocketController.api("SevenAct.getAward", data, (JsonData d) =>
        {
            if (d.Keys.Contains("addWards"))
            {
                string awards = d["addWards"].ToString();
                DataPort.tip.ViewAwardList(awards, null);
            }

            // Re-running SetContent refreshes the counts from the updated user data.
            SetContent(baseSeven);
        }, true);

    }
}
