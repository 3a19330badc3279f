/*
 * Shows one activity shop offer from a Base_activityShop entry: a title with an optional VIP
 * requirement, reward items, old and new prices, remaining stock and a buy button. The purchase
 * itself is left to the caller, whose callback receives the entry when OnClickBuy fires. The
 * reward list reports each cell it creates to newObjCB, which places the cell and writes a
 * discount label; that handler is attached in Awake and detached in OnDestroy.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
/**
 *@description: 商店
 **/
public class ActivCellShop : MonoBehaviour {

    /***标题***/
    [SerializeField]
    private LanguageLabel txt_title;
    /***奖励***/
    [SerializeField]
    private CellItemList viewAward;
    [SerializeField]
    private Button btnEnter;
    /*** 原价****/
    [SerializeField]
    private Text txt_old;
    /*** 现价 ***/
    [SerializeField]
    private Text txt_new;
    /*** 进度 ***/
    [SerializeField]
    private Text txt_slide;
    /*** 按钮文本 ***/
    [SerializeField]
    private LanguageLabel txt_btn;
    private Base_activityShop dataBase;
    private User_activity dataUser;

    private float slideValue;

    private System.Action<Base_activityShop> clickCB;
    // Use this for initialization
    void Awake()
    {
        viewAward.newObjCB += newObjCB;

    }

    void Start () {
    
    }

    public void setData(Base_activityShop _dataBase, System.Action<Base_activityShop> _clickCB)
    {
        // A null callback keeps the one from an earlier call instead of clearing it.
        if (_clickCB != null)
        {
            this.clickCB = _clickCB;
        }
        dataBase = _dataBase;
        updataUI();
    }

    void updataUI() {

        // The VIP suffix is added only when the entry needs a level above 0.
        txt_title.text = dataBase.content + (dataBase.vip > 0 ? "(" + Language.Get(16) + dataBase.vip + ")" : string.Empty);
        viewAward.setData(dataBase.awards, ',', true, true, true);

        txt_old.text = Language.Get(92) + dataBase.originalPrice.ToString("N0");
        txt_new.text = Language.Get(18) + dataBase.curPrice.ToString("N0");

        int curShopNum = 0;

        // Type 1 takes the bought count from the shop entry itself. Other types look the count up
        // in the user's per-shop record by id.
        if (dataBase.type == 1)
        {
            curShopNum = dataBase.cur;
        }
        else
        {
            User_activityShop data = DataPort.activity.GetUserShop(dataBase.id);
            curShopNum = data.cur;
        }
        // The counter shows what is left, so max 5 with 2 bought reads 3/5 after the type-specific
        // prefix.
        txt_slide.text = (dataBase.type == 1 ? Language.Get(17018) : Language.Get(17019)) + (dataBase.max - curShopNum).ToString("N0") + "/" + dataBase.max.ToString("N0");
        // Once purchases reach max, the button is disabled and greyed; otherwise both states are
        // set back explicitly.
        if (dataBase.max <= curShopNum)
        {
            btnEnter.interactable = false;
            Func.SetGrey(btnEnter.gameObject, true, true, true);
        }
        else {
            btnEnter.interactable = true;
            Func.SetGrey(btnEnter.gameObject, false, true, true);
        }
        viewAward.setData(dataBase.awards, ',', true, true, true);
        
    }

    void newObjCB(GameObject _parent, CommonCell comCell, int index)
    {
        // The wrapper must hold a contParent child for the item and a sale/Text label for the
        // discount.
        comCell.transform.SetParent(_parent.transform.FindChild("contParent"), false);
        Text str = _parent.transform.Find("sale/Text").gameObject.GetComponent<Text>();
        str.text = sale();
    }

    private string sale() {
        // Multiplying by 1.0f forces a float division: a price of 80 against 100 gives 0.8, which
        // is written as 80 with no decimals.
        float result = 1.0f * dataBase.curPrice / dataBase.originalPrice;
        return Language.Get(48034, new string[] { ( result * 100).ToString("f0") });
    }

    public void OnClickBuy()
    {
        if (clickCB != null)
        {
            clickCB(dataBase);
        }
    }

    void OnDestroy()
    {
        if (viewAward != null && viewAward.newObjCB != null)
        {
            viewAward.newObjCB -= newObjCB;
        }
    }
}
