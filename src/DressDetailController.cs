/*
 * Fills a detail panel for one Base_dress record with its name, ownership state, how it can be
 * obtained, its property bonuses and its description. UpdateUI first checks whether DataPort.dress
 * holds the dress id. Owned dresses hide the shop and buy controls and show an equip prompt.
 * Unowned ones pick a reminder from shopId, achvId or activityId, and a buy label from isPokedex,
 * then vip. The equiped field set there decides whether OnClickEquipDress undresses or dresses.
 * OnClickBuyDress sends pokedex items to card draw, VIP-gated items to the VIP view, and the rest
 * to a spar purchase tip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/*************************
 * The class DressDetailController for UI Dress Detail.
 * 
 ************************/
public class DressDetailController : UIViewController<Base_dress>
{
    [SerializeField] private Text txtName;
    [SerializeField] private Text txtProp;
    [SerializeField] private Text txtInfo;
    [SerializeField] private DressComCell dressComCell;
    [SerializeField] private GameObject conShop;
    [SerializeField] private GameObject btnEquipped; //穿戴
    [SerializeField] private Text txtBtnEquipped;
    [SerializeField] private Text txtReminder;
    [SerializeField] private Text txtSpar;
    [SerializeField] private DressController dressController;
    [SerializeField] private GameObject price;
    [SerializeField] private Text txtBuy;
    [SerializeField] private GameObject btnBuy;
    /// <summary>
    /// Every UpdateUI branch sets this, so it reflects the last refresh; it is false until UpdateUI
    /// first runs.
    /// </summary>
    private bool equiped;
    [SerializeField] private Text txtProcess;

    public override void UpdateUI()
    {
        base.UpdateUI();
        dressComCell.Data = data;
        txtName.text = data.name;
        txtProcess.text = DataPort.dress.IsContainDressId(data.id) ? Language.Get(30004, null, '#') : Language.Get(30005, null, '#');
        if (DataPort.dress.IsContainDressId(data.id))
        {
            conShop.SetActive(false);
            btnBuy.SetActive(false);
            if (DressUpController.Instance.IsDressEquiped(data.id))
            {
                equiped = true;
                txtBtnEquipped.text = Language.Get(30004, null, '#');
                txtReminder.text = Language.Get(30008, null, '#');
            }
            else
            {
                equiped = false;
                txtBtnEquipped.text = Language.Get(30007, null, '#'); //穿戴
                txtReminder.text = Language.Get(30009, null, '#');
            }
        }
        else
        {
            btnBuy.SetActive(true);
            // shopId is checked before achvId and activityId, so a dress with both shopId and
            // achvId set shows the shop price. If all three are 0, conShop and txtReminder keep
            // whatever state they already had.
            if (data.shopId != 0)
            {
                conShop.SetActive(true);
                txtReminder.text = string.Empty;
                Base_shop baseShop = Singleton.Instance.DBH.GetBaseData<Base_shop>(data.shopId);
                txtSpar.text = baseShop.price.ToString();
            }
            else if (data.achvId != 0)
            {
                conShop.SetActive(false);
                Base_achieve baseAchieve = Singleton.Instance.DBH.GetBaseData<Base_achieve>(data.achvId);
                txtReminder.text = Language.Get(30010, new string[] { baseAchieve.name }, '#');
            }
            else if (data.activityId != 0)
            {
                conShop.SetActive(false);
                txtReminder.text = Language.Get(30011, null, '#');
            }

            // A vip of 0 counts as gated, since only -1 or lower means no VIP requirement.
            bool hasVip = data.vip > -1;
            bool isPokedex = data.isPokedex == 1;
            // Pokedex is checked before VIP, and both branches overwrite the conShop state set
            // above. For example, with shopId 5 and vip 3, conShop is first shown and then hidden
            // here.
            if (isPokedex)
            {
                conShop.SetActive(false);
                price.SetActive(true);
                txtBuy.text = Language.Get(30012, null, '#');
            }
            else if (hasVip)
            {
                conShop.SetActive(false);
                price.SetActive(false);
                txtBuy.text = Language.Get(30013, new string[] { data.vip.ToString() }, '#');
            }
            else
            {
                conShop.SetActive(true);
                price.SetActive(true);
                txtBuy.text = Language.Get(30014, null, '#');
            }
            if (DressUpController.Instance.IsDressEquiped(data.id))
            {
                txtBtnEquipped.text = Language.Get(30006, null, '#');
                equiped = true;
            }
            else
            {
                txtBtnEquipped.text = Language.Get(30015, null, '#'); //穿戴
                equiped = false;
            }
        }

        // The dress's property JSON is parsed into a Property. The strings from ToStringArray are
        // joined with two spaces and passed as the single argument of text 30016.
        Property prop = new Property();
        prop.InitValueFromJson(data.property, string.Empty, false, false);
        txtProp.text = Language.Get(30016, new string[] { prop.ToStringArray(" +", false).ToString("  ") }, '#');

        txtInfo.text = data.info;
    }
    /// <summary>
    /// True when the user's VIP level is at least the dress's; for example, user level 3 against
    /// dress level 2 gives true.
    /// </summary>
    private bool isVipEnough()
    {
        return DataPort.user.GetUser().vip >= data.vip;
    }

