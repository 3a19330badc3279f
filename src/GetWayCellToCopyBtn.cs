/*
 * One stage row in the collapsible stage list. It shows the stage name with its main or elite
 * label, decides from stage data and player level whether the stage is open, and greys and locks
 * the row and its sweep button to match. Clicking goes to the stage when open; sweeping needs
 * three stars and opens the Raids view.
 */
using UnityEngine;
using UnityEngine.UI;
public class GetWayCellToCopyBtn : MonoBehaviour {

 
    [SerializeField]
    private LanguageLabel txt_name;
    [SerializeField]
    private Button btn_Sweep;

    private GetWayTo.GetWayToVo vo;

    private bool isOpen = false;
    private bool is3Star = false;
    /// <summary>
    /// Remembers that the whole row was greyed, so a reused row shown for an open stage is
    /// un-greyed.
    /// </summary>
    private bool isGrey = false;

    void Awake()
    {
    }

    public bool getIsOpen
    {
        get
        {
            return vo == null ? false : isOpen;
        }
    }

    public bool getIs3Star
    {
        get
        {
            return is3Star;
        }
    }


    public void setData(GetWayTo.GetWayToVo _vo)
    {
		vo = _vo;
		if (vo == null) {
			return;
		}
        updataUI();
    }

    void updataUI()
    {
        txt_name.text = vo.name + "-" + (vo.copyType == Base_copy.TYPE_MAIN ? Language.Get(11034) : Language.Get(11035));
		User_copy copys = null;
		// 上层筛选
 
		if (vo.copyType != Base_copy.TYPE_ELITE || OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
        {
			copys = DataPort.copy.GetCopyBuyID (vo.copyID);
		}

        // 关卡筛选
        if (null == copys || copys.baseData.openLv > DataPort.user.data.lv)
        {
             isOpen = false;
        }
        else
        {
            isOpen = true;
        }

        // 副本是否开启
        if (isOpen)
        {
			is3Star =  copys.starNum == 3;
			btn_Sweep.interactable = is3Star;
			if(isGrey){
				Func.SetGrey(this.gameObject,false,false,true);
			}
			Func.SetGrey(btn_Sweep.gameObject ,!is3Star,true,true);
        }
        else
        {
			isGrey = true;
			btn_Sweep.interactable = false;
			Func.SetGrey(this.gameObject,true,true,true);
			Func.SetGrey(btn_Sweep.gameObject,true,true,true);
        }
    }

    public void onClickTo()
    {
        if (!isOpen)
        {
            DataPort.tip.ViewSys(Language.Get(11038), false);
            return;
        }
        DataPort.getWay.ToSys(vo);
    }

    public void onClickSweep()
    {
		User_copy copys = DataPort.copy.GetCopyBuyID (vo.copyID);
		if (null == copys) {
			return;
		}
        if (copys.starNum < 3)
        {
            DataPort.tip.ViewSys(Language.Get(11039), false);
            return;
        }
		MainController.CloseUIToView("GetWayTo");
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "Raids", ViewState.Show, copys, true, false, false, null);
    }
}
