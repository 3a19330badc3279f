/*
 * Shows one boar activity stage: background by pass tier, title, lock state by level, and earned
 * stars, and handles entering the fight or sweeping it. setData stores the entry and calls
 * UpdateUI. OnClickOpen checks the level and the chapter's remaining count before opening
 * Panel_ReadyFightAct_boar. The sweep button is shown only at three stars. OnClickClean checks VIP
 * sweep rights or level, then action points and remaining count, sends CopyActivity.sweep_boar and
 * shows the returned awards without pexp entries.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class Cell_CopyActivInfoItem_boar_Vo
{

}

public class Cell_CopyActivInfoItem_boar : MonoBehaviour
{

    [SerializeField()]
    private UnityEngine.UI.Image BG;
    /// <summary>
    /// Three backgrounds, picked by pass tier in UpdateUI.
    /// </summary>
    [SerializeField()]
    private Sprite[] arrBG;

    [SerializeField()]
    private LanguageLabel txt_open;
    [SerializeField()]
    private LanguageLabel txt_fight;
    [SerializeField()]
    private GameObject Lock;
    [SerializeField()]
    private GameObject btn_clean;

    [SerializeField()]
    private LanguageLabel title;

    /// <summary>
    /// One image per star; UpdateUI indexes it by starMissionStatus, so it needs at least as many
    /// entries as that array.
    /// </summary>
    [SerializeField()]
    private UnityEngine.UI.Image[] stars;
    [SerializeField()]
    private UnityEngine.UI.Image[] starsBar;



    [SerializeField()]
    private Vo_CellCopy vo;

    private int vipLimit = 4;

    /// <summary>
    /// Count of completed star missions from the last UpdateUI; a count of 3 shows the sweep
    /// button.
    /// </summary>
    private int num;

    void Start()
    {
    }

    public void setData(Vo_CellCopy _vo, int _type = 0)
    {
        vo = _vo;
        UpdateUI();
    }



    public void OnClickOpen()
    {
        openReadFight();
    }

    private void openReadFight()
    {
        if (vo == null)
        {
            return;
        }

        if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(24004, new string[] { vo.dataUserActiv.baseData.openLv.ToString() }));
            return;
        }

        User_copyActNum copyVo = DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter);

        if (copyVo.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(24005));
            return;
        }

        Panel_ReadyFightAct_boar.showPanel(vo);
        if (Panel_CopyActiv.single)
        {
            Destroy(Panel_CopyActiv.single.gameObject);
        }

        MainController.CloseUIToView("CopyActivList_boar",true, true,false);

    }

    private static System.Action<JsonData> sweepCallback;

    private void UpdateUI()
    {
        if (vo != null)
        {

            
            // Pass 1–2 gives arrBG[0], 3–4 gives arrBG[1] and anything above 4 gives arrBG[2];
            // e.g. pass 3 gives arrBG[1].
            if (vo.dataUserActiv.baseData.pass <= 2)
            {
                BG.sprite = arrBG[0];
            }
            else if (vo.dataUserActiv.baseData.pass > 2 && vo.dataUserActiv.baseData.pass <= 4)
            {
                BG.sprite = arrBG[1];
            }
            else
            {
                BG.sprite = arrBG[2];
            }

            title.text = vo.dataUserActiv.baseData.name;


            // Below openLv the lock and the required-level text show and the description stays
            // hidden.
            if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
            {
                txt_open.text = Language.Get(24004, new string[] { vo.dataUserActiv.baseData.openLv.ToString() });
                Lock.SetActive(true);
                txt_fight.gameObject.SetActive(false);
            }
            else
            {
                txt_fight.text = vo.dataUserActiv.baseData.info;
                txt_fight.gameObject.SetActive(true);
                Lock.SetActive(false);

            }



            // Counts the entries equal to "1" and lights that many stars from the left, whichever
            // missions they were; e.g. ["1","0","1"] lights stars 0 and 1.
            num=0;
            for (int i = 0; i < vo.dataUserActiv.starMissionStatus.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
                if (vo.dataUserActiv.starMissionStatus[i] == "1")
                {
                    num++;
                }
            }
            for (int n = 0; n < num; n++)
            {
                stars[n].gameObject.SetActive(true);
            }
            if (num == 3)
            {
                btn_clean.SetActive(true);
            }
            else
            {
                btn_clean.SetActive(false);
            }

        }
    }

    public void OnClickClean()
    {
        //判断VIP	
        int tem;
        // A nextPass of 0 means the current stage's record is looked up; otherwise the next
        // stage's record is used for the level check.
        if (vo.dataUserActiv.baseData.nextPass == 0)
        {
            tem = vo.dataUserActiv.baseData.id;
        }
        else
        {
            tem = vo.dataUserActiv.baseData.nextPass;
        }
        Base_copyActivity baseActiv = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "id=" + tem, string.Empty);//当前副本
        Base_vip vipB = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        // Lowest VIP level with pigClean=1, used only to fill in the tip text.
        Base_vip vipBase = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "pigClean=1", "lv Asc");//最低扫荡等级


        // Sweeping is refused only when the VIP level lacks pigClean and the player level is also
        // below the looked-up stage's openLv; either one alone allows it.
        if (vipB.pigClean == 0 && DataPort.user.data.lv < baseActiv.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(24007, new string[] { vipBase.lv.ToString(), baseActiv.openLv.ToString() }));
            return;
        }

        // Too few action points shows a tip and opens the action purchase UI.
        if (DataPort.user.data.action < vo.dataUserActiv.baseData.needAction)
        {
            DataPort.tip.ViewSys(Language.Get(24006));
            MainController.OpenUI("TipBuyAction");
            return;
        }

        User_copyActNum copyVo = DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter);

        if (copyVo.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(24005));
            return;
        }


        JsonData data = new JsonData();
        data["cid"] = vo.dataUserActiv.copyID;
        // Always requests a three-star sweep, to match the button that is shown only at three
        // stars.
        data["star"] = 3;

        SocketController.api("CopyActivity.sweep_boar", data, (JsonData d) =>
        {
            DataPort.redMessage.UpdateMessageByName("copyAct/boar");
            DataPort.redMessage.UpdateMessageByName("copyAct");
            string award = (string)d["addWards"];
            int num = (int)d["user_copyActNum"]["num"];

            // Drops entries whose type before the first '_' is pexp: "pexp_1|20,item_5|2" becomes
            // "item_5|2".
            string[] aa = award.Split(',');
            List<string> listIcoStr = new List<string>();
            foreach (string item in aa)
            {
                string[] items = item.Split('|');
                var itemStr = items[0].Split('_');
                if (itemStr[0] != "pexp")
                {
                    listIcoStr.Add(item);
                }
            }
            award = string.Join(",", listIcoStr.ToArray());
            TipInBag.Show(award);

            // Passes the server's remaining count to the list panel, if that panel exists.
            if (Panel_CopyActivList_boar.single != null)
            {
                Panel_CopyActivList_boar.single.setNum(num);
            }

            if (Cell_ActivNormal.OnValueChange != null)
            {
                Cell_ActivNormal.OnValueChange();
            }
        }, true);
        return;
    }
}
