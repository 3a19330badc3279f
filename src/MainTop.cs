using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the top resource bar and routes its plus buttons. The action slot and the gold slot can
/// each be switched to another currency through a static reference count keyed by currency id.
/// Panels call SetMoneyTypeDic to raise or lower a key, and the first key with a positive count, in
/// a fixed order, decides what a slot shows and what its button does. upDataUI runs once in Awake,
/// on every user change, and after each SetMoneyTypeDic while an instance exists.
/// </summary>
public class MainTop : MonoBehaviour
{
    [SerializeField]
    private Text txt_actionS;
    [SerializeField]
    private Text txt_goldS;
    [SerializeField]
    private Text txt_sparS;
    [SerializeField]
    private Text txt_actionP;
    [SerializeField]
    private Text txt_goldP;
    [SerializeField]
    private Text txt_sparP;
    [SerializeField]
    private Text txt_lv;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_vipLv;
    [SerializeField]
    private Text txt_exp;
    [SerializeField]
    private UISliderController img_exp;
    [SerializeField]
    private Image img_gold;
    [SerializeField]
    private Image img_action;
    [SerializeField]
    private GameObject btn_FirstRecharge;

    [SerializeField]
    private RedNode redNode;//红点
    public static MainTop instances = null;
    // Use this for initialization
    void Awake()
    {
        
        DataPort.user.onValueChanged += upDataUI;
        upDataUI(null);

        instances = this;
    }
    /// <summary>
    /// Counts per currency key. The dictionary is static, so the counts outlive the bar and apply
    /// to whichever instance exists next.
    /// </summary>
    private static Dictionary<int, int> _MoneyTypeDic = new Dictionary<int, int>();
    public void upDataUI(User user = null)
    {
        int lv = DataPort.user.data.lv;

        txt_actionS.text = Func.NumAddUint(DataPort.user.data.action) + "/" + DataPort.BaseInit.actionMax.ToString("N0");

        // Keys are checked in the order 10, 11, 7, 20, 1218, 21. The first positive count replaces
        // the action display, and only the default case turns the red dot on.
        if (GetMoneyTypeDic(10) > 0)
        {

            txt_actionP.text = Func.NumAddUintComm(DataPort.user.data.gift);
            img_action.sprite = DataPort.func.MoneyIcon("gift");
            

            redNode.UpdateNew(false);
        }
        else if (GetMoneyTypeDic(11) > 0)
        {

            txt_actionP.text = Func.NumAddUintComm(DataPort.user.data.food);
            img_action.sprite = DataPort.func.MoneyIcon("food");
            

            redNode.UpdateNew(false);
        }
        else if (GetMoneyTypeDic(7) > 0)
        {
            txt_actionP.text = Func.NumAddUintComm(DataPort.user.data.consCoin);
            img_action.sprite = DataPort.func.MoneyIcon("consCoin");
            

            redNode.UpdateNew(false);
        }
        else if (GetMoneyTypeDic(20) > 0)
        {
            txt_actionP.text = Func.NumAddUintComm(DataPort.user.data.point);

            img_action.sprite = DataPort.func.MoneyIcon("point");

            redNode.UpdateNew(false);
        }
        else if (GetMoneyTypeDic(1218) > 0)//积分卡
        {
            // Item-backed slots read the count from the bag and show 0 when the item is absent.
            User_item userItem = DataPort.item.GetUserBag(1218);
            if (userItem != null)
            {
                txt_actionP.text = Func.NumAddUint(userItem.num);
            }
            else
            {
                txt_actionP.text = "0";
            }
            img_action.sprite = DataPort.func.ItemIcon(1218.ToString());
            
            redNode.UpdateNew(false);
        }
        else if (GetMoneyTypeDic(21) > 0)//勇者印记
        {
            txt_actionP.text = Func.NumAddUintComm(DataPort.user.data.pumpScore);
            img_action.sprite = DataPort.func.ItemIcon("pumpScore");
            
            redNode.UpdateNew(false);
        }
        else
        {
            // The default case reuses the action/max text built above.
            txt_actionP.text = txt_actionS.text;
            img_action.sprite = DataPort.func.MoneyIcon("action");
            redNode.UpdateNew(true);
        }

        // The gold slot checks 6, 9, 17 and 1219 in that order, then falls back to plain gold.
        if (GetMoneyTypeDic(6) > 0)
        {
            txt_goldP.text = Func.NumAddUintComm(DataPort.user.data.badge);
            img_gold.sprite = DataPort.func.MoneyIcon("badge");
        }
        else if (GetMoneyTypeDic(9) > 0)
        {
            txt_goldP.text = Func.NumAddUintComm(DataPort.user.data.cristal);
            img_gold.sprite = DataPort.func.MoneyIcon("spinel");
        }
        else if (GetMoneyTypeDic(17) > 0)
        {
            txt_goldP.text = Func.NumAddUintComm(DataPort.user.data.love);
            img_gold.sprite = DataPort.func.MoneyIcon("love");
        }
        else if (GetMoneyTypeDic(1219) > 0)
        {
            User_item goldItem = DataPort.item.GetUserBag(1219);
            if (goldItem != null)
            {
                txt_goldP.text = Func.NumAddUint(goldItem.num);
            }
            else
            {
                txt_goldP.text = "0";
            }
            img_gold.sprite = DataPort.func.ItemIcon(1219.ToString());
        }
        else
        {
            txt_goldP.text = Func.NumAddUintComm(DataPort.user.data.gold);
            img_gold.sprite = DataPort.func.MoneyIcon("gold");
        }

        // These fields show the real gold and spar balances whatever the switchable slots display.
        txt_goldS.text = Func.NumAddUintComm(DataPort.user.data.gold);
        txt_sparS.text = txt_sparP.text = Func.NumbStr2String(DataPort.user.data.spar.ToString(), -1);
        txt_lv.text = "L" + (lv >= GameConfig.PET_LV_MAX ? GameConfig.PET_LV_MAX.ToString() : lv.ToString());
        txt_name.text = DataPort.user.data.name;
        txt_vipLv.text = DataPort.user.data.vip.ToString();

        float expRate = 0f;
        string expText = string.Empty;
        // Looks up the row for the next level that also satisfies exp2 >= current exp, with the
        // level capped at PET_LV_MAX + 1. With no row, the bar is full and reads Max. Otherwise
        // the rate is exp / baseExp.exp, truncated to a whole percent, so 450 of 1000 gives 0.45
        // and 45%.
        Base_exp baseExp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "exp2>=" + DataPort.user.data.exp + " and lv=" + (lv >= GameConfig.PET_LV_MAX ? GameConfig.PET_LV_MAX + 1 : lv + 1), string.Empty);
        if (baseExp == null)
        {
            expRate = 1f;
            expText = "Max";
        }
        else
        {
            expRate = (float)DataPort.user.data.exp / (float)baseExp.exp;
            expText = (int)(expRate * 100f) + "%";
        }
        img_exp.fillAmount = expRate;
        txt_exp.text = expText;