    /// <summary>
    ///买衣服按钮
    /// </summary>
    public void OnClickBuyDress()
    {
        // The checks run in the same order as in UpdateUI, pokedex first and then VIP, so each
        // button press matches the label shown.
        bool isPokedex = data.isPokedex == 1;
        if (isPokedex)
        {
            DressController.Instance.OnClickGoToCardDraw(Data);
            return;
        }
        bool hasVip = data.vip > -1;
        if (hasVip)
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIP", ViewState.Show, null, true, false, false, (GameObject o) =>
            {
                UIView uiview = o.GetComponent<UIView>();
                // The listener fires when the VIP view enters its second state. It then refreshes
                // this panel and reloads the list of whichever controller exists, checking
                // DressController before RideController.
                uiview.stateTransform[1].callAfterEnterState.AddListener(() =>
                {
                    if (DressController.Instance != null)
                    {
                        UpdateUI();
                        DressController.Instance.tbView.ReloadData(-2, false);
                    }
                    else if (RideController.Instance != null)
                    {
                        UpdateUI();
                        RideController.Instance.tbView.ReloadData(-2, false);
                    }
                });
            }, false);
            return;
        }

        // A fixed-quantity spar purchase whose price comes from the shop record looked up by
        // shopId.
        TipBuyVo tipBuyVo = new TipBuyVo();
        tipBuyVo.name = data.name;
        tipBuyVo.content = data.info;
        tipBuyVo.currency = Currency.Spar;
        tipBuyVo.originData = data;
        tipBuyVo.baseId = data.shopId;
        tipBuyVo.isChangeNum = false;

        Base_shop baseShop = Singleton.Instance.DBH.GetBaseData<Base_shop>(data.shopId);
        tipBuyVo.price = baseShop.price;
        // On success the panel is hidden and refreshed, and the serialized dressController's list
        // is reloaded rather than the static instance's.
        tipBuyVo.onSuccess = () =>
         {
            this.gameObject.SetActive(false);
            UpdateUI();
            dressController.tbView.ReloadData(-2, false);
        };
        DataPort.tip.ViewBuy(tipBuyVo);
    }

    /// <summary>
    //关闭当前面板
    /// </summary>
    public void OnClickClose()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 一键穿戴衣服按钮
    /// </summary>
    public void OnClickEquipDress()
    {
        // The single dress is wrapped in a list because the suit dress and undress methods take a
        // list.
        List<Base_dress> dresslist = new List<Base_dress>();
        dresslist.Add(Data);
        if (equiped)
        {
            DressUpController.Instance.OnClickOneKeyUndressSuit(dresslist);
            this.gameObject.SetActive(false);
        }
        else
        {
            DressUpController.Instance.OnClickOneKeyDressSuit(dresslist);
            this.gameObject.SetActive(false);
        }
        // Refreshing after the change recomputes equiped, so the next press toggles the other way.
        UpdateUI();
    }
}
