/*
 * Hosts the maid screen and switches between the maid panel and the dispatch panel. Awake turns on
 * the maid money display and sends Maid.RefreshAll. OnBeforeShow reads an optional MaidOpenVO from
 * the view pipeline, and Start uses it to open the dispatch panel directly. A goodwill request
 * refreshes formation fight data when the best maid changes. OnDestroy then turns the money
 * display off and refreshes all pets if such a change happened.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;


public class MaidOpenVO
{
    public const int TYPE_OUT = 1;//直接打开派遣界面

    public int openType;
    public bool isResh = true;//是否刷新锁定项的数据  进入派遣界面 第一次打开数据需要刷新  其他情况下不需要刷新（屏蔽锁定项）
    public MaidOpenVO(int _openType, bool _isResh)
    {
        this.openType = _openType;
        this.isResh = _isResh;
    }
}

public class MaidMain : UIViewController
{
    [SerializeField]
    PanelMaid maid;
    [SerializeField]
    PanelMaidOut maidOut;

    public Action<User_maid> EventSelectMaidUI;

    public static MaidMain instance;

    MaidOpenVO openVo;
    bool isUpdatePetFight = false;

    protected override void Awake()
    {
        MainTop.SetMoneyTypeDic((int)MONEY_TYPE.MONEY_MAID, true);
        SocketController.api("Maid.RefreshAll", new JsonData());

        base.Awake();
        instance = this;
    }

    void Start()
    {
        // The open request is applied once and then cleared. A locked dispatch feature shows a tip
        // and skips opening.
        if (openVo!=null)
        {
            if (openVo.openType == MaidOpenVO.TYPE_OUT)
            {
                if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
                {
                    openVo = null;
                    DataPort.tip.ViewSys(Language.Get(31011));
                    return;
                }
                OnClickMaidOut(openVo);
            }
            openVo = null;           
        }
    }

    /// <summary>
    /// 派遣界面是否激活
    /// </summary>
    /// <returns></returns>
    public bool maidOutActiv()
    {
        return maidOut.gameObject.activeSelf;
    }

    protected override void OnBeforeShow()
    {
        // The same "MaidLive2D" key is used to close this view. A stored object that is not a
        // MaidOpenVO leaves openVo null.
        object obj = UIViewPipeline.Get("MaidLive2D");
        if (obj == null) return;
        openVo = obj as MaidOpenVO;
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        UpdateRedMessage();
    }

    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("menu/ride/rise");
        DataPort.redMessage.UpdateMessageByName("role/ride");

        DataPort.redMessage.UpdateMessageByName("maid/forGift");
        DataPort.redMessage.UpdateMessageByName("maid/freeHighGift");
        DataPort.redMessage.UpdateMessageByName("maid/freeSuperGift");
        DataPort.redMessage.UpdateMessageByName("maid/out/onekey");
        DataPort.redMessage.UpdateMessageByName("maid/out");
        DataPort.redMessage.UpdateMessageByName("maid/new");

        DataPort.redMessage.UpdateMessageByName("menu/maid");
        DataPort.redMessage.UpdateMessageByName("role/maid");

        DataPort.redMessage.UpdateMessageByName("role");


    }

    public void OnClickClose()
    {
            MainController.CloseUI("MaidLive2D");
    }

    /// <summary>
    /// Dispatch needs the feature unlocked and more than one maid, or a single maid at level 1 or
    /// higher. One maid at level 0 is refused, while two maids at any level pass.
    /// </summary>
    public void OnClickMaidOut()
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
        {
            DataPort.tip.ViewSys(Language.Get(31011));
            return;
        }

        List<User_maid> lum = DataPort.maid.GetDataAll();
        if (lum.Count == 0 || (lum.Count == 1 && lum[0].lv < 1))
        {
            DataPort.tip.ViewSys(Language.Get(31012));
            return;
        }

        maid.gameObject.SetActive(false);
        maidOut.gameObject.SetActive(true);        
        maidOut.SetData(null);
    }

    /// <summary>
    /// Same checks as the button version, except that a request value is passed on. Only the
    /// locked-feature case clears openVo.
    /// </summary>
    public void OnClickMaidOut(MaidOpenVO ovo)
    {
        if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
        {
            openVo = null;
            DataPort.tip.ViewSys(Language.Get(31011));
            return;
        }

        List<User_maid> lum = DataPort.maid.GetDataAll();
        if (lum.Count == 0 || (lum.Count == 1 && lum[0].lv < 1))
        {
            DataPort.tip.ViewSys(Language.Get(31012));
            return;
        }


        maid.gameObject.SetActive(false);
        maidOut.gameObject.SetActive(true);        
        maidOut.SetData(ovo);
    }

    public void OnClickMaid()
    {
        // Scale is reset to 1, and the panel model, if one exists, plays its out animation.
        transform.localScale = new UnityEngine.Vector3(1f, 1f,1f);
        maid.gameObject.SetActive(true);
        maidOut.gameObject.SetActive(false);


        if (Proxy_BZHW.modelSingel != null)
        {
            Proxy_BZHW.modelSingel.playOut();
        }

      


    }

    public void onClickUnLockTrain(int mid, int type, Action<JsonData> _cb = null)
    {
        // Before the request, the best maid's id and level are noted. After the response the
        // caller's callback runs first, and a change in either value then updates the formation
        // fight data and sets the flag that OnDestroy checks.
        User_maid oum = DataPort.maid.GetBestNew();
        int curMid = oum.mid;
        int curLv = oum.lv;


        JsonData jd = new JsonData();
        jd["mid"] = mid;
        jd["type"] = type;
        SocketController.api("Maid.AddGoodWill", jd, (p) =>
        {
            if(_cb!=null)
                _cb(p); 
            User_maid cum = DataPort.maid.GetBestNew();
            if (curMid != cum.mid || curLv != cum.lv)
            {
                if (!isUpdatePetFight)
                {
                    isUpdatePetFight = true;
                }
                DataPort.pet.UpdateFormationFight();
            }
        });
    }

    void cb(JsonData obj)
    {
        // Experience effects are shown only while a PanelMaid instance exists.
        if (PanelMaid.instance)
        {
            PanelMaid.instance.showExpEff(obj);
        }
    }


	void OnDestroy()
	{
        MainTop.SetMoneyTypeDic((int)MONEY_TYPE.MONEY_MAID, false);
        // A full pet refresh runs only if some goodwill response changed the best maid while this
        // screen was open.
        if (isUpdatePetFight)
        {
            DataPort.pet.UpdateAllUserPet();
        }
        EventSelectMaidUI = null;
        instance = null;
    }
}
