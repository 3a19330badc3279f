/*
 * Draws one discount-shop row: the title with an optional VIP suffix, award icons, old and new
 * prices, a discount badge and how many purchases remain. On buy, it passes the item to the
 * owner's handler. setData stores the plan and item, then redraws. viewAward calls newObjCB for
 * each award cell it creates, and newObjCB places the cell and fills the sale badge.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlanCellShop : MonoBehaviour
{
    [SerializeField]
	LanguageLabel txt_title;
    [SerializeField]
    CellItemList viewAward;
    [SerializeField]
    Button btnEnter;
    [SerializeField]
    Text txt_old;
    [SerializeField]
    Text txt_new;
    [SerializeField]
    Text txt_slide;
	[SerializeField]
	LanguageLabel txt_btn;



	Base_planShop dataBase;
	float slideValue;
    Action<Base_planShop> clickCB;
	Base_plan _bp;

    void Awake()
    {
        viewAward.newObjCB += newObjCB;
    }

	// Use this for initialization
	void Start () 
	{
	
	}

    void newObjCB(GameObject _parent , CommonCell comCell, int index)
    {
        // Puts the cell under contParent and writes the discount badge; sale reads dataBase, so
        // setData must run before cells are made.
        comCell.transform.SetParent(_parent.transform.FindChild("contParent"), false);
        Text txt_sale = _parent.transform.Find("sale/Text").gameObject.GetComponent<Text>();
        txt_sale.text = sale();

    }

    public void setData(Base_planShop _dataBase, Action<Base_planShop> _clickCB,Base_plan bp)
	{
        _bp = bp;
        if (_clickCB != null)
            clickCB = _clickCB;
        dataBase = _dataBase;
		updataUI ();
	}

	void updataUI()
	{
        string strVip = dataBase.vip > 0 ? "(" + Language.Get(16) + dataBase.vip + ")" : string.Empty;
        txt_title.text = dataBase.content + strVip;

        viewAward.setData(dataBase.awards, ',', true, true, true);
        txt_old.text = Language.Get(48030, new string[] { dataBase.originalPrice.ToString("N0") });
        txt_new.text = Language.Get(48031, new string[] { dataBase.curPrice.ToString("N0") });

        
		int i = 0;
		// Type 1 takes the count from the item row; other types use the player's count for this
		// plan and item, capped at max.
		if (dataBase.type == 1)
		{
			i = dataBase.cur;
		}
		else {
			User_planShop d = DataPort.activityYY.planShop.GetUserShop(_bp.id,dataBase.id);
            i = d.cur;
            if (dataBase.max < i)
                i = dataBase.max;
		}
        string str = dataBase.type == 1 ? Language.Get(48032) : Language.Get(48033);

        // e.g. max 5 and count 2 show "3/5" with the button enabled; count 5 shows "0/5" and greys
        // the button.
        txt_slide.text = str + (dataBase.max - i) + "/" + dataBase.max;
        if (dataBase.max <= i)
		{
            btnEnter.interactable = false;
            btnEnter.gameObject.SetGrey(true, true);
		}
		else
        {
            btnEnter.interactable = true;
            btnEnter.gameObject.SetGrey(false, true);
        }

        viewAward.setData(dataBase.awards, ',', true, true, true);
    
     }

    string sale()
    {
        // Discount fraction off the original price, e.g. 100 down to 80 gives 0.2, shown as "20".
        float rale = 1.0f * (dataBase.originalPrice - dataBase.curPrice) / dataBase.originalPrice;
        return Language.Get(48034, new string[] { (rale * 100).ToString("f0") });
    }

    public void OnClickBuy()
    {
        if (clickCB != null)
            clickCB(dataBase);
    }

    void OnDestroy()
    {

        if (viewAward != null && viewAward.newObjCB != null)
            viewAward.newObjCB -= newObjCB;
    }

}
