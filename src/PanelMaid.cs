/*
 * Drives the maid detail panel, which shows the selected maid's model, level, name, experience bar
 * and lock or training buttons. It also turns strokes on the model's head into a love meter that
 * asks the server for a touch reward once the meter is full. setData is the one entry point for a
 * refresh; it is reached from the maid selection event, from the maid and user data change events,
 * and once in Start. It loads a new model only when the maid id changes, then refreshes properties
 * and UI through updataUI. The touch reply feeds showExpEff, which spawns floating experience and
 * crit texts. compAll counts those texts down and plays the heart or level-up effect once all of
 * them have finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using DG.Tweening;
using Maid;
using SimpleSQL;

public class PanelMaid : MonoBehaviour
{
    #region FIELD

    [SerializeField]
    private Image lockIco;

    [SerializeField]
    private Image heartIco;

    [SerializeField]
    private Text txt_name;

    [SerializeField]
    private Text txt_lv;

    [SerializeField]
    private Text txt_slide;

    [SerializeField]
    private UISliderController slide;

    [SerializeField]
    private RectTransform Btnlist;

    [SerializeField]
    private CellHeadList ViweList;

    [SerializeField]
    private Transform live2dCont;

    [SerializeField]
    private MaidTrainBtns btnTrains;

    [SerializeField]
    private MaidUnLockBtns btnUnLocks;

    [SerializeField]
    private CellTalk talkCell;

    [SerializeField]
    private GameObject loveSlideUI;
    [SerializeField]
    private UISliderController loveSlide;

    [SerializeField]
    private CellMaidProperty property;

    [SerializeField]
    private Text tweenTxtRes;

    [SerializeField]
    private GameObject tweenCritRes;

    [SerializeField]
    private GameObject tipTop;

    [SerializeField]
    private Text txt_tipTop;

    [SerializeField]
    private GameObject fxHeartLvUp;

    [SerializeField]
    private GameObject fxHeart;

    //Love当前进度
    private float loveNum = 0;

    /// <summary>
    /// Maps each maid mid to the last level setData saw; the first sighting of a mid only records
    /// it, and a later differing level marks the level-up effect to play.
    /// </summary>
    private Dictionary<int, int> dict = new Dictionary<int, int>();
    #endregion

    #region PROPER
    /// <summary>
    /// Assigned in Start and cleared in OnDestroy, so it points at the most recently started panel.
    /// </summary>
    public static PanelMaid instance;
    private User_maid vo;

    private Base_maidExp expVo;

    private GameObject maidPrefab;

    // Incremented on each model load so only the latest load's callback places a model.
    private int maidLoadVersion;

    private Base_vip vipBase;
    private int oldExp;

    //宠物点击事件 批量飘经验专用
    private int addNum;
    //暴击事件     批量飘经验专用
    private int addCrit;


    //是否播放红心
    private bool isPlayLove = false;
    // 爱心能否呼出
    private bool candShowLove = true;
    //是否播女仆爱心升级
    private bool isPlayLvUp = false;
    #endregion

    void Awake()
    {
        tipTop.gameObject.SetActive(false);

        // tweenTxtRes and tweenCritRes are templates that showExpEff clones, so the templates stay
        // hidden and only their clones are activated.
        tweenTxtRes.gameObject.SetActive(false);

        tweenCritRes.gameObject.SetActive(false);

        loveSlideUI.gameObject.SetActive(false);

        talkCell.gameObject.SetActive(false);

        ViweList.gameObject.SetActive(false);

        fxHeartLvUp.gameObject.SetActive(false);
    }
    
    void Start()
    {
        MaidMain.instance.EventSelectMaidUI += setData;
        DataPort.maid.onValueChanged += changeData;
        DataPort.user.onValueChanged += changeUser;
        instance = this;
        ViweList.gameObject.SetActive(false);

        // Shows a maid straight away instead of waiting for a selection event; because vo is still
        // null here, setData loads the model.
        setData(DataPort.maid.GetBestNew());
        LAppModel.touchMoveEventCB += touchMoveCB;
        LAppModel.touchEndEventCB += touchEndCB;
    }

    /// <summary>
    /// Setting the counters to -1 means compAll can neither decrement them nor reach zero. Texts
    /// finishing while the panel is hidden therefore play no effect until showExpEff resets the
    /// counters to 0.
    /// </summary>
    void OnDisable()
    {
        addNum = -1;
        addCrit = -1;
        isPlayLove = false;
        isPlayLvUp = false;
        fxHeartLvUp.gameObject.SetActive(false);
        fxHeart.gameObject.SetActive(false);
        tipTop.gameObject.SetActive(false);

    }

    /// <summary>
    /// Only flags the heart effect; compAll plays it once the current floating texts have all
    /// finished.
    /// </summary>
    public void playLove()
    {
        isPlayLove = true;
    }
    public User_maid currVo
    {
        get {
            return vo;
        }
    }
    /// <summary>
    /// Ignored while a fight is loading and not yet ended. Otherwise the shown maid is looked up
    /// again by base id, so the panel stays on the same maid whatever object raised the event; if
    /// that maid is not found, the refresh is skipped.
    /// </summary>
    private void changeUser(User _vo)
    {
        if(GameInfo.isLoadFight && ! GameInfo.isFightEnd)
        {
            return;
        }
        if (vo != null)
        {
            vo = DataPort.maid.GetDataBuyBaseID(vo.baseData.id);
            if(vo == null)
            {
                return;
            }
            setData(vo);
        }
    }
    //标准数据处理
    private void changeData(User_maid _vo)
    {
        // Same guard and refresh as changeUser, raised by maid data changes; the passed maid is
        // ignored in favour of the lookup by the shown maid's base id.
        if (GameInfo.isLoadFight && !GameInfo.isFightEnd)
        {
            return;
        }
        if (vo != null)
        {
            vo = DataPort.maid.GetDataBuyBaseID(vo.baseData.id);
            if (vo == null)
            {
                return;
            }
            setData(vo);
        }
    }
    //设置数据
    private void setData(User_maid _vo)
    {
        // During an unfinished fight load the whole update is dropped, vo included.
        if (GameInfo.isLoadFight && !GameInfo.isFightEnd)
        {
            return;
        }
        // A different id means a different maid, so the model is replaced; the same id reuses the
        // loaded model and only pushes the new data into it.
        if (vo == null || (vo != null && vo.id != _vo.id))
        {
            loadMaid(_vo);
        }
        else if (vo != null && maidPrefab != null)
        {
            maidPrefab.GetComponent<MaidPrefabScript>().setData(_vo);
        }
        vo = _vo;
        // vo is overwritten before this check, so a null maid ends the refresh here.
        if (vo == null)
        {
            return;
        }
        //播放女仆升级动画
        if (dict.ContainsKey(vo.mid))
        {
            // A changed level for a known mid raises isPlayLvUp only while the panel is active in
            // the hierarchy, but the stored level is updated either way. Example: dict holds 3,
            // vo.lv is 4, so dict becomes 4 and the effect waits for compAll.
            if (dict[vo.mid] != vo.lv)
            {
                dict[vo.mid] = vo.lv;
                if (gameObject.activeInHierarchy)
                {
                    isPlayLvUp = true;
                }
            }
        }
        else
        {
            dict.Add(vo.mid, vo.lv);
        }
        // The VIP row is read again on every refresh because its touch limit gates touchMoveCB and
        // TouchToJava.
        vipBase = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        property.setData(vo);
        updataUI();
    }

    private void loadMaid(User_maid _vo)
    {
        if(_vo == null)
        {
            return;
        }

        // The old model is destroyed before the asynchronous load starts, so the container stays
        // empty until the callback places the new one.
        if (maidPrefab != null)
        {
            Destroy(maidPrefab.gameObject);
            maidPrefab = null;
        }
        int version = ++maidLoadVersion;
        AppLoad.LoadAsset("town/personmaid", _vo.baseData.resName, () =>
        {
            // A later loadMaid call has raised maidLoadVersion. Example: selecting A and then B
            // quickly tags the loads 1 and 2, and only load 2 instantiates.
            if (version != maidLoadVersion)
            {
                return;
            }
            print(_vo.baseData.resName);
            GameObject obj = LoadManager.GetBundleAsset<GameObject>("town/personmaid", _vo.baseData.resName);
            // The model gets the captured _vo rather than the current vo, and it is parented
            // without keeping its world position so it takes the container's layout.
            maidPrefab = (GameObject)Instantiate(obj);
            maidPrefab.GetComponent<MaidPrefabScript>().setData(_vo);
            maidPrefab.transform.SetParent(live2dCont, false);
        });
    }
    private void updataUI()
    {
        // Experience row for the current level and mid; it supplies the bar's denominator while
        // the maid is below max level.
        expVo = Singleton.Instance.DBH.SelectFirstDB<Base_maidExp>("base_maid_exp", "lv=" + vo.lv + " and mid=" + vo.mid, string.Empty);
        // A level below 1 means the maid is still locked, so the unlock buttons and lock icon
        // replace the training buttons and the heart.
        if (vo.lv < 1)
        {
            btnTrains.gameObject.SetActive(false);
            btnUnLocks.gameObject.SetActive(true);
            btnUnLocks.setData(vo);
            heartIco.gameObject.SetActive(false);
            lockIco.gameObject.SetActive(true);
        }
        else
        {
            btnTrains.gameObject.SetActive(true);
            btnUnLocks.gameObject.SetActive(false);
            btnTrains.setData(vo);
            heartIco.gameObject.SetActive(true);
            lockIco.gameObject.SetActive(false);
        }

        // At or above max level, the bar is tweened to full and the text shows a fixed language
        // string instead of numbers.
        if (vo.lv >= vo.baseData.max)
        {
            txt_slide.text = Language.Get(31013);
            Func.TweenValueTo(gameObject, slide.fillAmount, 1, 0.4f, 0, "updataTween", "TweenEnd");
        }
        else
        {
            txt_slide.text = vo.exp.ToString("N0") + "/" + expVo.exp.ToString("N0");
            // Example: exp 150 of 600 gives step 0.25. If the bar still shows 0.8 from the
            // previous level, it first snaps to 0 so the tween grows from empty instead of
            // shrinking.
            float step = (float)vo.exp / (float)expVo.exp;
            //数值没有变化的时候不去移动 滑块的进度
            if (slide.fillAmount > step)
            {
                slide.fillAmount = 0;
            }
            Func.TweenValueTo(gameObject, slide.fillAmount, step, 0.4f, 0, "updataTween", "TweenEnd");
        }
        oldExp = vo.exp;
        // Reads as L, the level, a slash and the max, e.g. L3/10.
        txt_lv.text = "L" + vo.lv + "/" + vo.baseData.max;
        txt_name.text = vo.baseData.name;
    }

    /// <summary>
    /// The TweenValueTo calls in updataUI pass this method's name; values above 1 are clamped so
    /// the bar never overfills.
    /// </summary>
    private void updataTween(float value)
    {
        if (value>1)
        {
            value = 1;
        }
        slide.fillAmount = value;

    }

    private void TweenEnd()
    {
    }
    /// <summary>
    /// 点击展开个人信息按钮
    /// </summary>
    public void onClickListBtn()
    {
        // Opening the list sets the button's z rotation to 90 and closing it sets -90, so the
        // rotation always matches the list state.
        Vector3 _v3 = Btnlist.eulerAngles;
        if (ViweList.gameObject.activeSelf)
        {
            _v3.z = -90;
            ViweList.gameObject.SetActive(false);
        }
        else
        {
            _v3.z = 90;
            ViweList.gameObject.SetActive(true);
        }
        Btnlist.eulerAngles = _v3;
    }
    public void onClickRule()
    {
        DataPort.tip.ViewExplain(2);
    }

    //============================
    //摸头
    #region MAN_HEAD

    //摸女仆头的回调
    private void touchMoveCB(string HIT)
    {
        // Only moves on the hit area named head count.
        if (!HIT.Equals("head"))
        {
            return;
        }
        // Locked maids get no love. Once the meter is full (loveNum 1, candShowLove false),
        // further moves do nothing until touchEndCB resets it.
        if (vo.lv<1 || !candShowLove || loveNum>=1)
        {
            return;
        }
        // The meter stays hidden once the user's touch count has reached the VIP touch limit.
        if (DataPort.user.data.touchNum >= vipBase.touch)
        {
            return;
        }
        ///后面处理 爱心增长
        if (!loveSlideUI.activeSelf)
        {
            loveSlideUI.SetActive(true);
        }
        // Each move event adds loveCoe; at the default 0.03, about 34 moves fill the meter.
        loveNum += loveCoe;

        // Clamping to 1 and locking the meter means the server request goes out only once per
        // stroke.
        if (loveNum >= 1)
        {
            loveNum = 1;
            candShowLove = false;
            TouchToJava();
        }
        print("loveNum " +loveNum);
        loveSlide.fillAmount = loveNum;
    }
    // loveNum >=1 时候 摸女仆头不触发事件


    private void touchEndCB()
    {
        // Lifting the finger hides and empties the meter, so partial progress never carries over
        // to the next stroke.
        loveSlideUI.SetActive(false);
        candShowLove = true;
        loveNum = 0;
    }
    //通知服务器处理回来的数据写入数据
    private void TouchToJava()
    {
        if (DataPort.user.data.touchNum >= vipBase.touch)
        {
            return;
        }
        // Sends the maid's base id with 0 as the second argument; the reply arrives in cb.
        MaidMain.instance.onClickUnLockTrain(vo.baseData.id, 0, cb);
    }
    private void cb(JsonData obj)
    {
        // Shows the touches left as limit minus used over limit (limit 10 with 3 used gives 7/10).
        // The tip floats from y 433 to 504 over 1.5 seconds, and tipTweenEnd then hides it.
        tipTop.gameObject.SetActive(true);
        tipTop.transform.localPosition = new Vector3(0, 433, 0);
        txt_tipTop.text = Language.Get(31014) + (vipBase.touch - DataPort.user.data.touchNum) + "/" + vipBase.touch;
        Func.TweenTo(tipTop, 0, 1.5f, new Vector2(0, 504), "tipTweenEnd", gameObject);
        showExpEff(obj);
        loveSlideUI.SetActive(false);
    }
    private void tipTweenEnd()
    {
        tipTop.gameObject.SetActive(false);
    }

    #endregion
    //============================
    #region TRAIN
    public float loveCoe = 0.03f;

    //专门做因为爱心飘字用的事件
    public void showExpEff(JsonData obj)
    {
        // Nothing plays unless the panel is active both locally and in the hierarchy.
        if (!base.gameObject.activeSelf || !base.gameObject.activeInHierarchy)
        {
            return;
        }
        MasterAudio.PlaySound("MaidLoveUp");
        //分数
        string[] listCrit = null;
        //暴击
        if (((IDictionary)obj).Contains("cirt"))
        {
            // cirt is a comma-separated list of integers, one per floating text; an empty string
            // leaves listCrit null, so no text is spawned.
            string cirt = (string)obj["cirt"];
            if (!cirt.Equals(string.Empty))
            {
                listCrit = cirt.ToArray(',');
            }
        }

        //飘经验
        if (((IDictionary)obj).Contains("addExp"))
        {
            // Zero or negative experience shows nothing.
            int addExp = (int)obj["addExp"];
            if (addExp <= 0)
            {
                return;
            }
            //一个动画和下一个动画 的出现时间 间隔
            float durt = 0.1f;
            int temp = 0;
            // Resetting both counters to 0 here also re-arms compAll after OnDisable set them to
            // -1.
            addNum = 0;
            addCrit = 0;
            if (listCrit != null)
            {
                //计算总分
                for (int i = 0, length = listCrit.Length; i < length; i++)
                {
                    int n = int.Parse(listCrit[i]);
                    temp += n;
                }

                //计算 比例 进行 滑动增长
                for (int i = 0, length = listCrit.Length; i < length; i++)
                {
                    int n = int.Parse(listCrit[i]);

                    //添加暴击
                    if (n > 1)
                    {
                        // Entries above 1 also spawn a crit badge showing that value. Every clone
                        // starts i × 0.1 s after the first so they appear in sequence, and each
                        // one calls compAll when it finishes.
                        MaidTweenCrit tweenCrit = Instantiate(tweenCritRes).GetComponent<MaidTweenCrit>();
                        if (tweenCrit != null)
                        {
                            addCrit++;
                            tweenCrit.gameObject.SetActive(true);
                            tweenCrit.transform.SetParent(tweenCritRes.transform.parent, false);
                            tweenCrit.TweenTo(int.Parse(listCrit[i]), i * durt, 0.3f, compAll);
                        }
                    }
          
                    MaidTweenTxt tweenTxt = Instantiate(tweenTxtRes).GetComponent<MaidTweenTxt>();
                    if (tweenTxt != null)
                    {
                        addNum++;
                        tweenTxt.gameObject.SetActive(true);
                        tweenTxt.transform.SetParent(tweenTxtRes.transform.parent, false);
                        int ifloat = int.Parse(listCrit[i]);


                        // Each entry's share of addExp is its value over the sum, rounded.
                        // Example: cirt "1,2,1" with addExp 100 gives a sum of 4 and texts +25,
                        // +50 and +25.
                        float x = (float)ifloat / temp;
                        float xx = x * addExp;
                        int num = (int)Math.Round(xx);

                        tweenTxt.text = "+" + num.ToString("N0");
                        tweenTxt.TweenTo(i * durt, 0.3f, 35, compAll);
                    }
                }
            }

        }
    }
    /// <summary>
    /// Runs once per finished badge or text. When both counters reach zero, each pending effect is
    /// deactivated and then activated again so it re-enables even if it was already showing.
    /// </summary>
    public void compAll()
    {
        if (addCrit > 0)
        {
            addCrit--;
        }
        if (addNum > 0)
        {
            addNum--;
        }
        if (addCrit == 0 && addNum == 0)
        {
            addCrit = 0;
            addNum = 0;
            if (isPlayLove)
            {
                fxHeart.gameObject.SetActive(false);
                fxHeart.gameObject.SetActive(true);
                isPlayLove = false;
            }
            if (isPlayLvUp)
            {
                fxHeartLvUp.gameObject.SetActive(false);
                fxHeartLvUp.gameObject.SetActive(true);
                isPlayLvUp = false;
            }
        }
    }

    //对话
    public void ShowTalkInfo(int touchType)
    {
        
        // Next(1, 100) yields 1 to 99, and only values below 30 show talk, a 29 in 99 chance.
        // touchType 0 picks talk1 and any other value picks talk2.
        System.Random rd = new System.Random();
        int randNum = rd.Next(1, 100);
        if(randNum <30)
        {
            talkCell.setData(vo.baseData, touchType == 0 ? vo.baseData.talk1 : vo.baseData.talk2, touchType);
        }
    }
    #endregion


    /// <summary>
    /// Unsubscribes the data and touch handlers and clears instance so the static handle stops
    /// pointing at a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        dict.Clear();
        dict = null;
        DataPort.maid.onValueChanged -= changeData;
        DataPort.user.onValueChanged -= changeUser;
        LAppModel.touchMoveEventCB -= touchMoveCB;
        LAppModel.touchEndEventCB -= touchEndCB;
        expVo = null;

        instance = null;
    }
}
