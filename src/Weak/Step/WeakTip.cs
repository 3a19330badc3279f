/*
 * Runs a single on-screen "weak" guide that walks the player through a list of WeakTip_Vo steps,
 * showing a mask, finger and circle, arrow, message and buttons for each step. The static entry
 * points setVO, setVOToStep and hasVOToMissionStep choose a WeakTip_Step and pass it to setStepVo,
 * which loads its step list and resets the index. Progress comes through onClickBtnNext, which is
 * also subscribed to WeakGuide.PressEvent, with a type string that StepClick checks against the
 * current step before showing the next one directly or after a delay. Update attaches a clone of
 * the finger and circle to a target found at runtime. The two WeakTip_Step subclasses at the end
 * build such step lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Weak.Step;
using System.Linq;
using LitJson;

public class WeakTip : MonoBehaviour
{
    [SerializeField]
    private GameObject board;
    [SerializeField]
    private GameObject contFingerCircle;
    [SerializeField]
    private GameObject finger;
    [SerializeField]
    private GameObject cricle;
    [SerializeField]
    private GameObject arrow;
    [SerializeField]
    private GameObject msgCont;
    [SerializeField]
    private LanguageLabel msgTxt;
    [SerializeField]
    private GameObject btnNext;
    [SerializeField]
    private GameObject btnMsg;
    [SerializeField]
    private GameObject normalGirl;
    [SerializeField]
    private GameObject btnGirl;
    [SerializeField]
    private LanguageLabel btnMsgTxt;
    [SerializeField]
    private Camera camer;
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; every static entry point returns early while it is
    /// null.
    /// </summary>
    public static WeakTip instances;
    /// <summary>
    /// Index of the next step to show. After an advance, the step being shown is
    /// listSteps[currentStep - 1].
    /// </summary>
    private int currentStep = 0;
    private WeakTip_Vo step;
    /// <summary>
    /// Set by setStepStatus when a step is marked end; the next StepClick then hides the object and
    /// clears the flag instead of showing a step.
    /// </summary>
    public bool end = false;
	private List<WeakTip_Vo> listSteps= new List<WeakTip_Vo>();
    /// <summary>
    /// Copy of contFingerCircle placed under a target found at runtime. It is destroyed on each
    /// advance, in hideClear and in removeCloneFinger.
    /// </summary>
    private GameObject cloneFinger;
    private bool isdev = false;
    /// <summary>
    /// Name of the GameObject that triggered the last advance, or "-1" after hideClear; it is only
    /// read by the debug print.
    /// </summary>
    private string enterName= string.Empty;
    /// <summary>
    /// The last WeakTip_Step given to setStepVo; StepClick reads its awakeSceneShow flag.
    /// </summary>
    private Weak.Step.WeakTip_Step oldVos;
    #region getset

    public List<WeakTip_Vo> GetListSteps
    {
        get { return this.listSteps; }
    }

    public int CurrStep
    {
        get { return this.currentStep; }
    }

    public WeakTip_Vo stepGet
    {
        get { return this.step; }
    }

    public Weak.Step.WeakTip_Step STEP_VO
    {
        get { return this.oldVos; }
    }
    #endregion
    /// <summary>
    /// Starts with every part hidden and the whole object inactive, so nothing shows until
    /// StepClick activates it; the PressEvent subscription is removed again in OnDestroy.
    /// </summary>
    void Awake()
    {
        instances = this;
        board.gameObject.SetActive(false);
        finger.gameObject.SetActive(false);
        cricle.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
        msgCont.gameObject.SetActive(false);
        btnNext.gameObject.SetActive(false);
        gameObject.SetActive(false);
        
        WeakGuide.PressEvent += onClickBtnNext;
    }
    void Start() { }
    /// <summary>
    /// 设置引导
    /// </summary>
    /// <returns></returns>
    public static bool setVO()
    {
        if (TeachStepManage.IsTeach()) {  //教学中不执行弱引导
            return false;
        }
        if (MainController.instance == null || MainController.curScene == "farm") {
            return false;
        }
        int temIDdb = DataPort.user.data.weakID;
        if (temIDdb == -1) {
            // Unity's bool conversion of an Object also treats a destroyed instance as false.
            if ((bool)instances) {
                instances.hideClear(isDirect: true);
            }
            return false;
        }
        if (instances == null) {
            return false;
        }
        Base_openFunc openF = Singleton.Instance.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + temIDdb, string.Empty);
        if (openF == null) {
            return false;
        }
        // Rows with openType 2 are tied to a mission. They proceed only if there is no type-1
        // mission, or if the first one has status 0 and isReceive set.
        if (openF.openType == 2) {
            if (MainController.instance == null) {
                return false;
            }
            if (instances == null)
            {
                return false;
            }
            User_mission misV = null;
            List<User_mission> listMis = DataPort.mission.GetAllMissionBuyType(1);
            if (listMis.Count > 0) {
                misV = listMis[0];
            }
            if (misV != null)
            {
                if(misV.status != 0 || !misV.isReceive)
                return false;
            }
        }
        // getData returns null for typeIDs that have no step class, and that case is logged here.
        WeakTip_Step step1 = WeakTipManage.getData(openF);
        if (step1 == null) {
            print("<color=#aaaa00>弱引导数据为空  typeID: " + temIDdb + "</color>");
            return false;
        }
        if (step1.isCanStep(openF) == false) return false;/// 用于判断任务类型弱引导也必须是任务已经接了的情况才能弱引导
        instances.setStepVo(step1);
        return true;
    }

    /// <summary>
    /// isFight lets a step be loaded even when no MainController exists.
    /// </summary>
    public static void setVOToStep(WeakTip_Step _data, bool isFight = false)
    {
        if (MainController.instance == null && !isFight) {
            return;
        }
        if (instances == null) {
            return;
        }
        instances.setStepVo(_data);
    }

    /// <summary>
    /// For the given mission, or the first type-1 mission when none is given, this looks for an
    /// openType 2 row with a matching mid and weakTip 1, but only if the mission has status 0 and
    /// has been received. It then closes panels so the tip can begin from the main view, stores the
    /// typeID in weakID, and runs setVO. It returns true once a step class exists for that row.
    /// </summary>
    public static bool hasVOToMissionStep(User_mission mis = null, bool isClick = false)
    {
        if (MainController.instance == null) {
            return false;
        }
        if (instances == null) {
            return false;
        }
        if (mis == null) {
            List<User_mission> listMis = DataPort.mission.GetAllMissionBuyType(1);
            if (listMis.Count > 0) {
                mis = listMis[0];
            }
        }
        if (mis != null)
        {
            if (mis.status == 0 && mis.isReceive == true)
            {
                Base_openFunc openf = OpenFunc.baseList.Find(p => p.openType == 2 && p.mid == mis.mid && p.weakTip == 1);
                if (openf != null)
                {
                    WeakTip_Step step1 = WeakTipManage.getData(Singleton.Instance.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + openf.typeID, string.Empty));
                    if (step1 != null)
                    {
                        // The first listed panel found open is kept. Each further open panel in
                        // the list triggers CloseUIToView with the step's whole viewname string.
                        string[] viewnames = step1.viewname.ToArray(',', true, true);
                        UIView uiview = null;
                        UIView uiview1 = null;
                        if (viewnames != null)
                        {
                            for (int i = 0; i < viewnames.Length; i++)
                            {
                                uiview1 = UIViewManager.FindPanel(viewnames[i]);
                                if (uiview1 != null && uiview1.gameobj.activeInHierarchy && uiview1.gameObject.activeSelf)
                                {
                                    if (uiview == null)
                                    {
                                        uiview = uiview1;
                                    }
                                    else
                                    {
                                        MainController.CloseUIToView(step1.viewname, true, true);
                                    }
                                }
                            }
                        }
                        if (uiview != null)
                        {
                            // When a listed panel is open, the start is deferred until a panel
                            // hides. The handler unsubscribes itself first so that it runs only
                            // once.
                            System.Action<string> onClose = null;
                            onClose = (str) =>
                            {
                                UIView.HideEvent -= onClose;
                                DataPort.user.data.weakID = openf.typeID;
                                WeakTip.setVO();
                                onClickBtnNext(null, "Main");
                            };
                            UIView.HideEvent += onClose;
                            MainController.CloseUIToView(uiview.name, true, true);
                        }
                        else
                        {
                            DataPort.user.data.weakID = openf.typeID;
                            WeakTip.setVO();
                            // "Main" is sent to show the first step, except on a non-click call
                            // for a step whose awakeSceneShow is false.
                            if ((isClick == false) && instances && instances.oldVos != null && instances.oldVos.awakeSceneShow == false)
                            {

                            }
                            else
                            {
                                onClickBtnNext(null, "Main");
                            }
                            // On a click, when the first shown step accepts "MainToMission" and
                            // has an openPanelFunc, that type is sent as well so the guide moves
                            // past it.
                            if (isClick && instances != null && instances.step != null && instances.step.openPanelFunc != null && instances.step.nextTypes.IndexOf("MainToMission") != -1)
                            {
                                onClickBtnNext(null, "MainToMission");
                            }
                        }

                        uiview = UIViewManager.FindPanel("Mission");
                        if (uiview != null && uiview.gameobj.activeInHierarchy && uiview.gameObject.activeSelf)
                        {
                            MainController.CloseUIToView("Mission");
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// While the current step is flagged isChangScene, the call only clears the flag and returns,
    /// so the list and index survive the scene change. Otherwise the list is rebuilt from
    /// steps.getData, which receives currentStep before it is reset. A null result becomes an empty
    /// list, and a null steps argument hides the object. Nothing is shown until the next StepClick.
    /// </summary>
    public void setStepVo(WeakTip_Step steps)
    {
        this.oldVos = steps;

        if (step != null && step.isChangScene)
        {
            step.isChangScene = false;
            return;
        }
        // Both subclasses below return their own ListStep entry from getData, so clearing here
        // also empties the list held by the previous step object.
        listSteps.Clear();
        if (steps != null)
        {
            this.listSteps = steps.getData(this.currentStep);
            if (this.listSteps == null)
            {
                this.listSteps = new List<WeakTip_Vo>();
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
        this.step = null;
        this.currentStep = 0;
    }
    public static void NextStep(string _nextType = "", bool isClose = false)
    {
    }
    /// <summary>
    /// Static relay used by panels, by WeakGuide.PressEvent and by this class. type names the
    /// action that occurred, for example "Main" or "WeakNextBtn".
    /// </summary>
    public static void onClickBtnNext(object gobj, string type)
    {
        if (instances == null)
        {
            return;
        }
        instances.StepClick(gobj, type);
    }
    /// <summary>
    /// Decides whether an event advances the guide. With isOrderPass set, only types in nextTypes
    /// are accepted. Types in nextTypesFilter run filterFunc and stay on the step. For any other
    /// type, nextFunc votes: 2 stays, 1 advances anyway, and 0 hides everything. A vote of 0 is
    /// also the result when nextFunc is absent, when gobj is null, or when the callback does not
    /// run before nextFunc returns.
    /// </summary>
    private void StepClick(object gobj, string type)
    {
        print("WeakTip:Next: " + type);
        //清除按钮使用  工会界面 避免清楚的时候调用这里
        if (listSteps == null || (listSteps != null && listSteps.Count == 0))
        {
            return;
        }
        if (step != null) {
            if (step.isOrderPass && step.nextTypes.IndexOf(type) == -1) {
                if (isdev) {
                    print("isOrderPass为true，命令不符，不进行下一步或隐藏");
                }
                return;
            }
            if (step.nextTypesFilter.IndexOf(type) != -1) {
                if (step.filterFunc != null) {
                    step.filterFunc();
                }
                return;
            }
            if (step.nextTypes.IndexOf(type) == -1) {	//与nexttype不相符
                int candNext = 0;
                if (step.nextFunc != null && gobj != null) {
                    step.nextFunc(gobj, delegate (int bo) {
                        candNext = bo;
                    });
                }
                if (candNext == 2) {
                    return;
                }
                if (candNext == 0) {
                    if (isdev) {
                        print("与nextType不相符,自动隐藏失效：" + type + "    " + step.nextTypes.ToString());
                    }
                    if (step.destroyFunc != null) {
                        step.destroyFunc();
                    }
                    step.isChangScene = false;
                    hideClear();
                    return;
                }
            }
        }

        // openPanelFunc runs before the guide advances, even on the last step.
        if (step != null && step.openPanelFunc != null) {
            step.openPanelFunc();
        }

        // When awakeSceneShow is false, the first step waits for "Main" or "MainToMission" and
        // ignores every other type.
        if (this.oldVos.awakeSceneShow == false && currentStep == 0 && type != "Main" && type != "MainToMission") {
           //以为初始化时候是从第一个界面开始，但是弱引导现在从第二个开始
            return;
        }
        
        // currentStep equals 1 only while the first step is on screen, so the server reset runs as
        // the guide leaves that step.
        if (currentStep == 1)
        {
          toApiUpDataID();
        }
        if (this.currentStep >= this.listSteps.Count)
        {
            hideClear(true);
            return;
        }
        this.gameObject.SetActive(true);
        if (cloneFinger &&  cloneFinger.gameObject)
        {
            Destroy(cloneFinger.gameObject);
        }
        cloneFinger = null;
        if (step != null)
        {
            if (step.destroyFunc != null)
            {
                step.destroyFunc();
            }
            enterName = (gobj != null && gobj.GetType() == typeof(GameObject)) ? (gobj as GameObject).name : string.Empty;
        }
        if (isdev) {
            print("之前的enterName:  " + enterName);
        }
        // Advancing takes the entry at the index and then increments it. For example, the first
        // advance shows index 0 and leaves currentStep at 1.
        this.step = this.listSteps[currentStep];
		this.currentStep ++;

        // This is the end flag of the previously shown step. The fetched step is not displayed,
        // and the list and index are kept.
        if (this.end) {
            this.gameObject.SetActive(false);
            this.end = false;
            return;
        }
        // The object must stay active for the coroutine to run, so only the canvas group is hidden
        // during the wait.
        if (step.delayShow > 0) {
            this.canvasGroup.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
            StopCoroutine(delayStep());
            StartCoroutine(delayStep());
        }
        else {
            setStepStatus(step);
        }
    }

    /// <summary>
    /// Sends weakID -1 to "Main.UpOldLv" and ignores the response. The local DataPort value is not
    /// changed here.
    /// </summary>
    private void toApiUpDataID() 
    {
        JsonData data = new JsonData();
        data["weakID"] = -1;
        SocketController.api("Main.UpOldLv", data, delegate (JsonData JsonData)
        {
            return;
        }, false);
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    public void hideClear(bool isDirect = true)
    {
        if (isDirect == false && step != null && step.isChangScene == true) {
            this.gameObject.SetActive(false);
            return;
        }
        if (this.listSteps != null)
        {
            this.listSteps.Clear();
        }
        this.step = null;
        this.currentStep = 0;
        this.gameObject.SetActive(false);
        enterName = "-1";
        if (cloneFinger && cloneFinger.gameObject)
        {
            Destroy(cloneFinger.gameObject);
        }
        cloneFinger = null;
    }


    /// <summary>
    /// The step field is read again after the wait, so if it changed in the meantime, the newer
    /// step is shown.
    /// </summary>
    IEnumerator delayStep() {
        yield return new WaitForSeconds(step.delayShow);
        setStepStatus(step);
    }

    /// <summary>
    /// 设置步骤的状态
    /// </summary>
    /// <param name="step"></param>
    private void setStepStatus(WeakTip_Vo step)
    {
        canvasGroup.gameObject.SetActive(true);
        canvasGroup.alpha = 1;
        if (isdev) {
            print("弱引导步骤：" + step.name);
        }
        this.board.gameObject.SetActive(step.isMask);
        this.finger.gameObject.SetActive(step.isFinger);
        this.cricle.gameObject.SetActive(step.isCricle);
        if (step.findContTrans == string.Empty) {
            this.finger.gameObject.SetActive(step.isFinger);
            this.cricle.gameObject.SetActive(step.isCricle);
            this.contFingerCircle.transform.localPosition = step.vectFinger;
        }
        else {
            this.finger.gameObject.SetActive(false);
            this.cricle.gameObject.SetActive(false); 
        }
        if (!step.soundKey.Equals(string.Empty))
        {
            MainController.StopSound();
            MainController.PlaySound("audio/weaktip", step.soundKey);
        }
        if (step.msg != string.Empty)
        {
            msgTxt.text = step.msg;
            msgCont.transform.localPosition = step.msgPos;
            this.msgCont.gameObject.SetActive(true);
        }
        else
        {
            this.msgCont.gameObject.SetActive(false);
        }
        if (step.isArrow)
        {
            this.finger.gameObject.SetActive(false);
            this.cricle.gameObject.SetActive(false);
            this.arrow.gameObject.SetActive(true);
            this.arrow.transform.localPosition = new Vector3(step.E_Pos.x, step.E_Pos.y, 0);
            Vector3 vecs = this.arrow.transform.localEulerAngles;
            vecs.x = step.E_Rotation.x;
            vecs.y = step.E_Rotation.y;
            vecs.z = step.E_Rotation.z;
            this.arrow.transform.localEulerAngles = vecs;
            this.arrow.transform.localScale = new Vector3(step.E_Scale.x, step.E_Scale.y, step.E_Scale.z);
        }
        else
        {
            this.arrow.gameObject.SetActive(false);
        }
        if (step.openSys != string.Empty)
        {
            MainController.OpenUI(step.openSys);
        }
        this.btnNext.gameObject.SetActive(step.clickNext > 0);
        // A step with isOrderPass and a static finger turns off both the overlay camera and the
        // canvas. Otherwise both are turned on.
        if (step.isOrderPass && step.findContTrans == string.Empty) {
            camer.gameObject.SetActive(false);
            canvas.gameObject.SetActive(false);

        }
        else
        {
            camer.gameObject.SetActive(true);
            canvas.gameObject.SetActive(true);
        }
        //btnMsg
        if (step.msgBtnLabel != null && !step.msgBtnLabel.Equals(string.Empty))
        {
            btnMsgTxt.text = step.msgBtnLabel;
            btnGirl.gameObject.SetActive(true);
            normalGirl.gameObject.SetActive(false);
        }
        else
        {
            btnGirl.gameObject.SetActive(false);
            normalGirl.gameObject.SetActive(true);
        }
        if (step.showFunc != null)
        {
            step.showFunc();
        }
        if (step.end)
        {
            end = true;
        }
    }

    /// <summary>
    /// 手臂箭头的隐藏和显示
    /// </summary>
    public void setArrowVisible(bool value)
    {
        this.arrow.gameObject.SetActive(value);
    }

    /// <summary>
    /// 临时修改弱引导的提示内容和位置
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="msgPos"></param>
    public void setMsgTemp(string msg, Vector2 msgPos)
    {
        if (msg != string.Empty)
        {
            if (step != null)
            {
                step.msg = msg;
                step.msgPos = msgPos;
            }
            msgTxt.text = msg;
            msgCont.transform.localPosition = msgPos;
            msgCont.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 点击提示的按钮
    /// </summary>
    public void OnClickMsgBtn()
    {
        if (step == null)
        {
            return;
        }
        if (step.msgBtnAct == null)
        {
            return;
        }
        step.msgBtnAct();
    }
    /// <summary>
    /// 点击下一步的按钮
    /// </summary>
    public void OnClickNext()
    {
        if (step == null)
        {
            return;
        }
        if (step.clickNext <= 0)
        {
            return;
        }
        step.clickNext -= 1;
        if (step.clickNext == 0)
        {
            this.btnNext.gameObject.SetActive(false);
            onClickBtnNext(this.gameObject, "WeakNextBtn");
        }
        
    }
    /// <summary>
    /// Each frame this runs updataFunc, which may clear step, so step is checked again afterwards.
    /// If a target is named and no clone exists, it looks up the target through findContFunc or
    /// GameObject.Find and clones the finger under it. A search that fails is simply retried on the
    /// next frame.
    /// </summary>
    void Update()
    {
        if (step == null || !this.gameObject.activeSelf) {
            return;
        } 
        if (step.updataFunc != null)
        {
            step.updataFunc(this);
        }
        if (step == null) {
            return;
        } 
        if (step.findContTrans == string.Empty) {
            if (cloneFinger && cloneFinger.gameObject) {
                Destroy(cloneFinger.gameObject);
                cloneFinger = null;
            } 
            return;
        }
        if (cloneFinger &&  cloneFinger.gameObject)
        {
            // Moving the clone to the last sibling each frame keeps it drawn above siblings the
            // target adds later.
            cloneFinger.transform.SetAsLastSibling();
        } else {
            GameObject temGobj = null;
            if (step.findContFunc != null) {
                step.findContFunc(delegate (GameObject g) {
                    temGobj = g;
                });
            }else {
                temGobj = GameObject.Find(step.findContTrans);
            }
            if (temGobj) {
                this.finger.gameObject.SetActive(false);
                this.cricle.gameObject.SetActive(false);

                cloneFinger = GameObject.Instantiate(contFingerCircle);
                // The offset is set before SetParent with worldPositionStays false, so it becomes
                // the clone's local offset under the target.
                cloneFinger.transform.localPosition = step.vectFindNameoffset;
                cloneFinger.transform.SetParent(temGobj.transform, false);
                cloneFinger.SetLayerRecursively(temGobj.layer);
                // currentStep - 1 is the index of the step now shown.
                cloneFinger.GetComponent<WeakFingTipEff>().setVo(currentStep - 1);

                for (int i = 0; i < cloneFinger.transform.childCount; i++) {
                    cloneFinger.transform.GetChild(i).gameObject.SetActive(true);
                }
                if (step.isOrderPass) {
                    camer.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// The loaded prefab is kept across scenes, and its Awake sets instances, so the early return
    /// prevents loading a second copy once one exists.
    /// </summary>
    public static void Show()
    {
        if (instances)
        {
            return;
        }
        AppLoad.LoadAsset("town/ui", "WeakTip", () =>
        {
            GameObject temgobj = LoadManager.GetBundleAsset<GameObject>("town/ui", "WeakTip");
            temgobj = GameObject.Instantiate(temgobj);
            GameObject.DontDestroyOnLoad(temgobj);
        });
    }
    
    /// <summary>
    /// 显示或隐藏弱引导
    /// </summary>
    public void setVisible(bool isShow) {
        this.gameObject.SetActive(isShow);
        if (cloneFinger) {
            cloneFinger.SetActive(isShow);
        }
    }
    
    /// <summary>
    /// 移除插入的手指引导
    /// </summary>
    public void removeCloneFinger() {
        if (cloneFinger && cloneFinger.gameObject) {
            Destroy(cloneFinger.gameObject);
            cloneFinger = null;
        }
    }
    /// <summary>
    /// Dropping the subscription and the static reference stops later relays from reaching a
    /// destroyed object.
    /// </summary>
    public void OnDestroy() {
        WeakGuide.PressEvent -= onClickBtnNext;
        instances = null;
    }
}
namespace Weak.Step
{
    /// <summary>
    /// Builds a three-step hero summoning guide: press the hero button, tap the card whose pet id
    /// is pid, then wait for "HeroPet" plus pid. pid is taken from the first prize entry of the
    /// chapter 2 star box. That entry is cut at ':' and then at '_', and pid is set only when
    /// exactly two parts remain; for example, "x_12:5" gives 12. If pid stays 0, findFinger finds
    /// nothing.
    /// </summary>
    public class WeakTip_StMisCallHero : WeakTip_Step
    {
        private int pid;

        public WeakTip_StMisCallHero()
        {
        }

        protected override void addData()
        {
            viewname = "HeroPet";
            string starBox = Singleton.Instance.DBH.SelectFirstDB<Base_area_starBox>("base_area_starBox", "chapter=" + 2, string.Empty).prizes;

            string[] strBxary = starBox.ToArray(',', true, true);
            //0_i_16_1_
            strBxary = strBxary[0].ToArray(':', true, true);
            strBxary = strBxary[0].ToArray('_', true, true);
            if (strBxary.Length == 2) {
                pid = int.Parse(strBxary[1]);
            }
            List<WeakTip_Vo> temList = new List<WeakTip_Vo>();
            WeakTip_Vo worV = new WeakTip_Vo();
            worV.name = "打开英雄界面";
            worV.isOrderPass = true;
            worV.nextTypes.Add("HeroPetAwake");
            worV.nextTypes.Add("ChouCardScene" + pid);
            worV.findContTrans = "FloorBtns/BtnHero_Click";
            temList.Add(worV);

            worV = new WeakTip_Vo();
            worV.name = "点击召唤";
            worV.delayShow = 0.1f;
            worV.nextTypes.Add("H");
            worV.findContTrans = "h";
            worV.findContFunc = findFinger;
            worV.destroyFunc = destroyFunc;
            worV.nextFunc = nextFunc;
            temList.Add(worV);

            worV = new WeakTip_Vo();
            worV.name = "空";
            worV.nextTypes.Add("HeroPet"+pid);
            worV.isCricle = false;
            worV.isFinger = false;
            temList.Add(worV);
  
            ListStep.Add(temList);
        }

        /// <summary>
        /// Searches each row of the table's Content for a HeroPetCard with the matching id whose
        /// parent is at or above -380 on the main canvas. It disables TableView so the card stays
        /// still, then hands the card over. When no card is found the callback never runs and
        /// Update retries.
        /// </summary>
        private void findFinger(Action<GameObject> action)
        {
            if (pid == 0)
            {
                return;
            }
            var temGobj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (temGobj) {
                var item = temGobj.transform.FindChild("Content");
                if (item)
                {
                    for (int i = 0; i < item.childCount; i++)
                    {
                        var itemtem = item.GetChild(i);
                        for (int j = 0; j < itemtem.childCount; j++)
                        {
                            var cardTemA = itemtem.GetChild(j).GetComponent<HeroPetCard>();
                            if (cardTemA != null && cardTemA.basePet.id == pid) {
                                var temVect2 = cardTemA.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                                if (temVect2.y >= -380) {
                                    var temtableView = temGobj.GetComponent<TableView>();
                                    if (temtableView) {
                                        temtableView.enabled = false;
                                    }
                                    if (action != null)
                                    {
                                        action(cardTemA.gameObject);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-enables the scrolling that findFinger disabled.
        /// </summary>
        private void destroyFunc()
        {
            var temGobj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (temGobj)
            {
                var temtableView = temGobj.GetComponent<TableView>();
                if (temtableView)
                {
                    temtableView.enabled = true;
                }
            }
        }

        /// <summary>
        /// Votes 1, advance, when the clicked object has a child named "FingCircle(Clone)".
        /// Otherwise it votes 0, which makes StepClick hide the tip. Non-GameObject sources produce
        /// no vote, which is also treated as 0.
        /// </summary>
        private void nextFunc(object gobj, Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            var trans = (gobj as GameObject).transform.FindChild("FingCircle(Clone)");
            if (trans)
            {
                if (act != null)
                {
                    act(1);
                }

            }else
            {
                if (act != null)
                {
                    act(0);
                }
            }
        }

        private void gotoCopy()
        {
            MainController.OpenUI("CopySelect");
            MissionListController.closeOtherPanel();
        }

        /// <summary>
        /// Ignores mainAgain and always returns the single list, so the same steps load whatever
        /// index setStepVo passes.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}

namespace Weak.Step
{
    /// <summary>
    /// Two steps: press the copy tab, then tap the chapter title after a 0.1 second delay. Of the
    /// two assignments to findContTrans, the later one takes effect.
    /// </summary>
    public class WeakTip_StMisCopyBox : WeakTip_Step
    {
        public WeakTip_StMisCopyBox()
        {
        }

        protected override void addData()
        {

            List<WeakTip_Vo> temList = new List<WeakTip_Vo>();
            WeakTip_Vo worV = new WeakTip_Vo();
            worV.name = "打开副本界面";
            worV.isOrderPass = true;
            worV.nextTypes.Add("CopyOpen");
            worV.findContTrans = "FloorBtns/Tab3_Click";
            temList.Add(worV);

            worV = new WeakTip_Vo();
            worV.name = "打开章节";
            worV.delayShow = 0.1f;
            worV.nextTypes.Add("CopyChapter");
            worV.findContTrans = "h";
            worV.findContTrans = "polySurface5/topPro_2/Title";
            temList.Add(worV);

            ListStep.Add(temList);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