        // The first-recharge button is shown until getFirst is set.
        if (DataPort.user.data.getFirst)
        {
            btn_FirstRecharge.gameObject.SetActive(false);
        }
        else
        {
            btn_FirstRecharge.gameObject.SetActive(true);
        }
    }

    private void OnEnter()
    {

    }

    public void ClickAddAction()
    {
        // Keys are checked in the order 10, 11, 20, 1218, 21, 7. Each matching case returns, so
        // only one route runs.
        if (GetMoneyTypeDic(10) > 0)
        {
            DataPort.tip.ViewGetWayTo("gift");
            return;
        }

        if (GetMoneyTypeDic(11) > 0)
        {
            DataPort.tip.ViewAnswer(Language.Get(90), delegate()
            {
                MainController.OpenUI("TowerPanel");
            });
            return;
        }
        // While key 20 is counted, the action button does nothing.
        if (GetMoneyTypeDic(20) > 0)
        {
            return;
        }
        if (GetMoneyTypeDic(1218) > 0)//积分卡
        {
            DataPort.box.ClickBuyPump(1218);
            return;
        }
        if (GetMoneyTypeDic(21) > 0)//抽卡
        {
            // Closes Exchange if its panel is showing, otherwise CardShop. It then opens
            // ChouCardV2 unless a DrawHeroCardV2 instance already exists.
            UIView exchangeView = UIViewManager.FindPanel("Exchange");
            if (exchangeView != null && exchangeView.gameobj.activeSelf)
            {
                MainController.CloseUI("Exchange");
            }
            else
            {
                MainController.CloseUI("CardShop");
            }

            if(DrawHeroCardV2.instance==null)
            {
                MainController.OpenUI("ChouCardV2");
            }
            return;
        }
        if (GetMoneyTypeDic(7) > 0)
        {
            DataPort.tip.ViewDialog(Language.Get(91));
            return;
        }
        // Default route: stops the walking role first, then opens the buy-action panel.
        DORVILIO.Walk.LocalRoleCreater.singleton.stopUserRole();
        MainController.OpenUI("TipBuyAction");
    }
    public void ClickAddGold()
    {
        if (GetMoneyTypeDic(6) > 0)
        {
            // When an Exchange instance exists, it is closed back to its view before Ladder opens.
            if (Exchange.instance!=null)
            {
                MainController.CloseUIToView("Exchange");
            }
            MainController.OpenUI("Ladder");
        }
        else if (GetMoneyTypeDic(9) > 0)
        {
            MainController.OpenUI("Forge", null, ForgeOpen.DECOMPOSE);
        }
        else if (GetMoneyTypeDic(17) > 0)
        {
            CommonCellData cellData = new CommonCellData( "love:" + DataPort.user.GetUser().love, 0);
            DataPort.tip.ViewData(cellData.originData);
        }
        else if (GetMoneyTypeDic(1219) > 0)
        {
            DataPort.box.ClickBuyPump(1219);
            return;
        }
        else
            MainController.OpenUI("GoldPointing");
    }

    /// <summary>
    /// Missing keys count as zero.
    /// </summary>
    private static int GetMoneyTypeDic(int key)
    {
        if (_MoneyTypeDic.ContainsKey(key))
        {
            return _MoneyTypeDic[key];
        }

        return 0;
    }
    public static void SetMoneyTypeDic(int key, bool isAdd = true)
    {
        // A first call adds the key at 1, or at 0 when isAdd is false. Later calls step by one and
        // clamp at zero. Example: two panels raise key 6 to 2, and one lowers it to 1 so badge
        // still shows. The second lowers it to 0 and gold returns.
        if (!_MoneyTypeDic.ContainsKey(key))
        {
            _MoneyTypeDic.Add(key, isAdd ? 1 : 0);
        }
        else
        {
            _MoneyTypeDic[key] += isAdd ? 1 : -1;

            if (_MoneyTypeDic[key] < 0)
            {
                _MoneyTypeDic[key] = 0;
            }
        }
        // Refreshes a live bar at once, so the slot switch shows without waiting for a user
        // change.
        if (instances)
        {
            instances.upDataUI(null);
        }
    }

    void OnDestroy()
    {
        instances = null;
        DataPort.user.onValueChanged -= upDataUI;
    }
}
