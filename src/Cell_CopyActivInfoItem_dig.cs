/*
 * Shows one dig activity copy with its title, lock state and award icons, and handles entering it
 * or switching to it. setData reads the player's current dig copy from DataPort.copyDig before
 * drawing. OnClickOpen opens CopyActiv_dig at once when this is the current copy. Otherwise it
 * checks gold and level, asks for confirmation, and ChangeCopyActivity switches copies on the
 * server before opening it.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class Cell_CopyActivInfoItem_dig : UIViewController<User_pet>
{
    [SerializeField()]
    private GameObject bg1;
    [SerializeField()]
    private GameObject bg2;
    [SerializeField()]
    private GameObject bg3;

    [SerializeField()]
    private Text txt_title;
    [SerializeField()]
    private Text txt_output;
    [SerializeField()]
    private Text txt_level;
    [SerializeField()]
    private Image imgLock;

    [SerializeField()]
    private CellItemList cellItemList;

    [SerializeField()]
    private Base_copyActivity_dig vo;

    /// <summary>
    /// Player's dig state as captured at setData; OnClickOpen compares its copyID with vo.id.
    /// </summary>
    private User_copyActivity_dig uVo;

    void Start()
    {

    }

    public void setData(Base_copyActivity_dig _vo, int _type = 0)
    {
        uVo = DataPort.copyDig.userVo;
        vo = _vo;
        UpdateView();
    }

    public void OnClickOpen()
    {
        if (uVo.copyID == vo.id)
        {
            MainController.OpenUI("CopyActiv_dig", Copy.single ? Copy.single.ContainerPanel : null, vo);
            UIViewSwitcher.SetState("CopyActivList_dig", ViewState.Hide);
        }
        else
        {
            // Gold is checked before level, so a player short on both sees the gold tip.
            if (vo.costChange > DataPort.user.data.gold)
            {
                DataPort.tip.ViewSys(Language.Get(29014));
                return;
            }
            if(vo.openLv>DataPort.user.data.lv)
            {

                DataPort.tip.ViewSys(Language.Get(29020));
                return;
            }
            var dia = new TipDialogVo();
            dia.content = Language.Get(29021);
            dia.isAnswer = true;
            dia.enterBtnName = Language.Get(29022);
            dia.cancelBtnName = Language.Get(29023);
            dia.onEnter= ChangeCopyActivity;
            DataPort.tip.ViewDialog(dia);
        }
    }

    void ChangeCopyActivity()
    {
        JsonData dt = new JsonData();
        dt["copyID"] = vo.id;
        SocketController.api("CopyActivityDig.ChangeCopyActivity", dt, (JsonData p) =>
        {
            // A reply whose ok is not 1 stops here; a reply with no ok key goes ahead as a
            // success.
            if (p.Contains("ok"))
            {
                if ((int)p["ok"] != 1)
                {
                    return;
                }
            }

            MainController.OpenUI("CopyActiv_dig", Copy.single ? Copy.single.ContainerPanel : null, vo);
            UIViewSwitcher.SetState("CopyActivList_dig", ViewState.Hide);
        }, true);
    }



    void UpdateView()
    {
        if (vo != null)
        {
            txt_title.text = vo.name;
            if (DataPort.user.data.lv < vo.openLv)
            {
                txt_output.text = Language.Get(29024, new string[] { vo.openLv.ToString() });
                txt_output.gameObject.SetActive(true);
                txt_level.gameObject.SetActive(false);
                imgLock.gameObject.SetActive(true);
            }
            else
            {
                txt_level.text = Language.Get(29005);
                txt_level.gameObject.SetActive(true);
                imgLock.gameObject.SetActive(false);
                txt_output.gameObject.SetActive(false);
            }
            // Awards are shown without counts because isShowNum is passed as false.
            cellItemList.setData(vo.awardShow, ',', false);

        }
    }
}
