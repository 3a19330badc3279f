/*
 * Drives the dress-up screen. It keeps a working list of equipped pieces next to the list that was
 * loaded when the screen opened. Dress, undress, suit and reset actions change the working list
 * and the role model, then reload the piece grid and recompute the shown stats. isChanged compares
 * the two lists part by part, so closing can go through a save screen first. Awake sets the static
 * Instance, which DressController and the cells call into, and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Common;

public class DressUpController : UIViewController
{
    [SerializeField]
    HeroModel modelRole;
    [SerializeField]
    RideModel modelRide;
    [SerializeField]
    DressController dressController;
    [SerializeField]
    TabController tabController;
    [SerializeField]
    UnityEngine.UI.Text[] txtProperty;//[p,a,pd,md,cd,cr]
    [SerializeField]
    GameObject preEffDressSet;

    [SerializeField]
    GameObject[] preEffRide;

    User_pet userRole;//账号信息数据
    DressUpPage openPage;//打开的页签

    public int currentPage = 1;

    /// <summary>
    /// These are the role positions with and without a ride showing. OnEquipBaseRide and
    /// OnClickBtnReset switch between them.
    /// </summary>
    readonly Vector3 POS_ROLE_WITH_RIDE = new Vector3(-250, -360, 100);
    readonly Vector3 POS_ROLE_WITHOUT_RIDE = new Vector3(-210, -340, 100);

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // Turns on the UI back camera for this screen. OnDestroy turns it off again when
        // UIController.instance still exists.
        UIController.instance.setCameraUIBackActive(true);
    }

    void OnEnable()
    {
        // The handler is added in OnEnable and removed in OnDisable, so a disabled screen gets no
        // dress-data callbacks.
        DataPort.dress.onValueChanged += UpdateUIData;
    }

    void OnDisable()
    {
        DataPort.dress.onValueChanged -= UpdateUIData;
    }

    void UpdateUIData(User_dress obj)
    {
        dressController.tbView.ReloadData(-2, false);
        UpdateProperty();
    }

    void OnDestroy()
    {
        Instance = null;
        if (UIController.instance != null)
        {
            UIController.instance.setCameraUIBackActive(false);
        }
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        userRole = DataPort.user.Role;
        //检测子控制器预先装备的装备
        lsEquipedDress.Clear();
        // Both lists start as the role's current dresses. Only lsEquipedDress changes after this
        // point, which lets isChanged detect edits.
        lsEquipedDressOri.Clear();

        List<User_dress> dress = userRole.UserDresses;
        foreach (var d in dress)
        {
            lsEquipedDress.Add(d.BaseDress);
            lsEquipedDressOri.Add(d.BaseDress);
        }
        modelRole.gameObject.SetActive(true);
        modelRole.personSize = 100f;
        modelRole.Data = userRole;
        UpdateProperty();

        // Any openPage other than Fashion opens the ride tab and view.
        if (openPage == DressUpPage.Fashion)
        {
            tabController.OnSwitchTab(0);
            UIViewSwitcher.SetState("DressController", ViewState.Show, null, false, true);
        }
        else
        {
            tabController.OnSwitchTab(1);
            UIViewSwitcher.SetState("RideController", ViewState.Show, null, false, true);
        }
    }

	public bool IsDressSuitEquip(int dsid)
	{
		bool result = true;
		// An empty list returns false at once. Otherwise the result is true when some equipped
		// piece has suitId dsid.
		if (lsEquipedDress.Count == 0)
			return false;
		Base_dress d = lsEquipedDress.Find(dd => dd.suitId == dsid);
		if (d == null)
        {
			result = false;
		}

		return result;
	}

    public bool IsDressEquiped(int did)
    {
        for (int i = 0; i < lsEquipedDress.Count; i++)
        {
            Base_dress bd = lsEquipedDress[i];
            if (bd.id == did)
            { 
                return true;
            }
        }
        return false;
    }

    public void UpdateUITextProperty(Property prop)
    {
        txtProperty[0].text = Property.GetFieldName(PropertyField.Hp) + ":" + prop.hp.ToString("f0");
        txtProperty[1].text = Property.GetFieldName(PropertyField.Attack) + ":" + prop.attack.ToString("f0");
        txtProperty[2].text = Property.GetFieldName(PropertyField.PDef) + ":" + prop.pDef.ToString("f0");
        txtProperty[3].text = Property.GetFieldName(PropertyField.MDef) + ":" + prop.mDef.ToString("f0");
        // p0 turns a fraction into a whole percent (0.15 becomes 15%), and any space the culture
        // inserts is removed.
        txtProperty[4].text = Property.GetFieldName(PropertyField.CritDamageRate) + ":" + prop.critDamageRate.ToString("p0").Replace(" ", string.Empty);
        txtProperty[5].text = Property.GetFieldName(PropertyField.CritReductionRate) + ":" + prop.critReductionRate.ToString("p0").Replace(" ", string.Empty);
    }

    public void UpdateProperty()
    {
        // Equipped pieces the player does not own are previewed through User_dress objects that
        // carry only their did. Owned pieces are handled per suit below.
        Property prop = User_dress.PerminentProperty;

        Dictionary<int, User_dress_suit> dsIdDict = new Dictionary<int, User_dress_suit>();

        //遍历所有装备
        foreach (Base_dress bd in lsEquipedDress)
        {            
           
            //未拥有的部件
            if (!DataPort.dress.IsContainDressId(bd.id))
            {
                User_dress newUD = new User_dress();
                newUD.did = bd.id;//取基础表的属性即可

                // Unowned pieces are grouped by suitId, so each suit's owned pieces are fetched
                // only once.
                if (!dsIdDict.ContainsKey(bd.suitId))
                {
                    //添加一个套装
                    User_dress_suit uds = new User_dress_suit();
                    uds.dsid = bd.suitId;
                    uds.dresses.Add(newUD);
                    dsIdDict[bd.suitId] = uds;
                }
                else
                {
                    dsIdDict[bd.suitId].dresses.Add(newUD);
                }
            }
        }

        //对已经拥有的套装进行添加，扣除已拥有的部件端额外加成属性
        foreach (int id in dsIdDict.Keys)
        {
            //user_dress表里所有属于这个套装
            User_dress_suit uds = DataPort.dress.GetUserDressSuitId(id);

            // The player's owned pieces of the suit are subtracted from prop and then added back
            // inside the suit total, together with the previewed ones. For example, with previewed
            // A and owned B and C, prop becomes base - B - C + (A + B + C). A suit id of 0 skips
            // this merge and adds only the previewed pieces.
            if (uds != null && id != 0)
            {
                dsIdDict[id].dresses.AddRange(uds.dresses);

                foreach (User_dress dress in uds.dresses)
                {
                    prop -= dress.Property;
                }
            }

            Property suitProperty = new Property();
            List<User_dress> lnd = dsIdDict[id].dresses;

            foreach (User_dress dr in lnd)
            {                
                suitProperty += dr.Property;
            }

            prop += suitProperty;
        }

        UpdateUITextProperty(prop);
    }

    #region 穿装备相关
    /// <summary>
    /// 穿下或脱下一件装备
    /// </summary>
    /// <param name="bDress"></param>
    public void OnClickDressComCell(Base_dress bDress)
    {
        // Only the first equipped piece on the clicked part is removed. If that piece is the
        // clicked one, the click undresses the part. Otherwise the clicked piece takes its place.
        // For example, wearing hat 10, a click on hat 10 clears the hat, while a click on hat 11
        // swaps 10 for 11 and plays the set effect.
        bool oriHasSelectDress = false;
        for (int i = 0; i < lsEquipedDress.Count; i++)
        {
            Base_dress bd = lsEquipedDress[i];
            if (bDress.part == bd.part)
            {
                if (bDress.id == bd.id)
                {
                    oriHasSelectDress = true;
                }
                lsEquipedDress.RemoveAt(i);
                break;
            }
        }

        if (!oriHasSelectDress)
        {
            lsEquipedDress.Add(bDress);
            modelRole.SetDress(bDress);

            // The set effect spawns under the role model and is moved to local z -5.
            GameObject g = ObjectPoolManager.Spawn(preEffDressSet, modelRole.transform, 3);
            g.transform.SetLocalPositionZ(-5);
        }
        else
        {
            modelRole.SetDress(bDress.part);
        }
        dressController.tbView.ReloadData(-2, false);
        UpdateProperty();
    }

    /// <summary>
    /// 一键穿套装
    /// </summary>
    /// <param name="lsBDress"></param>
    public void OnClickOneKeyDressSuit(List<Base_dress> lsBDress)
    {
        // Pieces that are already equipped are skipped. Any other piece first removes the one it
        // finds on the same part, so each part keeps a single piece.
        foreach (Base_dress bd in lsBDress)
        {
            //查询用户是否已经装备
            if (lsEquipedDress.FindIndex(d => d.id == bd.id) == -1)
            {
                //没装备则装备
                int index = lsEquipedDress.FindIndex(d => (bd.part == d.part));
                if (index != -1)
                {
                    //互斥，去掉同部位装备
                    lsEquipedDress.RemoveAt(index);
                }
                lsEquipedDress.Add(bd);
            }
        }

        // The model is updated for every listed piece, including pieces that were already
        // equipped.
        foreach (Base_dress bd in lsBDress)
        {
            modelRole.SetDress(bd);
        }

        GameObject g = ObjectPoolManager.Spawn(preEffDressSet, modelRole.transform, 3);
        g.transform.SetLocalPositionZ(-5);

        //播放装备声音
		BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(audios[0]);
        dressController.tbView.ReloadData(-2, false);
        UpdateProperty();
    }

    /// <summary>
    /// 一键卸套装
    /// </summary>
    /// <param name="lsBDress"></param>
	public void OnClickOneKeyUndressSuit(List<Base_dress> lsBDress)
	{
		foreach (Base_dress bd in lsBDress)
        {
            // Pieces missing from the equipped list are ignored here, but their model part is
            // still cleared below.
            int index=lsEquipedDress.FindIndex(d => d.id == bd.id);
            if( index != -1){
                lsEquipedDress.RemoveAt(index);
            }
		}
		
		foreach (Base_dress bd in lsBDress)
		{
			modelRole.SetDress(bd.part);
		}

		dressController.tbView.ReloadData(-2, false);
		UpdateProperty();
	}

    /// <summary>
    /// 重置装备
    /// </summary>
    public void OnClickBtnReset()
    {
        // The model parts are cleared before the list is emptied, because the loop reads the list.
        // In the other order the model would stay dressed.
        foreach (Base_dress bd in lsEquipedDress)
        {
            modelRole.SetDress(bd.part);
        }
        lsEquipedDress.Clear();
        //初始化坐骑
        modelRide.gameObject.SetActive(false);
        modelRole.transform.localPosition = POS_ROLE_WITHOUT_RIDE;

        UpdateProperty();


        if (openPage == DressUpPage.Fashion)
        {
            tabController.OnSwitchTab(0);
            // An active dress view only reloads its grid. Otherwise the view is shown through the
            // view switcher.
            if (dressController.gameObject.activeSelf)
            {
                dressController.tbView.ReloadData(-1, false);
            }
            else
            {
                UIViewSwitcher.SetState("DressController", ViewState.Show, null, false, true);
            }
        }
        WeakTip.NextStep("XXOOa", false);
    }
    #endregion

    #region 骑装备相关
    /// <summary>
    /// 骑上或脱下的坐骑
    /// </summary>
    /// <param name="bRide"></param>
    public void OnEquipBaseRide(Base_ride bRide)
    {
        // A null ride hides the ride model and moves the role back to its standalone position.
        if (bRide != null)
        {
            modelRide.gameObject.SetActive(true);
            modelRide.Data = bRide;
            modelRole.transform.localPosition = POS_ROLE_WITH_RIDE;
            ObjectPoolManager.Spawn(preEffRide[0], modelRide.transform, 3);
            //播放声音
            DarkTonic.MasterAudio.MasterAudio.PlaySound(bRide.sound);

        }
        else
        {
            modelRide.gameObject.SetActive(false);
            modelRole.transform.localPosition = POS_ROLE_WITHOUT_RIDE;
        }

        UpdateProperty();
    }

    #endregion

    #region 保存穿装效果及界面切换
    public void OnClose()
    {
        // With unsaved edits, closing is delayed: the save screen gets a callback that closes
        // DressUp afterwards.
        if (isChanged())
        {
            DressUpSaveController.CB = () => { MainController.CloseUI("DressUp"); };
            OpenDressUpSaveController();
        }
        else
        {
            MainController.CloseUI("DressUp");
        }
    }

    void OpenDressUpSaveController()
    {
        if (isChanged())
        {
            //打开保存提示界面
            List<object> list = new List<object>();
            // The save screen receives owned pieces plus unowned pieces that IsDressCanBuy
            // accepts. Other unowned pieces are left out.
            foreach (Base_dress d in lsEquipedDress)
            {
                bool has = DataPort.dress.IsContainDressId(d.id);
                if (has)
                {
                    list.Add(d);
                }
                else
                {
                    bool canBuy = DataPort.dress.IsDressCanBuy(d);
                    if (canBuy)
                    {
                        list.Add(d);
                    }
                }
            }

            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "DressUpSave", ViewState.Show, list);
        }
        else
        {
            ModelsSetting(false);
        }
    }

    /// <summary>
    /// Returns the first piece on the given part, or null when no piece is on that part.
    /// </summary>
    Base_dress GetBaseDressPartFromList(int part, List<Base_dress> ls)
    {
        foreach (Base_dress d in ls)
        {
            if (d.part == part)
            {
                return d;
            }
        }
        return null;
    }

    public void ModelsSetting(bool value)
    {
        modelRide.gameObject.SetActive(value);
        modelRole.gameObject.SetActive(value);
    }

    List<Base_dress> lsEquipedDressOri = new List<Base_dress>();
    List<Base_dress> lsEquipedDress = new List<Base_dress>();

    /// <summary>
    /// Returns false when there is no instance. Parts 1 to 4 are compared by piece id, so list
    /// order does not matter. For example, an original hat 10 and a current hat 11 give true, and a
    /// part that is empty in both lists counts as unchanged.
    /// </summary>
    public static bool isChanged()
    {

        if (Instance == null)
        {
            return false;
        }

        bool bResult = false;

        for (int i = 1; i <= 4; ++i)
        {
            var a = Instance.GetBaseDressPartFromList(i, Instance.lsEquipedDress);
            var b = Instance.GetBaseDressPartFromList(i, Instance.lsEquipedDressOri);
            if (a == null && b == null)
            {
                continue;
            }
            else if (a != null && b != null && a.id == b.id)
            {
                continue;
            }
            else
            {
                bResult = true;
                break;
            }
        }

        return bResult;
    }
    #endregion

    #region 界面切换
    protected override void OnAfterHide()
    {
        base.OnAfterHide();
        //如果有回调，则调用
        if(CommonAPI.saveCallBack != null)
        {
            CommonAPI.saveCallBack(CommonAPI.saveCallBackObj);
			CommonAPI.clesrCB();
        }
    }

    /// <summary>
    /// Does nothing when there is no DressController or the page is already current. Otherwise it
    /// refilters the data for the new part and reloads the grid.
    /// </summary>
    public void ChangePage(int page)
    {
        if (DressController.Instance == null) { return; }
        if (page == DressController.Instance.currentPage) { return; }
        DressController.Instance.currentPage = page;
        DressController.Instance.GetData();
        DressController.Instance.tbView.ReloadData(-1, false);
    }
    #endregion


    public static DressUpController Instance = null;

    #region audio
    [SerializeField]
    AudioClip[] audios;
    #endregion
}
