/*
 * Shows one ride group as a list row. UpdateUI picks the ride to display: the owned ride that
 * RideUpController.tempFantansy maps the group to, or else the group's first ride. It then sets
 * the name and level text, the yellow button's text and style for that ride's unlock route, and a
 * once-per-second hatch countdown when a ride in the group is hatching. bRideLast holds the ride
 * currently shown, and every click handler (equip, yellow button, buy, upgrade, card draw) acts on
 * it; the two text-update methods also overwrite it, so tapping a sub-cell changes which ride
 * those buttons target. Start wires clicks on the sub-cells and on the row itself, and forwards
 * them through the public Action fields. When the VIP, first top-up or sign-in views return,
 * UpdateAfterGetRide refreshes the row and the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 怪物列表控件。
/// </summary>
public class RideGroupListCell : UIDataController<Base_ride_group>
{
    /// <summary>
    /// Invoked by OnClickRideComCell after this row has already updated its own name and level text
    /// for the tapped ride.
    /// </summary>
    public Action<RideGroupListCell, RideComCell> onClickRideComCellCall;
    /// <summary>
    /// Invoked by OnClickListCell when the row's own Button is clicked.
    /// </summary>
    public Action<RideGroupListCell> onClickRideGroupListCellCall;
    public Action<RideGroupListCell> onClickTestRide;

    /// <summary>
    /// 0，升级按钮，1，激活按钮 ，2培养
    /// </summary>
    [SerializeField]
    private Sprite[] imgButton;

    /// <summary>
    /// Start hooks the click of every element, but UpdateUI only ever sets Data on element 0.
    /// </summary>
    [SerializeField]
    private RideComCell[] rideComCells;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txt_lv;
    [SerializeField]
    private Text txtReminder;
    [SerializeField]
    private Button btnBlue;
    [SerializeField]
    private Text txtBtnEquip;
    [SerializeField]
    private Button btnUpgrade;
    [SerializeField]
    private Text txtBtnUpgrade;
    [SerializeField]
    private GameObject buyInfo;
    [SerializeField]
    private Image imgCostType;
    [SerializeField]
    private Text textCost;
    /// <summary>
    /// Only index 2 is used here, as the cost icon on the purchase route.
    /// </summary>
    [SerializeField]
    private Sprite[] spExpendType;
    [SerializeField]
    private GameObject img_lock;
    /// <summary>
    /// The ride the buttons act on. It is set by UpdateUI and by both UpdateUITextWith methods, and
    /// cleared in OnDestroy.
    /// </summary>
    [HideInInspector]
    public Base_ride bRideLast;
    /// <summary>
    /// Indexed by the style value passed to SetUpgradeButtonStyle, together with imgStyle and
    /// imgButton; the calls here pass 0 or 1, so each array needs at least two entries.
    /// </summary>
    [SerializeField]
    private string[] fontStyle;
    [SerializeField]
    private Sprite[] imgStyle;
    [SerializeField]
    private Text txt_tower;
    /// <summary>
    /// RideGet and RideUnGet are always toggled in opposite states by SetStatusActive.
    /// </summary>
    [SerializeField]
    private GameObject RideGet;
    [SerializeField]
    private GameObject RideUnGet;

    //孵化倒计时
    [SerializeField]
    private UISliderController slider;
    [SerializeField]
    private Text txt_leastTime;

    //孵化蛋
    private User_ride hatchRide;
    [SerializeField]
    private GameObject pref_egg;
    /// <summary>
    /// Filled at runtime from pref_egg and parented under transformAdd; reused while it exists.
    /// </summary>
    [SerializeField]
    private GameObject egg;
    [SerializeField]
    private RectTransform transformAdd;//特效展示位置

    /// <summary>
    /// Invoked with bRideLast by OnClickGoToCardDraw, which is the pokedex route of the yellow
    /// button; cleared in OnDestroy.
    /// </summary>
    public Action<Base_ride> OnClickGoToCardDrawAct;

    /// <summary>
    /// onClick is assigned rather than added, so each sub-cell reports only to this row; the Button
    /// on the row itself is optional.
    /// </summary>
    private void Start()
    {
        foreach (var rideCell in rideComCells)
        {
            rideCell.onClick = OnClickRideComCell;
        }

        Button btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(OnClickListCell);
        }
    }

    /// <summary>
    /// The string must match the method name exactly, because Unity's Invoke APIs look methods up
    /// by name.
    /// </summary>
    private void CancelInvokeFunc()
    {
        //取消倒计时刷新
        if (IsInvoking("UpdateHatchTimer"))
        {
            CancelInvoke("UpdateHatchTimer");
        }
    }

    /// <summary>
    /// 要显示坐骑组的信息
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();

        // Any running countdown is stopped first, so a refresh never leaves two repeats on the
        // same cell.
        CancelInvokeFunc();

        // rs[0] is the fallback ride in several places below, so the group must have at least one
        // ride.
        List<Base_ride> rs = data.Rides;

        User_ride uRideLast = null;

        // Finds the first ride in the group that the user owns at level 1 or above; level 0 means
        // not yet hatched or not yet unlocked.
        int indexValid = rs.FindIndex((d) => {
            if (DataPort.ride.IsContainRideId(d.id))
            {
                User_ride tempUserRide = DataPort.ride.GetUserRideId(d.id);
                if (tempUserRide != null && tempUserRide.lv > 0)
                {
                    return true;
                }
            }
            return false;
        });

        // indexValid only decides whether the owned branch is taken; its value is not used to pick
        // the ride.
        if (indexValid != -1)
        {
            int groupId = rs[0].groupId;

            // The group's id is looked up in tempFantansy with an indexer, so a group without an
            // entry there throws; the ride shown is that map's choice, not necessarily the one
            // found at indexValid.
            int id = RideUpController.Instance.tempFantansy[groupId];
            uRideLast = DataPort.ride.GetUserRideId(id);

            rideComCells[0].Data = uRideLast.BaseRide;
        }
        else
        {
            rideComCells[0].Data = rs[0];
        }

        // Drives the choice of reminder text at the end of UpdateUI.
        bool isGet = false; //是否已经获得

        if (uRideLast != null)
        {
            //已获得
            SetStatusActive(true);
            img_lock.SetActive(false);
            isGet = true;
            UpdateUITextWithUserRide(uRideLast);
            //按钮
            bRideLast = uRideLast.BaseRide;
            int uRideCurEquip = uRideLast.equip;

            Property p = uRideLast.Property;

            // Level is set to lvMax on a copy, so the max-level properties can be read without
            // touching the owned ride.
            User_ride maxUserRide = uRideLast.Copy();
            maxUserRide.lv = bRideLast.lvMax;
            Property maxProperty = maxUserRide.Property;

            buyInfo.SetActive(false);
            // Owned rides always get style 0 at the default width, with the button enabled.
            txtBtnUpgrade.text = Language.Get(30037);
            SetUpgradeButtonStyle(0, -1f);
            btnUpgrade.interactable = true;

            if (RideUpController.Instance.IsRideEquiped(uRideLast.rid))
            {
                txtBtnEquip.text = Language.Get(30038);
            }
            else
            {
                txtBtnEquip.text = Language.Get(30039);
            }
            txt_tower.gameObject.SetActive(false);
        }
        else
        {
            // Not owned: the group's first ride is shown and becomes the target of the buttons.
            bRideLast = rs[0];

            UpdateUITextWithBaseRide(rs[0]);

            // A ride at level 0 with hatchTime above 0 is still hatching; that case shows the egg
            // and countdown in place of the unlock routes.
            int hatchIndex = rs.FindIndex(
                (d) => {
                if (DataPort.ride.IsContainRideId(d.id))
                {
                    User_ride tempUserRide = DataPort.ride.GetUserRideId(d.id);
                    if (tempUserRide != null && tempUserRide.lv == 0 && tempUserRide.hatchTime > 0)
                    {
                        return true;
                    }
                }
                return false;
            });

            if (hatchIndex != -1)
            {
                // hatchRide is the first ride in this list with hatchTime above 0, and
                // UpdateHatchTimer reads it every second.
                List<User_ride> hatchingList = DataPort.ride.GetListUserRidesByGroup(Data, true);
                hatchRide = hatchingList.Find(
                                (d) => {
                    return d.hatchTime > 0;
                }
                            );

                //孵化蛋，设置所有状态都为false
                SetStatusActive(false);

                // The egg is created once and kept across refreshes; OnDestroy removes it.
                if (egg == null)
                {
                    egg = GameObject.Instantiate<GameObject>(pref_egg);
                    egg.transform.SetParent(transformAdd, false);
                }

                // Called once at once so the text is right before the first repeat, which
                // InvokeRepeating only fires after one second.
                UpdateHatchTimer();

                // Repeats every second after a one-second delay, until UpdateHatchTimer reaches
                // zero or CancelInvokeFunc runs.
                InvokeRepeating("UpdateHatchTimer", 1, 1);
            }
            else
            {
                hatchRide = null;
                SetStatusActive(true);
                txt_tower.gameObject.SetActive(false);
                img_lock.SetActive(false);
                isGet = false;

                // Unlock routes are checked in this order: hatch, pokedex, VIP, first top-up,
                // sign-in, tower, then purchase. OnClickBtnYellow uses a matching order, so change
                // both together.
                if (bRideLast.isHatch == 1)
                {
                    // The hatch route shows the lock and the 30040 text and hides the cost.
                    // btnUpgrade.interactable is not set here, so it keeps its value from an
                    // earlier refresh.
                    SetStatusActive(true);//显示的是孵化顺位最小的那个如果当前组孵化的不是该坐骑的话

                    txtBtnUpgrade.text = Language.Get(30040);
                    SetUpgradeButtonStyle(0, -1);
                    img_lock.SetActive(true);
                    isGet = false;
                    buyInfo.SetActive(false);
                    
                }
                //图鉴解锁
                else if (bRideLast.isPokedex == 1)
                {
                    buyInfo.SetActive(false);
                    SetStatusActive(true);

                    txt_tower.gameObject.SetActive(false);
                    txtBtnUpgrade.text = Language.Get(30041);
                    // A width of 186.4 widens the button past the default 138.4.
                    SetUpgradeButtonStyle(0, 186.4f);
                    img_lock.SetActive(false);
                    isGet = false;
                }
                //VIP解锁
                else if (bRideLast.vip != -1)
                {
                    buyInfo.SetActive(false);
                    // The required VIP level is inserted into the button text.
                    txtBtnUpgrade.text = Language.Get(30042, new string[] { bRideLast.vip.ToString() });
                    SetUpgradeButtonStyle(1, 186.4f);
                    btnUpgrade.interactable = true;
                }
                //首储解锁
                else if (bRideLast.firstRecharge != -1)
                {
                    buyInfo.SetActive(false);
                    txtBtnUpgrade.text = Language.Get(30043);
                    // txtY of 0 moves the button text up from the default of -10.61.
                    SetUpgradeButtonStyle(1, -1, 0);
                    btnUpgrade.interactable = true;
                }
                //签到解锁
                else if (bRideLast.signId != -1)
                {
                    buyInfo.SetActive(false);
                    txtBtnUpgrade.text = Language.Get(30044);
                    SetUpgradeButtonStyle(1, -1);
                    btnUpgrade.interactable = true;
                }

                //塔解锁
                else if (bRideLast.tower != -1)
                {
                    buyInfo.SetActive(false);
                    // The tower route counts as met once the main tower's passlayer reaches the
                    // ride's tower value; until then the lock and the tower text are shown.
                    if (bRideLast.tower <= DataPort.tower.GetMainTower().passlayer)
                    {
                        // Tower reached: the cost is shown and the lock is hidden.
                        buyInfo.SetActive(true);
                        img_lock.gameObject.SetActive(false);
                        txt_tower.gameObject.SetActive(false);
                    }
                    else
                    {
                        txt_tower.gameObject.SetActive(true);
                        img_lock.gameObject.SetActive(true);
                    }

                    txtBtnUpgrade.text = Language.Get(30045);
                    txt_tower.text = Language.Get(30046, new string[] { bRideLast.tower.ToString() });

                    SetUpgradeButtonStyle(0, -1);
                }
                //购买
                else
                {
                    buyInfo.SetActive(true);
                    // Purchase route: the cost icon is spExpendType[2].
                    imgCostType.sprite = spExpendType[2];
                    // price holds "a:b" pairs and the part after the colon is shown as the cost.
                    textCost.text = (bRideLast.price).ToArray(':', true, true)[1];

                    img_lock.SetActive(false);
                    txtBtnUpgrade.text = Language.Get(30045);
                    SetUpgradeButtonStyle(0, -1);
                    btnUpgrade.interactable = true;
                }

                // This check uses the group data's id, and the not-equipped text is 30030 rather
                // than the 30039 used for owned rides.
                if (RideUpController.Instance.IsRideEquiped(data.id))
                {
                    txtBtnEquip.text = Language.Get(30038);
                }
                else
                {
                    txtBtnEquip.text = Language.Get(30030);
                }

                if (bRideLast.exId == 0)
                {

                    // When shopId is set, the cost text is written again from price, whatever
                    // route was chosen above.
                    if (bRideLast.shopId > 0)
                    {
                        textCost.text = (bRideLast.price).ToArray(':', true, true)[1];
                    }
                    else if (bRideLast.achvId > 0)
                    {
                        // The reminder names the achievement found by achvId.
                        Base_achieve achieve = Singleton.Instance.DBH.GetBaseData<Base_achieve>(bRideLast.achvId);
                        txtReminder.text = Language.Get(30047, new string[] { achieve.name });
                    }
                    else if (bRideLast.activityId > 0)
                    {
                        txtReminder.text = Language.Get(30048);
                    }
                    else
                    {
                        txtReminder.text = Language.Get(30049);
                    }


                }
                else
                {
                    // exId points to another ride, and the reminder names that ride.
                    Base_ride eRide = DataPort.ride.ListBase.Find((d) => { return d.id == bRideLast.exId; });
                    txtReminder.text = Language.Get(30050, new string[] { eRide.name });
                }
            }

        }

        // In the owned branch bRideLast is uRideLast.BaseRide, so this reads the shown ride's
        // propertyUp JSON.
        Property uProperty = new Property();
        uProperty.InitValueFromJson(bRideLast.propertyUp);
        // For a ride not yet owned, this text replaces any reminder set above.
        if (!isGet) //未激活
        {
            txtReminder.text = Language.Get(30051, new string[] { uProperty.ToStringArray(":", false).ToString("  ") });
        }
        else
        {
            // Three cases: no next stage and no exId gives the plain property list joined by two
            // spaces; a next stage gives text 30052; otherwise (exId set, no next stage) the list
            // is joined with ":".
            if (uRideLast.BaseRide.nextId == 0 && uRideLast.BaseRide.exId == 0)
            {
                txtReminder.text = uProperty.ToStringArray(":", false).ToString("  ");
            }
            else if (uRideLast.BaseRide.nextId != 0)
            {
                Base_ride nextBRide = DataPort.ride.ListBase.Find((d) => { return d.id == uRideLast.BaseRide.nextId; });
                Property nextProperty = new Property();
                nextProperty.InitValueFromJson(nextBRide.propertyUp);
                string myAtkSpeed = (uProperty.ToStringArray(":", false).ToString(string.Empty));
                string nextAtkSpeed = (nextProperty.ToStringArray(":", false).ToString(string.Empty));
                // Keeps only what follows the first colon of the next stage's text, so the
                // reminder shows the current line and then just the next value.
                string substr = nextAtkSpeed.Substring(nextAtkSpeed.IndexOf(':') + 1);
                // Example: if the next stage's text is "X:12", substr is "12", and it follows the
                // current line in 30052.
                txtReminder.text = Language.Get(30052, new string[] { myAtkSpeed, substr });
            }
            else
            {
                txtReminder.text = uProperty.ToStringArray(":", false).ToString(":");
            }

        }
    }

    /// <summary>
    /// 孵化倒计时
    /// </summary>
    public void UpdateHatchTimer()
    {
        //现在的时间 与 座骑的那么时间 去算 剩余多久孵化完成

        int _hatchTime = hatchRide.hatchTime - Singleton.Instance.curServerTime;
        // Negative remainders clamp to 0; for example, hatchTime 1000 with server time 1200 gives
        // -200, which becomes 0.
        _hatchTime = _hatchTime >= 0 ? _hatchTime : 0;

        // The repeat stops itself once the time is up; the server report is sent by
        // RideHatchReNew.
        if (_hatchTime == 0)
        {
            CancelInvoke("UpdateHatchTimer");
        }

        // The remaining seconds go through Func.dateFormat into language text 30053.
        txt_leastTime.text = Language.Get(30053, new string[] { Func.dateFormat("xx:xx:xx", _hatchTime) });

        // Progress assumes a 54000-second hatch: e.g. 13500 s left gives 1 - 13500/54000 = 0.75.
        // Longer times are clamped to 0.
        float _value = 1f - ((1f * _hatchTime) / 54000);

        // Clamps to the range 0 to 1, so a remainder above 54000 s shows an empty bar.
        _value = _value < 0 ? 0 : _value > 1 ? 1 : _value;
        slider.fillAmount = _value;
    }

    /// <summary>
    /// 设置 ShowButton 的样式 0 培养； 1激活
    /// </summary>
    private void SetUpgradeButtonStyle(int value = 0, float width = -1, float txtY = -10.61f)
    {
        // value indexes fontStyle, imgStyle and imgButton together.
        txtBtnUpgrade.font = LanguageKit.GetFont(fontStyle[value]);

        txtBtnUpgrade.transform.SetLocalPositionY(txtY);

        var t = btnUpgrade.GetComponent<Button>();
        // SpriteState is a struct, so it is copied, its pressed sprite is changed, and it is
        // assigned back; editing the copy alone would have no effect.
        SpriteState stateData = t.GetComponent<Selectable>().spriteState;
        stateData.pressedSprite = imgStyle[value];
        t.GetComponent<Selectable>().spriteState = stateData;

        btnUpgrade.GetComponent<Image>().sprite = imgButton[value];

        // -1 means "use the default width" of 138.4.
        if (width == -1)
        {
            btnUpgrade.rectTransform().SetWdith(138.4f);
        }
        else
        {
            btnUpgrade.rectTransform().SetWdith(width);
        }
    }

    private void OnClickRideComCell(RideComCell c)
    {
        // The tapped ride's name and level are shown, using owned data when it exists.
        Base_ride r = c.Data;
        User_ride ru = DataPort.ride.GetUserRideId(r.id);
        // Both update methods also set bRideLast, so the buttons then act on the tapped ride.
        if (ru != null) UpdateUITextWithUserRide(ru); else UpdateUITextWithBaseRide(r);
        if (onClickRideComCellCall != null)
        {
            onClickRideComCellCall(this, c);
        }
    }

    /// <summary>
    /// 列表条目点击，弹出坐骑详细面板
    /// </summary>
    private void OnClickListCell()
    {
        WeakTip.NextStep("XXOOa");

        // The row does nothing else on click; the listener decides what opens.
        if (onClickRideGroupListCellCall != null)
        {
            onClickRideGroupListCellCall(this);
        }
    }

    private void UpdateUITextWithUserRide(User_ride uRide)
    {
        Base_ride rUse = uRide.BaseRide;
        txtName.text = rUse.name;
        // Language text 184 takes the current level and the max level.
        txt_lv.text = Language.Get(184, new string[] { uRide.lv.ToString(), rUse.lvMax.ToString() });

        bRideLast = rUse;
    }

    private void UpdateUITextWithBaseRide(Base_ride bRide)
    {
        // A ride not owned always shows level "0" out of lvMax.
        string uRideLv = "0";
        txtName.text = bRide.name;
        txt_lv.text = (Language.Get(184, new string[] { uRideLv, bRide.lvMax.ToString() }));

        bRideLast = bRide;
    }

    void OnDestroy()
    {
        // Stops the countdown so it does not call UpdateHatchTimer after the row is gone.
        CancelInvokeFunc();
        bRideLast = null;

        // The egg is a separate instance made by this row, so the row destroys it.
        if (egg != null)
            Destroy(egg.gameObject);

        // Drops the card-draw listener so it is not held after destruction.
        OnClickGoToCardDrawAct = null;
    }

    /// <summary>
    /// 切换装备
    /// </summary>
    public void OnClickBtnEquipRide()
    {
        // Passing null unequips; passing the ride equips it.
        RideUpController.Instance.OnEquipBaseRide(RideUpController.Instance.IsRideEquiped(bRideLast.id) ? null : bRideLast);
    }

    public void OnClickBtnYellow()
    {
        // Owned rides open the detail panel; the unlock routes below apply only when the ride is
        // not owned.
        User_ride rUser = DataPort.ride.GetUserRideId(bRideLast.id);
        if (rUser != null)
        {
            RideController.Instance.OnShowDetailFromRideGroupListCell(this);
        }
        else
        {
            // The VIP check here is vip > -1, while UpdateUI tests vip != -1.
            bool isCanVipUnLock = bRideLast.vip > -1;
            bool isCanPokedexUnLock = bRideLast.isPokedex == 1;
            bool isCanHatch = bRideLast.isHatch == 1;
            // Hatch-only rides show a tip and nothing else.
            if (isCanHatch)
            {
                DataPort.tip.ViewSys(Language.Get(30055));
            }
            else if (isCanPokedexUnLock)
            {
                OnClickGoToCardDraw();
            }
            else if (isCanVipUnLock)
            {
                // The VIP view opens on the level the ride needs.
                VipSelectType param = new VipSelectType(-1);
                param.selectVip = bRideLast.vip;
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIP", ViewState.Show, param, true, false, false, (o) =>
                {
                    UIView viw = o.GetComponent<UIView>();
                    //when return back to this view,will runing the calling
                    viw.stateTransform[1].callAfterEnterState.AddListener(() =>
                    {
                        this.UpdateAfterGetRide();
                    });
                });
            }
            else if (bRideLast.firstRecharge != -1)
            {
                // While the FirstRecharge feature is closed, only tip 30056 shows and no view
                // opens.
                bool isOpenRecharge = OpenFunc.IsOpen("FirstRecharge");
                if (!isOpenRecharge)
                {
                    DataPort.tip.ViewSys(Language.Get(30056));
                    return;
                }

                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "FirstRecharge", ViewState.Show, null, true, false, false, (o) =>
                {
                    UIView viw = o.GetComponent<UIView>();
                    //when return back to this view,will runing the calling
                    viw.stateTransform[1].callAfterEnterState.AddListener(() =>
                    {
                        this.UpdateAfterGetRide();
                    });
                });
            }
            else if (bRideLast.signId != -1)
            {
                // The Activity view opens under MainController.ContainerMiddle with parameter 3.
                UIViewSwitcher.LoadToState(MainController.ContainerMiddle.transform, "Activity", ViewState.Show, 3, true, false, false, (o) =>
                {
                    UIView viw = o.GetComponent<UIView>();
                    //when return back to this view,will runing the calling
                    viw.stateTransform[1].callAfterEnterState.AddListener(() =>
                    {
                        this.UpdateAfterGetRide();
                    });
                });
            }
            else if (bRideLast.tower != -1 && bRideLast.tower > DataPort.tower.GetMainTower().passlayer)
            {
                // Tower not yet reached: a tip gives the required layer. Once it is reached, the
                // ride falls through to the purchase route.
                DataPort.tip.ViewSys(Language.Get(30057, new string[] { bRideLast.tower.ToString() }));
            }
            else
            {
                // Purchase is the last route, as in UpdateUI.
                OnClickBtnBuyRide();
            }
        }
    }

    /// <summary>
    /// The refresh path depends on which panel is open: the dress panel is checked first, then the
    /// mount panel.
    /// </summary>
    protected void UpdateAfterGetRide()
    {
        //load form dress panel
        if (DressController.Instance != null)
        {
            this.UpdateUI();
            DressController.Instance.tbView.ReloadData(-2, false);
        }
        //load form mount panel
        else if (RideController.Instance != null)
        {
            // From the mount panel, the table and RideUpController refresh; this row is not
            // refreshed directly here.
            RideController.Instance.tbView.ReloadData(-2, false);
            RideUpController.Instance.UpdataUI();
        }
    }

    /// <summary>
    /// 购买操作
    /// </summary>
    public void OnClickBtnBuyRide()
    {
        // A hatch-only ride cannot be bought; the same tip as the yellow button is shown.
        if (bRideLast.isHatch == 1)
        {
            DataPort.tip.ViewSys(Language.Get(30055));
            return;
        }

        // The purchase itself is done by the TipRideBuy view, which receives this vo.
        BuyRideVo vo = new BuyRideVo();
        vo.ride = bRideLast;
        // The refresh runs only while the mount panel's RideController exists.
        vo.OnSucceed = (r) =>
        {
            if (RideController.Instance)
            {
                RideUpController.Instance.UpdataUI();
                RideController.Instance.tbView.ReloadData(-2, false);
            }
        };
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipRideBuy", ViewState.Show, vo, false, false, false, (o) => { });
    }

    /// <summary>
    /// 升级操作 
    /// </summary>
    public void OnClickBtnUpgrade()
    {
        // The ride must be owned here, because uRide.lv is read with no null check.
        User_ride uRide = DataPort.ride.GetUserRideId(bRideLast.id);
        // Below lvMax the ride levels up for gold; at lvMax it grows up to the next stage.
        if (uRide.lv < bRideLast.lvMax)
        {
            // The cost of the next level comes from the current level.
            int price = DataPort.ride.GetRideNextCostCoin(bRideLast, (int)uRide.lv);
            // When gold is short, tip 12013 shows and no request is sent.
            if (DataPort.user.data.gold < price) { DataPort.tip.ViewSys(Language.Get(12013)); return; }

            JsonData jd = new JsonData();
            jd["rid"] = bRideLast.id;
            // On reply, the level-up effect plays and the table reloads.
            SocketController.api("Ride.LvUp", jd, (j) =>
            {
                RideUpController.Instance.PlayEffRideLvUp(uRide.rid);
                RideController.Instance.tbView.ReloadData(-2, false);
            }, true);
        }
        else
        {
            //坐骑升阶
            if (textCost.text.Contains("red"))
            {
                // When the cost text contains "red", the buy tip opens with tip 30035 and
                // Ride.GrowUp is not sent.
                OpenBuyTip();
                DataPort.tip.ViewSys(Language.Get(30035));
                return;
            }

            JsonData jd = new JsonData();
            jd["rid"] = bRideLast.id;
            // On reply, RideUpController handles the upgrade of bRideLast.
            SocketController.api("Ride.GrowUp", jd, (j) =>
            {
                RideUpController.Instance.OnUpgradeRide(bRideLast);
            }, true);
        }
    }

    private void OpenBuyTip()
    {
        TipBuyVo vo = new TipBuyVo();
        // The item and the shop row are found by the same item id; the shop row is matched by its
        // award string "i_" plus that id.
        Base_item item = Singleton.Instance.DBH.SelectFirstDB<Base_item>("base_item", "id=" + 1011);
        Base_shop content = Singleton.Instance.DBH.SelectFirstDB<Base_shop>("base_shop", "award='i_" + 1011 + "'");
        vo.baseId = item.id;
        vo.name = item.name;
        vo.content = item.info;
        vo.currency = Currency.Spar;
        vo.originData = item;
        // baseId is set twice; the shop id written last is the value passed on.
        vo.baseId = content.id;
        vo.price = content.price;
        // After a successful purchase, the properties refresh and the ride list reloads to the
        // top.
        vo.onSuccess = delegate()
        {
            RideUpController.Instance.UpdateProperty();
            RideController.Instance.ReloadToTop();
        };
        DataPort.tip.ViewBuy(vo);
    }

    /// <summary>
    /// 设置状态
    /// </summary>
    public void SetStatusActive(bool value)
    {
        // RideGet and RideUnGet are always set to opposite states.
        RideGet.SetActive(value);
        RideUnGet.SetActive(!value);
    }

    public void OnClickGoToCardDraw()
    {
        // With no listener attached, the pokedex route does nothing.
        if (OnClickGoToCardDrawAct != null)
            OnClickGoToCardDrawAct(bRideLast);
    }

}
