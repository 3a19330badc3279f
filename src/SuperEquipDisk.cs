/*
 * Drives the artifact star-upgrade panel. SetData reads the artifact's level and sort and looks up
 * either the next star-upgrade row or the next evolution row. From that it picks one of three
 * states (status 0 star upgrade, 1 evolution, 2 fully maxed), fills the cost list shown by the
 * TableView, and pushes the selection into the SuperEquipPoint displays. Init must run first,
 * because SetEquipPointData walks the superEquipPoint array. Point clicks come back through
 * callbacks that rerun SetData with the chosen index, and both button handlers send socket
 * requests using the cost and state SetData left behind.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuperEquipDisk : MonoBehaviour {
    #region SET

    [SerializeField]
    private GameObject obj_upgradePanel;

    [SerializeField]
    private GameObject obj_fullPanel;
    [SerializeField]
    private Button btn_upgrade;
    [SerializeField]
    private Button btn_upgradeEvo;
    [SerializeField]
    private TableView tableView;
    [SerializeField]
    private GameObject pref_cell;
    [SerializeField]
    private Text txt_star_num;
    [SerializeField]
    private Text txt_succeed;
    [SerializeField]
    private Text txt_btn;
    [SerializeField]
    private PointDownUp tipLuckClickArea;
    [SerializeField]
    private GameObject tipLuck;

    [SerializeField]
    private GameObject obj_prop;
    [SerializeField]
    private GameObject obj_art;
    [SerializeField]
    private Image img_prop;
    [SerializeField]
    private Text txt_prop_name;
    [SerializeField]
    private Text txt_prop;
    [SerializeField]
    private Text txt_add;
    [SerializeField]
    private Image img_nextArt;
    [SerializeField]
    private Sprite[] spr_prop;

    /// <summary>
    /// Invoked at the end of OnClickBtnUpgrade right after the request is sent and before any
    /// reply, and only when the cost check passed.
    /// </summary>
    public Action<User_artifact> OnClickUpgrade;
    #endregion

    /// <summary>
    /// Set by Init; indexed by artifact id minus one both in SetEquipPointData and when placing the
    /// star-up effect.
    /// </summary>
    private SuperEquipPoint[] superEquipPoint;
    /// <summary>
    /// Zero-based selected point, compared with _ua.sort, which is the zero-based index of the next
    /// star because the matching row has sort equal to ua.sort + 1.
    /// </summary>
    private int curSelect;
    [SerializeField]
    private GameObject effSuerEquipStarUp;
    /// <summary>
    /// Last artifact passed to SetData; OnClickPoint and both button handlers reuse it.
    /// </summary>
    private User_artifact _ua;

    /// <summary>
    /// Comma-separated cost of the row SetData picked, checked with IsUpgradeItemEnough before
    /// either request; left unchanged when SetData finds no row.
    /// </summary>
    string _cost = string.Empty;

    [SerializeField]
    private Text txt_upgradeInfo;

    /// <summary>
    /// 0 means a star can be bought, 1 evolution is offered, 2 the artifact is maxed; set only by
    /// SetData.
    /// </summary>
    private int status;
    /// <summary>
    /// True only in state 0 when the selected point is the next star; greys the button and colours
    /// the property text.
    /// </summary>
    private bool isCanUpgrade = false;
    /// <summary>
    /// Set only by SetPropertyDisplay; SetData declares a local of the same name that shadows it.
    /// </summary>
    private Base_artifact_star_upgrade basu;
    /// <summary>
    /// Copy of basu taken when the star request is sent, so the failure message uses that row's
    /// luck even if the selection changes before the reply.
    /// </summary>
    private Base_artifact_star_upgrade basuAPI;


    public void Init(SuperEquipPoint[] sep) {
        superEquipPoint = sep;
    }

    /// <summary>
    /// Server times of the last accepted press of each button, used to ignore presses less than two
    /// seconds apart.
    /// </summary>
    private int curTimec;
    private int curTimeu;
    /// <summary>
    /// Does nothing while the panel is inactive. An index of -1 selects ua.sort clamped to the last
    /// spec index, e.g. sort 5 with five spec entries gives curSelect 4.
    /// </summary>
    public void SetData(User_artifact ua, int index = -1) {
        if (!this.gameObject.activeInHierarchy) { return; }
        if (index == -1) {
            int sort = ua.sort;
            sort = sort < ua.spec.Length ? sort : ua.spec.Length - 1;
            curSelect = sort;
        } else {
            curSelect = index;
        }

        _ua = ua;

        //　全满
        if (ua.lv == 1 && DataPort.artifact.IsUserArtifactActivedAll(ua)) {
            // Level 1 with every point activated: show the upgrade panel without the property
            // block and offer evolution using the level 2 evolution row.
            obj_fullPanel.transform.localScale = Vector3.zero;
            obj_upgradePanel.transform.localScale = Vector3.one;

            obj_prop.SetActive(false);

            Base_artifact_upgrade bau = null;

            //　找到1级的圣器进化
            bau = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == 2);

            if (bau != null) {
                _cost = bau.cost;
                // One cost cell per comma-separated item; listVo feeds the TableView delegates set
                // in Awake, so it must be rebuilt before ReloadData.
                string[] costs = bau.cost.ToArray(',');
                listVo.Clear();
                for (int i = 0; i < costs.Length; i++) {
                    SuperEquipCostCellVo sec = new SuperEquipCostCellVo();
                    sec.cost = costs[i];
                    listVo.Add(sec);
                }
                tableView.ReloadData(-2, false);
                // -1 makes the point display keep its previous selection and leave its toggles
                // alone.
                SetEquipPointData(ua, ua.lv, -1);
                // -1 hides both the luck and the success-rate texts.
                SetLuckAndSucceed(-1, -1);
                // Buttons are hidden by zero scale rather than deactivation, so they keep their
                // active state.
                btn_upgrade.transform.localScale = Vector3.zero;
                btn_upgradeEvo.transform.localScale = Vector3.one;
                txt_upgradeInfo.transform.localScale = Vector3.one;
                isCanUpgrade = false;
                status = 1;
            }
        } else if (ua.lv > 1) {

            // Above level 1 stars are bought one by one; a level 1 artifact that is not fully
            // activated matches neither branch and only gets the property and badge refresh at the
            // end.
            obj_prop.SetActive(true);

            Base_artifact_star_upgrade basu = null;

            basu = DataPort.artifact.ListBaseArtifactStarUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv && d.sort == ua.sort + 1);

            // 当前阶达到满级
            if (basu == null) {
                // 看是否可以进化
                Base_artifact_upgrade bau = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv + 1);
                // 不能进化代表升到最大阶了
                if (bau == null) {
                    // No next star and no next evolution: show the maxed panel and return early,
                    // skipping the property display and badge refresh.
                    obj_fullPanel.transform.localScale = Vector3.one;
                    obj_upgradePanel.transform.localScale = Vector3.zero;
                    SetEquipPointData(ua, ua.lv, curSelect);
                    status = 2;
                    return;
                }
                // 可以进化
                else {
                    obj_fullPanel.transform.localScale = Vector3.zero;
                    obj_upgradePanel.transform.localScale = Vector3.one;
                    // The info text stays hidden here, while the level 1 evolution branch shows
                    // it.
                    txt_upgradeInfo.transform.localScale = Vector3.zero;

                    if (bau != null) {
                        _cost = bau.cost;
                        string[] costs = bau.cost.ToArray(',');
                        listVo.Clear();
                        for (int i = 0; i < costs.Length; i++) {
                            SuperEquipCostCellVo sec = new SuperEquipCostCellVo();
                            sec.cost = costs[i];
                            listVo.Add(sec);
                        }
                        tableView.ReloadData(-2, false);
                    }

                    SetEquipPointData(ua, ua.lv, curSelect);
                    SetLuckAndSucceed(-1, -1);
                    btn_upgrade.transform.localScale = Vector3.zero;
                    btn_upgradeEvo.transform.localScale = Vector3.one;
                    status = 1;
                    isCanUpgrade = false;
                }
            }
            // 当前阶没有达到满星
            else {
                // A next star exists, so this is state 0 with the star button visible.
                obj_fullPanel.transform.localScale = Vector3.zero;
                obj_upgradePanel.transform.localScale = Vector3.one;
                txt_upgradeInfo.transform.localScale = Vector3.one;

                _cost = basu.cost;
                string[] costs = basu.cost.ToArray(',');
                listVo.Clear();
                for (int i = 0; i < costs.Length; i++) {
                    SuperEquipCostCellVo sec = new SuperEquipCostCellVo();
                    sec.cost = costs[i];
                    listVo.Add(sec);
                }

                SetLuckAndSucceed(ua.luck, basu.per);
                SetEquipPointData(ua, ua.lv, curSelect);
                tableView.ReloadData(-2, false);
                btn_upgrade.transform.localScale = Vector3.one;
                btn_upgradeEvo.transform.localScale = Vector3.zero;
                status = 0;

                // E.g. sort 2: selecting point 2 allows the upgrade, while selecting point 0 only
                // previews a finished star and greys the button.
                isCanUpgrade = (_ua.sort == curSelect);
                Func.SetGrey(btn_upgrade.gameObject, !isCanUpgrade);
            }
        }

        //设置属性显存
        SetPropertyDisplay(ua, curSelect);
        UpdateRedMessage();
    }

    /// <summary>
    /// Refreshes the red-dot badges: the controller's current status, then "artifact/upgrade" and
    /// "artifact".
    /// </summary>
    void UpdateRedMessage() {
        SuperEquipController.instance.UpdateCurRedStatus();
        DataPort.redMessage.UpdateMessageByName("artifact/upgrade");
        DataPort.redMessage.UpdateMessageByName("artifact");
    }

    //设置属性显存
    private void SetPropertyDisplay(User_artifact ua, int index) {
        //设置属性
        Base_artifact_star_upgrade basu = DataPort.artifact.ListBaseArtifactStarUpgrade.Find(d => d.aid == ua.aid && d.sort == index + 1 && d.lv == ua.lv);
        // Uses the star row with sort index + 1 at the current level, the same row SetData treats
        // as the next star when index equals ua.sort; when found it also becomes the basu field.
        if (basu != null) {
            this.basu = basu;
            Property ppp = new Property();
            bool isRole = false;
            string header = string.Empty;
            // A non-empty role property selects role values and header 10027; otherwise hero
            // values and header 10028 are shown.
            if (!string.IsNullOrEmpty(basu.property_role)) {
                isRole = true;
                ppp.InitValueFromJson(basu.property_role, string.Empty);
                header = Language.Get(10027);
            } else {
                isRole = false;
                ppp.InitValueFromJson(basu.property_hero, string.Empty);
                header = Language.Get(10028);
            }

            // pro holds name, value and sprite index, so spr_prop needs an entry for each index
            // GetAddProperty can return (0 to 3).
            String[] pro = GetAddProperty(ppp);
            img_prop.sprite = spr_prop[int.Parse(pro[2])];
            img_prop.SetNativeSize();
            txt_prop_name.text = header + pro[0];

            Property[] pp = DataPort.artifact.GetUserDiskProperty(DataPort.artifact.queueNotSort, true);
            Property p = pp[isRole ? 0 : 1];
            // Shown as "+value", in green when upgradable and in brown otherwise.
            txt_prop.text = "<color=#" + (isCanUpgrade ? "38BF13FF" : "99603BFF") + ">+" + pro[1] + "</color>";
            txt_add.text = string.Empty;
        }

        //设置下阶属性
        Base_artifact_upgrade basup = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.aid == ua.aid && d.lv == ua.lv + 1);
        // When a next-level evolution row exists, its icon is loaded by the key "aid_level", e.g.
        // aid 3 at level 2 loads "3_3".
        if (basup != null) {
            obj_art.SetActive(true);
            img_nextArt.sprite = LoadManager.GetBundleAsset<Sprite>("icon/artifact", ua.aid + "_" + (ua.lv+1));
        } else {
            obj_art.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first positive stat among hp, attack, pDef and mDef, in that order, and falls
    /// back to hp with index 0 when none is positive; e.g. hp 0 and attack 120 gives attack's name,
    /// "120", "1".
    /// </summary>
    private string[] GetAddProperty(Property p) {
        if (p.hp > 0) {
            return new string[] { Property.GetFieldName(PropertyField.Hp), p.hp.ToString(), "0" };
        } else if (p.attack > 0) {
            return new string[] { Property.GetFieldName(PropertyField.Attack), p.attack.ToString(), "1" };
        } else if (p.pDef > 0) {
            return new string[] { Property.GetFieldName(PropertyField.PDef), p.pDef.ToString(), "2" };
        } else if (p.mDef > 0) {
            return new string[] { Property.GetFieldName(PropertyField.MDef), p.mDef.ToString(), "3" };
        } else {
            return new string[] { Property.GetFieldName(PropertyField.Hp), p.hp.ToString(), "0" };
        }
    }

    /// <summary>
    /// -1 hides the matching text; any other value is shown through its localized template.
    /// </summary>
    private void SetLuckAndSucceed(int luckValue, int succeedValue) {
        if (luckValue != -1) {
            txt_star_num.transform.localScale = Vector3.one;
            txt_star_num.text = Language.Get(10029, new string[] { luckValue.ToString() });
        } else {
            txt_star_num.transform.localScale = Vector3.zero;
        }

        if (succeedValue != -1) {
            txt_succeed.transform.localScale = Vector3.one;
            txt_succeed.text = Language.Get(10030, new string[] { succeedValue.ToString() });
        } else {
            txt_succeed.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Backing list of the cost table, cleared and refilled by SetData.
    /// </summary>
    List<SuperEquipCostCellVo> listVo = new List<SuperEquipCostCellVo>();


    /// <summary>
    /// Marks the controller for update and clears every point callback so a hidden panel gets no
    /// clicks; SetEquipPointData assigns them again.
    /// </summary>
    void OnDisable() {
        SuperEquipController.instance.needUpdate = true;

        if (superEquipPoint != null) {
            for (int i = 0; i < superEquipPoint.Length; i++) {
                SuperEquipPoint sp = superEquipPoint[i];
                sp.callBack = null;
            }
        }
    }

    /// <summary>
    /// Holding the luck area shows the tip until release. Every table cell is 150 high, and each
    /// cell is either a reused one or a new instance of pref_cell, bound to listVo[i].
    /// </summary>
    void Awake() {
        tipLuckClickArea.onPointerDown = () => {
            tipLuck.SetActive(true);
        };
        tipLuckClickArea.onPointerUp = () => {
            tipLuck.SetActive(false);
        };
        tableView.delegateNumberOfCells = t => {
            return listVo.Count;
        };
        tableView.delegateSizeOfIndex = (t, i) => { return 150; };
        tableView.delegateTransformOfIndex = (t, i) => {
            RectTransform rt = t.DequeueReusabelCell(i);
            SuperEquipCostCell sec;
            if (rt == null) {
                rt = Instantiate(pref_cell).gameObject.GetComponent<RectTransform>();
                sec = rt.gameObject.GetComponent<SuperEquipCostCell>();
            } else {
                sec = rt.gameObject.GetComponent<SuperEquipCostCell>();
            }

            sec.Data = listVo[i];

            return rt;
        };
    }

    /// <summary>
    /// SetData leads the point display to call SelectPoint, which reports back through this
    /// callback; returning on the current index stops that echo from rerunning SetData.
    /// </summary>
    private void OnClickPoint(int position) {
        if (curSelect == position) {
            return;
        }

        curSelect = position;
        SetData(_ua, curSelect);
    }

    /// <summary>
    /// At level 2 or above in state 0, only the next star can be bought, and tip 10031 is shown
    /// otherwise.
    /// </summary>
    public void OnClickBtnUpgrade() {
        if (Singleton.Instance.curServerTime - curTimec < 2)
            return;
        curTimec = Singleton.Instance.curServerTime;
        if (_ua.lv >= 2) {
            if (_ua.sort != curSelect) {
                if (status == 0) {
                    DataPort.tip.ViewSys(Language.Get(10031));
                    return;
                }
            }
        }

        // 资源够
        if (DataPort.artifact.IsUpgradeItemEnough(_cost)) {
            string api = "Artifact.artifact_star_lvup";
            JsonData send_data = new JsonData();
            send_data["aid"] = _ua.aid;

            // The server reports isSuccess; 1 spawns a pooled effect on point _ua.sort - 1 of
            // display _ua.aid - 1 (layer 12, scale 40, 1.5 s delay time), and any other value
            // shows tip 10032 with the saved row's luck.
            basuAPI = basu;

            SocketController.api(api, send_data, d => {
                if (d.Keys.Contains("isSuccess")) {
                    int isSuccess = int.Parse(d["isSuccess"].ToString());
                    if (isSuccess == 1) {

                        if (_ua.aid - 1 >= 0 && _ua.sort - 1 >= 0) {
                            GameObject point = superEquipPoint[_ua.aid - 1].PointObject(_ua.sort - 1);

                            if (point != null) {
                                GameObject obj = ObjectPoolManager.Spawn(effSuerEquipStarUp);
                                obj.layer = 12;
                                obj.transform.parent = point.transform;
                                obj.transform.localPosition = new Vector3(0, 6, 31f);
                                obj.transform.localScale = new Vector3(40, 40, 40);
                                obj.AddComponent<ObjectDestroyInPool>().delayTime = 1.5f;
                            }
                        }
                    } else {
                        //失败
                        DataPort.tip.ViewSys(Language.Get(10032, new string[] { basuAPI.luck.ToString() }));
                    }
                }
            });
        } else {
            DataPort.tip.ViewSys(Language.Get(10033));
            return;
        }

        // Runs after the request is queued, not after the reply.
        if (OnClickUpgrade != null) {
            OnClickUpgrade(_ua);
        }
    }

    /// <summary>
    /// Evolution request: refused when maxed or short of items. needUpdate stays false until the
    /// success view has entered its Show state, and then SetData reruns with the default index and
    /// the controller UI is refreshed.
    /// </summary>
    public void OnClickArtUpgrade() {
        if (Singleton.Instance.curServerTime - curTimeu < 2)
            return;
        curTimeu = Singleton.Instance.curServerTime;
        if (status == 2) {
            DataPort.tip.ViewSys(Language.Get(10034));
            return;
        }

        if (!DataPort.artifact.IsUpgradeItemEnough(_cost)) {
            DataPort.tip.ViewSys(Language.Get(10033));
            return;
        }

        JsonData send_data = new JsonData();
        send_data["aid"] = _ua.aid;
        
        SuperEquipController.instance.needUpdate = false;
        SocketController.api("Artifact.artifact_star_upgrade", send_data, d => {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "SuperEquipUpgradeSucceed", ViewState.Show, _ua, false, false, false, s => {
                UIView uiv = s.GetComponent<UIView>();
                uiv.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(() => {
                    SetData(_ua);
                    SuperEquipController.instance.needUpdate = true;
                    SuperEquipController.instance.UpdateUIData();
                });
            }, false);
        });
    }

    private string NextUpgradeItem(User_artifact ua) {
        return _cost;
    }

    /// <summary>
    /// Only the display at BaseArtifact.id - 1 is shown and given data (id 2 means index 1), but
    /// every display gets a callback routed to OnClickPoint.
    /// </summary>
    public void SetEquipPointData(User_artifact art, int curLv, int sort) {
        int index = art.BaseArtifact.id - 1;

        for (int i = 0; i < superEquipPoint.Length; i++) {
            if (i == index) {
                superEquipPoint[i].gameObject.SetActive(true);
                superEquipPoint[i].SetData(art, sort);
            } else {
                superEquipPoint[i].gameObject.SetActive(false);
            }
            superEquipPoint[i].callBack = d => {
                OnClickPoint(d);
            };
        }
    }

    void Update() {

    }

    /// <summary>
    /// Opens the success view for _ua without sending any request and without a completion
    /// callback.
    /// </summary>
    public void TestSucceed() {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "SuperEquipUpgradeSucceed", ViewState.Show,
                    _ua, false, false, false, null, false);
    }

}
