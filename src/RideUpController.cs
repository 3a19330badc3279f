/*
 * Drives the ride dress-up screen. It reads the main role's equipped ride, shows the role model on
 * the ride being previewed, and sums ride properties into the property tip. On show it looks for
 * eggs whose hatch time has passed and asks the server to end them; otherwise it may attach a
 * RideHatchReNew component, whose callback shows hatch-complete tips and then refreshes the
 * screen. Picks in the list go through OnEquipBaseRide and ChangeFanst, which change equipedRide
 * and tempFantansy without saving. isChanged compares these with equipedRideOri and
 * currentFantansy, and OnClose either closes at once or opens the save dialog. The static Instance
 * is set in Awake and cleared in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FluorineFx;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class RideUpController : UIViewController
{

#region Inspector members
    [SerializeField]
    private HeroModel modelRole;
    [SerializeField]
    private RideModel modelRide;
    [SerializeField]
    private RideController rideController;
    /// <summary>
    ///hp,atk,pdef,mdef
    /// </summary>
    [SerializeField]
    private Text[] txtProperty;
    [SerializeField]
    private GameObject[] preEffRide;

    [SerializeField]
    private TipProperty tipProperty;

#endregion

#region Member variables

    private Vector3 POS_ROLE_WITHOUT_RIDE = new Vector3(0, -322, 0);
    private Vector3 POS_ROLE_WITH_RIDE = new Vector3(-64, -376, 0);


    /// <summary>
    /// The ride the role had equipped when UpdataUI last ran. isChanged compares the preview
    /// against it.
    /// </summary>
    private Base_ride equipedRideOri;
    /// <summary>
    /// The ride now previewed. UpdataUI sets it equal to equipedRideOri, and OnEquipBaseRide
    /// changes it with no server call.
    /// </summary>
    private Base_ride equipedRide;

    private User_pet userRole;

    private DressUpPage openPage = DressUpPage.Ride;

    // 选择提示
    public Dictionary<int, int> currentFantansy = new Dictionary<int, int>();//存储了当前装备的幻兽皮肤
    public Dictionary<int, int> tempFantansy = new Dictionary<int, int>();//记录临时情况

    [SerializeField]
    private AudioClip[] rideAudio;

    private RideHatchReNew reNew;

    /// <summary>
    /// Set in OnAfterShow. While it is true, ShowUI attaches a RideHatchReNew component. It becomes
    /// false when no hatching eggs exist, or when finished eggs are being ended through the server.
    /// </summary>
    private bool listen = true;

    #endregion

#region Unity lifecycle

    /// <summary>
    /// Assigned in Awake and nulled in OnDestroy. The static isChanged returns false while it is
    /// null.
    /// </summary>
    public static RideUpController Instance = null;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        this.tipProperty.SetTarget(new int[] {-254, -21});

        UIController.instance.setCameraUIBackActive(true);
    }

    private void OnEnable()
    {
        // Subscribed only while the component is enabled. VIP changes then refresh both the ride
        // list and this view, and OnDisable removes the handler.
        DataPort.vip.onValueChange += this.OnVipChange;
    }

    private void OnDisable()
    {
        DataPort.vip.onValueChange -= this.OnVipChange;
    }

    private void OnVipChange(User_vip uv)
    {
        if (RideController.Instance != null)
        {
            RideController.Instance.UpdateDataUI();
            RideController.Instance.tbView.ReloadData(-2, false);
        }

        UpdataUI();
    }

    /// <summary>
    /// For clean up
    /// </summary>
    private void OnDestroy()
    {
        // Clears the static reference so isChanged stops reading a destroyed screen. It also turns
        // off money type 11 and the UI camera background that OnAfterShow and Awake turned on.
        RideUpController.Instance = null;
        MainTop.SetMoneyTypeDic(11, false);
        if (UIController.instance != null)
        {
            UIController.instance.setCameraUIBackActive(false);
        }
        DestroyReNew();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    protected override void OnBeforeHide()
    {
        base.OnBeforeHide();
        // Removes the hatch watcher component when the screen starts hiding.
        this.DestroyReNew();
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        listen = true;

        MissionListController.RideEggMissionComp();
        //显示标题货币
        MainTop.SetMoneyTypeDic(11, true);


        // Rides at level 0 with a hatch time are eggs. Only those whose hatchTime is at or before
        // the server time are collected: for example, hatchTime 1000 with server time 1005 gives
        // needTime -5, so that rid is added.
        List<User_ride> li = DataPort.ride.GetUserRides(true).FindAll(d => (int) d.lv == 0 && d.hatchTime > 0);
        if (li.Count > 0)
        {
            List<string> data = new List<string>();
            foreach (User_ride ur  in li)
            {
                if (ur.hatchTime > 0)
                {
                    int needTime = ur.hatchTime - Singleton.Instance.curServerTime;
                    if (needTime <= 0)
                    {
                        data.Add(ur.rid.ToString());
                    }
                }
            }
            if (data.Count > 0)
            {
                // Finished eggs are ended through the server, so no watcher is attached. The
                // hatchEnd response runs ShowUI again.
                listen = false;
                // The tip shows only the first finished ride. When the tip enters state 1, all
                // finished rids are sent together as one comma-joined string.
                Base_ride r = DataPort.ride.ListBase.Find(d => d.id == int.Parse(data[0]));
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipRideHatchComplete",
                    ViewState.Show, r, true, false, false, o =>
                    {
                        UIView v = o.GetComponent<UIView>();
                        v.stateTransform[1].callAfterEnterState.AddListener(
                            () =>
                            {
                                JsonData dataHatch = new JsonData();
                                dataHatch["rid"] = StringExtensions.ToString(data.ToArray(), ",");
                                SocketController.api("Ride.hatchEnd", dataHatch, ShowUI, true);
                            });
                    }, false);
            }
        }
        else
        {
            // With no hatching eggs there is nothing to watch.
            listen = false;
        }

        // Always runs right away. When finished eggs exist, ShowUI runs a second time as the
        // hatchEnd callback.
        ShowUI();
    }

    private void ShowUI(JsonData jd = null)
    {
        if (listen)
        {
            // The callback first removes the component. It then reads user_ride, which may be an
            // array or a single object, and opens a hatch-complete tip for each ride with
            // hatchTime above zero. Each tip calls UpdateTotalUI after entering state 1.
            reNew = this.gameObject.AddComponent<RideHatchReNew>();
            reNew.OnActionCall = (jjd) =>
            {
                DestroyReNew();

                if (((IDictionary) jjd).Contains("user_ride"))
                {

                    JsonData ud = jjd["user_ride"];
                    if (ud.IsArray)
                    {
                        for (int i = 0; i < ud.Count; i++)
                        {
                            User_ride r = new User_ride(ud[i]);
                            if (r.hatchTime > 0)
                            {
                                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform,
                                    "TipRideHatchComplete", ViewState.Show, r.BaseRide, true, false, false,
                                    o =>
                                    {
                                        UIView v = o.GetComponent<UIView>();
                                        v.stateTransform[1].callAfterEnterState.AddListener(
                                            () => { this.UpdateTotalUI(); });
                                    },false);
                            }
                        }
                    }
                    else
                    {
                        DestroyReNew();
                        User_ride r = new User_ride(jjd["user_ride"]);
                        if (r.hatchTime > 0)
                        {
                            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform,
                                "TipRideHatchComplete", ViewState.Show, r.BaseRide, true, false, false, o =>
                                {
                                    UIView v = o.GetComponent<UIView>();
                                    v.stateTransform[1].callAfterEnterState.AddListener(
                                        () => { this.UpdateTotalUI(); });
                                },false);
                        }
                    }
                }
            };
        }

        UpdataUI();

        // A hidden ride list is shown; otherwise its data is refreshed and scrolled to the top.
        // UpdateTotalUI repeats these same steps.
        if (this.rideController.GetComponent<UIView>().viewState == ViewState.Hide)
        {
            UIViewSwitcher.SetState("RideController", ViewState.Show);
        }
        else
        {
            this.rideController.UpdateDataUI();
            this.rideController.ReloadToTop();
        }
    }
    #endregion

    #region Member Function
    /// <summary>
    /// Destroys the component if one exists and always clears the reference, so calling it twice is
    /// harmless.
    /// </summary>
    private void DestroyReNew()
    {
        if (reNew != null)
        {
            Destroy(reNew);
        }
        reNew = null;
    }

    private void UpdateTotalUI()
    {
        UpdataUI();
        if (this.rideController.GetComponent<UIView>().viewState == ViewState.Hide)
        {
            UIViewSwitcher.SetState("RideController", ViewState.Show);
        }
        else
        {
            this.rideController.UpdateDataUI();
            this.rideController.ReloadToTop();
        }

    }

    /// <summary>
    /// Resets both the original and the previewed ride to the main role's current ride, which
    /// throws away any unsaved preview. It then rebuilds the model, the group maps and the property
    /// tip.
    /// </summary>
    public void UpdataUI()
    {
        //计算当前装备
        userRole = DataPort.pet.GetRoleMain();

        User_ride ur = userRole.UserRide;
        if (ur != null)
        {
            equipedRideOri = ur.BaseRide;
            equipedRide = ur.BaseRide;
        }
        else
        {
            equipedRideOri = null;
            equipedRide = null;
        }

        modelRole.personSize = 100;
        modelRole.Data = userRole;
        modelRole.gameObject.SetActive(true);

        // The callback reapplies the person's layer to the whole person hierarchy once the ride is
        // set, so the ride parts take that layer too.
        if (ur != null)
            modelRole.SetRideByBaseRide(ur.BaseRide,
                () => { modelRole.person.gameObject.SetLayerRecursively(modelRole.person.gameObject.layer); });

        // 获取幻色表
        SaveFantasyData();

        this.UpdateProperty();
    }
    /// <summary>
    /// Records br as the pick for its group, then previews it. tempFantansy must already hold
    /// br.groupId, or the indexer throws; SaveFantasyData adds every group that has rides.
    /// </summary>
    internal void ChangeFanst(Base_ride br)
    {
        // 修改幻色表
        int rideGroup = br.id;
        int groupId = br.groupId;
        int currentFst = tempFantansy[groupId];

        if (currentFst != rideGroup)
        {
            tempFantansy[groupId] = rideGroup;
        }

        Instance.OnEquipBaseRide(br);
        RideDetailController.Instance.Data = br;
        this.rideController.tbView.ReloadData(-2, false);
    }

    /// <summary>
    /// 幻兽进化触发
    /// </summary>
    /// <param name="br"></param>
    public void OnUpgradeRide(Base_ride br)
    {
        // Acts only when the evolved ride is the one previewed and has a next stage, in which case
        // the preview moves to the nextId ride. The isEvo pass then syncs the picks to the current
        // values, so evolution is not reported as an unsaved change.
        if (equipedRide != null && br.id == equipedRide.id && equipedRide.nextId != 0)
        {
            // 更新幻兽数据
            Base_ride nextRide =
                DataPort.ride.ListBase.Find(
                    d => d.id == equipedRide.nextId);
            OnEquipBaseRide(nextRide);
        }
        SaveFantasyData(true);

	}

    /// <summary>
    /// Builds currentFantansy in three passes. Each group with rides first gets its lowest-id ride;
    /// then every user ride with status 1 writes BaseRide.id into its group; then the same rides
    /// write rid, and this last pass wins. For example, a group with rides 702 and 701 defaults to
    /// 701, and an active 702 replaces that.
    /// </summary>
    private void SaveFantasyData(bool isEvo = false)
    {
        // 更新幻色表
        currentFantansy.Clear();

        List<Base_ride_group> bgrs = DataPort.ride.ListBaseRideGroup;
        List<User_ride> urs = DataPort.ride.GetUserRides(true)
            .FindAll(d => d.status == 1);
        foreach (Base_ride_group brg in bgrs)
        {
            // 没有存储过对应数据
            if (!currentFantansy.ContainsKey(brg.id))
            {
                List<Base_ride> rides = brg.Rides;
                if (rides == null || rides.Count == 0)
                {
                    continue;
                }
                else
                {
                    // 按照id排序
                    rides.Sort((x, y) => x.id.CompareTo(y.id));
                    // 设置默认幻兽信息
                    currentFantansy.Add(brg.id, rides[0].id);
                }
            }
        }

        foreach (User_ride ur in urs)
        {
            currentFantansy[ur.BaseRide.groupId] = ur.BaseRide.id;
        }

        //更新临时保存
        List<User_ride> rides1 = DataPort.ride.GetUserRides(true).FindAll(d => d.status == 1);
        foreach (User_ride onGoingRide in rides1)
        {
            currentFantansy[onGoingRide.BaseRide.groupId] = onGoingRide.rid;
        }

        // A group new to tempFantansy copies the current value. An existing entry keeps the
        // player's pick unless isEvo is true, in which case it is reset to the current value.
        foreach (int groupKey in currentFantansy.Keys)
        {
            if (!tempFantansy.ContainsKey(groupKey))
            {
                tempFantansy.Add(groupKey, currentFantansy[groupKey]);
            }
            // 仅进化时同步临时数据
            if (tempFantansy[groupKey] != currentFantansy[groupKey])
            {
                if (isEvo)
                {
                    tempFantansy[groupKey] = currentFantansy[groupKey];
                    continue;
                }
            }
        }
    }


    private void OnPointerDownButtonAdd()
    {
        this.tipProperty.setDirection(1);
    }

    private void OnPointerUpButtonAdd()
    {
        this.tipProperty.setDirection(-1);
    }

    /// <summary>
    ///     是否装备了指定幻兽
    /// </summary>
    /// <param name="rid"></param>
    /// <returns></returns>
    public bool IsRideEquiped(int rid)
    {
        if (this.equipedRide != null && this.equipedRide.id == rid)
        {
            return true;
        }
        return false;
    }

    public void UpdateUITextProperty(Property prop)
    {
        txtProperty[0].text = Property.GetFieldName(PropertyField.Hp) + ":" + prop.hp.ToString("f0");
        txtProperty[1].text = Property.GetFieldName(PropertyField.Attack) + ":" + prop.attack.ToString("f0");
        txtProperty[2].text = Property.GetFieldName(PropertyField.PDef) + ":" + prop.pDef.ToString("f0");
        txtProperty[3].text = Property.GetFieldName(PropertyField.MDef) + ":" + prop.mDef.ToString("f0");
        txtProperty[4].text = Property.GetFieldName(PropertyField.CritDamageRate) + ":" + prop.critDamageRate.ToString("p0");
        txtProperty[5].text = Property.GetFieldName(PropertyField.CritReductionRate) + ":"+ prop.critReductionRate.ToString("p0");
    }

    public void UpdateProperty()
    {
        // The property tip is hidden when the player owns no rides.
        if (DataPort.ride.GetUserRides(false).Count > 0)
        {
            this.tipProperty.SetVisible(true);
            Property prop = GetRideProperty();
            TipPropertyVo data;
            if (this.tipProperty.Data == null)
            {
                data = new TipPropertyVo();
            }
            else
            {
                data = this.tipProperty.Data;
            }
            data.propData = prop;
            // animationPlay is true only when the previewed ride is not owned. color is set only
            // when nothing is previewed; otherwise it keeps whatever the reused tipProperty.Data
            // already held.
            if (equipedRide == null)
            {
                data.color = "#ffffff";
                data.animationPlay = false;
            }
            else
            {
                User_ride checkUserRide = DataPort.ride.GetUserRideId(this.equipedRide.id);
                if (checkUserRide != null)
                {
                    data.animationPlay = false;
                }
                else
                {
                    data.animationPlay = true;
                }
            }

            data.propertyfield = new PropertyField[]
            {
                PropertyField.Hp, PropertyField.Attack, PropertyField.PDef, PropertyField.MDef,
                PropertyField.CritDamageRate, PropertyField.CritReductionRate
            };
            this.tipProperty.Data = data;
        }
        else
        {
            this.tipProperty.SetVisible(false);
        }
    }

    /// <summary>
    ///     计算幻兽装备属性，包括装备幻兽及已激活的幻兽
    /// </summary>
    /// <returns></returns>
    private Property GetRideProperty()
    {
        // Starts from PerminentProperty and adds each ride returned by GetLastestUserRides for the
        // owned list. When the previewed ride is not owned, it also adds Property and PropertyUp
        // of a temporary level-1 User_ride, so the preview counts in the total.
        Property prop = User_ride.PerminentProperty;
        List<User_ride> lastestRides = DataPort.ride.GetLastestUserRides(DataPort.ride.GetUserRides(false));
        foreach (User_ride lastestRide in lastestRides)
        {
            prop += lastestRide.Property;
        }

        if (this.equipedRide != null)
        {
            User_ride ur = DataPort.ride.GetUserRideId(equipedRide.id);
            if (ur == null)
            {
                User_ride urTemp = new User_ride();
                urTemp.rid = this.equipedRide.id;
                urTemp.lv = 1;
                prop += urTemp.Property;
                prop += urTemp.PropertyUp;
            }
        }

        return prop;
    }

    public void OnEquipBaseRide(Base_ride bRide)
    {
        // This is a reference comparison. Picking the same object again does nothing, so the
        // effect, sound and reload do not repeat.
        if (this.equipedRide == bRide)
        {
            return;
        }
        this.equipedRide = bRide;
        if (bRide != null)
        {
            this.modelRole.SetRideByBaseRide(bRide,
                () => { modelRole.person.gameObject.SetLayerRecursively(modelRole.person.gameObject.layer); });
            ObjectPoolManager.Spawn(preEffRide[0], this.modelRole.transform, 3f);
            PlayEquipSound(bRide);
        }
        else
        {
            // Null removes the ride from the model and plays no effect or sound.
            this.modelRole.SetRideByBaseRide(bRide);
        }
        this.rideController.tbView.ReloadData(-2, false);

        this.UpdateProperty();
    }

    /// <summary>
    /// Maps the ride's sound code to an index into rideAudio; an unlisted code keeps index 0. Any
    /// exception from the array lookup or from playback is caught and ignored, so a too-short array
    /// never stops equipping.
    /// </summary>
    void PlayEquipSound(Base_ride bRide)
    {
        int i=0 ;
        switch (bRide.sound)
        {
            case "4011":
                i = 0;
                break;
            case "4021":
                i = 1;
                break;
            case "4031":
                i = 2;
                break;
            case "4041":
                i = 3;
                break;
            case "4051":
                i = 4;
                break;
            case "4061":
                i = 5;
                break;
            case "4071":
                i = 6;
                break;
            case "4081":
                i = 7;
                break;
            case "4091":
                i = 8;
                break; 
        }
        try
        {
            AudioClip clip = rideAudio[i];
            BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(clip);
        }
        catch (Exception)
        {
        }
    }

    public void PlayEffRideLvUp(int rid)
    {
        if (equipedRide != null && rid == equipedRide.id)
        {
        }
    }

    /// <summary>
    /// When something changed, the save dialog closes the screen through the callback. Otherwise
    /// the model is hidden and the screen closes at once.
    /// </summary>
    public void OnClose()
    {
        if (isChanged())
        {
            DressUpSaveController.CB = () =>
            {
                MainController.CloseUI("RideDressUp");
            };
            OpenRideUpSaveController();
        }
        else
        {
            HideModels();
            MainController.CloseUI("RideDressUp");
        }
    }

    /// <summary>
    /// Passes at most one ride to the save dialog. If the previewed ride is owned, that ride goes
    /// in. If not, it goes in only when vip, signId and firstRecharge are -1 and isPokedex and
    /// isHatch are 0; otherwise equipedRideOri goes in when it is not null. With nothing previewed,
    /// the list is empty.
    /// </summary>
    private void OpenRideUpSaveController()
    {
        List<object> changedDressList = new List<object>();

        if (this.equipedRide !=null)
        {
            User_ride uRide = DataPort.ride.GetUserRideId(this.equipedRide.id);
            if (uRide != null) //有
            {
                changedDressList.Add(equipedRide);
            }
            else//没有判断下
            {
                if (equipedRide.vip==-1&&equipedRide.signId==-1&&equipedRide.firstRecharge==-1&&equipedRide.isPokedex==0&&equipedRide.isHatch==0)
                {
                    changedDressList.Add(equipedRide);
                }
                else if (equipedRideOri!=null)
                {
                    changedDressList.Add(equipedRideOri);
                }
            }
        }

        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "DressUpSave", ViewState.Show,
            changedDressList, true, false, false);
    }

    /// <summary>
    /// Returns the first dress whose part matches, or null when the list is empty or nothing
    /// matches.
    /// </summary>
    private Base_dress GetBaseDressPartFromList(int part, List<Base_dress> ls)
    {
        foreach (Base_dress bd in ls)
        {
            if (bd.part == part)
            {
                return bd;
            }
        }
        return null;
    }

    public void HideModels()
    {
        modelRole.gameObject.SetActive(false);
    }

    /// <summary>
    /// True when preview and original differ by id, when exactly one of them is null, or when any
    /// group pick differs. For example, original 301 and preview 301 with one differing group pick
    /// still returns true. It returns false when no screen instance exists.
    /// </summary>
    public static bool isChanged()
    {
        if (Instance == null)
        {
            return false;
        }
        
        bool result = false;
        if (Instance.equipedRideOri != null && Instance.equipedRide != null)
        {
            if (Instance.equipedRideOri.id != Instance.equipedRide.id)
            {
                result = true;
            }
        }
        else if (Instance.equipedRideOri != null || Instance.equipedRide != null)
        {
            result = true;
        }
        if (Instance != null && Instance.GetChangedRide().Count > 0)
        {
            result = true;
        }
        return result;
    }

    public void DirectSaveNoneAsk()
    {
        MainController.CloseUI("RideDressUp");
    }
    #endregion

    /// <summary>
    /// Lists the picked ride id for each group where tempFantansy differs from currentFantansy.
    /// Each tempFantansy key is looked up in currentFantansy, so every key must exist in both maps.
    /// </summary>
    public List<int> GetChangedRide()
    {
        List<int> tempList = new List<int>();
        foreach (int key in tempFantansy.Keys)
        {
            if (tempFantansy[key] != currentFantansy[key])
            {
                tempList.Add(tempFantansy[key]);
            }
        }
        return tempList;
    }

    /// <summary>
    /// Once the screen is fully hidden, runs any pending CommonAPI save callback with its stored
    /// object, then clears it.
    /// </summary>
    protected override void OnAfterHide()
    {
        base.OnAfterHide();

        if (CommonAPI.saveCallBack != null)
        {
            CommonAPI.saveCallBack(CommonAPI.saveCallBackObj);
            CommonAPI.clesrCB();
        }
    }
}
