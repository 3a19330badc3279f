/*
 * Runs the battle HUD and routes player input and per-frame checks. Init shows one top panel
 * chosen from the fight type flags, switches to the change-play bottom if asked, then initialises
 * the FightTime child and gives it a back reference so it can invoke LadderOut. Skill, aoyi and
 * mount clicks are gated by GameInfo.canUIControl and forwarded as strings through onClickSkill.
 * Update shows left and right arrows for opponents outside the camera, and AppearEndBg fades a
 * white overlay. A frame-rate section keeps its own millisecond counters.
 */
using Battle;
using Common;
using DarkTonic.MasterAudio;
using DG.Tweening;
using SimpleSQL;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FightUI : MonoBehaviour
{
    [SerializeField]
    private GameObject[] top;

    [SerializeField]
    private GameObject btnOption;

    [SerializeField]
    private FightCopyTopUI topCopy;

    [SerializeField]
    private GameObject topLadder;

    [SerializeField]
    private GameObject topBossGuild;

    [SerializeField]
    private GameObject bottom;

    /// <summary>
    /// Slots 0 to 2 are read by OnClickSkill1 to OnClickSkill3, so at least three entries are
    /// needed for those handlers.
    /// </summary>
    [SerializeField]
    private UISkillButton[] uiSkills;

    [SerializeField]
    private UIAoyiButton _uiAoyi;


    [SerializeField]
    private UIRideButton uiRide;

    [SerializeField]
    private Image whiteBg;

    [SerializeField]
    private GameObject tip;

    [SerializeField]
    private FightTime time;

    [SerializeField]
    private OutsideTip enemyTipLeft;

    [SerializeField]
    private OutsideTip enemyTipRight;

    /// <summary>
    /// 普通战斗UI
    /// </summary>
    [SerializeField]
    private GameObject commonBottom;

    /// <summary>
    /// 换人战斗UI
    /// </summary>
    [SerializeField]
    private GameObject changePlayUI;

    /// <summary>
    /// Receives a key from GameInfo.uiSkills, or the literals "Aoyi" and "Mount"; every handler
    /// checks it for null first.
    /// </summary>
    public Action<string> onClickSkill;

    [SerializeField]
    private FightWaveTip waveTip;

    /// <summary>
    /// Invoked by FightTime once the fight time is used up; cleared in OnDestroy.
    /// </summary>
    public Action LadderOut;

    public Text[] CoinTextArrray;

    /// <summary>
    /// Raycaster on this HUD object; graRayOption is the one on the tip panel.
    /// </summary>
    public GraphicRaycaster graRay { get; private set; }
    public GraphicRaycaster graRayOption { get; private set; }

    public UIAoyiButton uiAoyi
    {
        get
        {
            return _uiAoyi;
        }
    }

    // 初始化
    private void Awake()
    {
        // The overlay stays hidden until AppearEndBg activates it.
        whiteBg.gameObject.SetActive(false);
        graRay = gameObject.GetComponent<GraphicRaycaster>();
        graRayOption = tip.gameObject.GetComponent<GraphicRaycaster>();
    }


    void Start()
    {
        _timeLeft = _updateInterval;
    }


    /// <summary>
    /// 初始化战斗UI
    /// </summary>
    public void Init()
    {
        topCopy.gameObject.SetActive(false);
        topLadder.SetActive(false);
        topBossGuild.SetActive(false);
        // Boss flags are tested first, so a fight that is both a boss fight and PvE shows only the
        // boss panel; if no flag matches, all three top panels stay hidden.
        if (GameInfo.fightSType.isBossGuild || GameInfo.fightSType.isBossWorld || GameInfo.fightSType.isBossWorldHelp)
        {
            topBossGuild.SetActive(true);
        }
        else if (GameInfo.fightSType.isPve)
        {
            topCopy.gameObject.SetActive(true);
        }
        else if (GameInfo.fightSType.isPvp)
        {
            topLadder.SetActive(true);
        }

        // The change-play panel stays off unless the fight type asks for it.
        changePlayUI.SetActive(false);
        if (GameInfo.fightSType.isChangePlay)
        {
            SetChangePlay();
        }

        // The back reference is set after FightTime.Init so the clock's end-of-time check can
        // reach LadderOut.
        time.Init();
        time.fightui = this;
    }


    // Update is called once per frame
    void Update()
    {
        UpdateEnemyOutsideTip();
    }


    /// <summary>
    /// 设置技能按钮数据 带技能cd效果初始化
    /// </summary>
    public void SetSkillButtonDataWithEff()
    {
        // Fills every button from the main player, then replays each skill button's cooldown
        // effect.
        SetSkillButtonData(FightEntrance.MainPlayer);
        for (int i = 0, length = uiSkills.Length; i < length; ++i)
        {
            uiSkills[i].ShowCdEff();
        }
    }


    /// <summary>
    /// 设置技能按钮数据
    /// </summary>
    /// <param name="_data"></param>
    public void SetSkillButtonData(IUIRole _data)
    {
        for (int i = 0, length = uiSkills.Length; i < length; ++i)
        {
            uiSkills[i].SetData(_data, GameInfo.fightSType.isPvp);
        }

        uiAoyi.SetData(_data, GameInfo.fightSType.isPvp);
        SetRideButtonData(_data);
    }

    /// <summary>
    /// 设置坐骑按钮数据
    /// </summary>
    /// <param name="_data"></param>
    public void SetRideButtonData(IUIRole _data)
    {
        // Both ride buttons, on this HUD and on the change-play bottom singleton, are filled from
        // GameInfo.mainRole so they stay in step.
        uiRide.SetData(GameInfo.mainRole, GameInfo.fightSType.isPvp);
        ChangePlay.ChangeBottomUI.I.uiRide.SetData(GameInfo.mainRole, GameInfo.fightSType.isPvp);
    }


    public void SetChangePlay()
    {
        commonBottom.SetActive(false);
        changePlayUI.SetActive(true);
    }


    public void TopUI(float _num, int type)
    {
    }


    // 显示提示
    public void ViewTip(bool show)
    {
        tip.SetActive(show);
    }


    // 点击技能
    public void OnClickSkill1()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        // A slot with no data ignores the click. The key sent comes from GameInfo.uiSkills, not
        // from the button. Slots 1 and 2 also report the click to the tutorial manager; slot 3
        // does not.
        if (uiSkills[0].hasData && onClickSkill != null)
        {
            onClickSkill(GameInfo.uiSkills[0]);
            FightTeachManager.OnTarget(FightTeachType.ClickSkill1, null, false);
        }
    }


    public void OnClickSkill2()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (uiSkills[1].hasData && onClickSkill != null)
        {
            onClickSkill(GameInfo.uiSkills[1]);
            FightTeachManager.OnTarget(FightTeachType.ClickSkill2, null, false);
        }
    }


    public void OnClickSkill3()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (uiSkills[2].hasData && onClickSkill != null)
        {
            onClickSkill(GameInfo.uiSkills[2]);
        }
    }

    public void OnClickAY()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        // No hasData check here, unlike the numbered skill slots.
        if (onClickSkill != null)
        {
            onClickSkill("Aoyi");
            FightTeachManager.OnTarget(FightTeachType.ClickAoyi, null, false);
        }
    }

    // 点击坐骑
    public void OnClickMount()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (onClickSkill != null)
        {
            onClickSkill("Mount");
        }
    }

    public void CleanUI()
    {
        // Hides every top panel, the bottom bar and the virtual joystick singleton.
        foreach (var gb in top)
        {
            gb.SetActive(false);
        }

        bottom.SetActive(false);
        VirtualJoyStick.I.gameObject.SetActive(false);
    }

    private void ViewEnemyOutsideTip(bool left, bool view)
    {
        // Calls Appear or DisAppear on the chosen side on every call, whether or not the state
        // changed.
        OutsideTip tip;
        if (left)
        {
            tip = enemyTipLeft;
        }
        else
        {
            tip = enemyTipRight;
        }

        if (view)
        {
            tip.Appear();
        }
        else
        {
            tip.DisAppear();
        }
    }

    //敌人提示
    private void UpdateEnemyOutsideTip()
    {
        if (!GameInfo.isStartFight)
        {
            return;
        }

        bool left = false;
        bool right = false;
        // Only selectable opponents that IsLimitInCamera2 reports as outside the camera count, and
        // their x against the current borders picks the side. Example: with leftXBorderCur -5, an
        // opponent at x -7 sets left, and one at x 0 sets neither.
        for (int i = 0; i < GameInfo.OpponentStageObjects.All.Count; i++)
        {
            RoleBase role = GameInfo.OpponentStageObjects.All[i];
            if (role != null && role.canSelected && !role.cameraManager.IsLimitInCamera2(role.m_transform))
            {
                var x = role.m_transform.position.x;
                if (x <= role.cameraManager.leftXBorderCur && !left)
                {
                    left = true;
                }
                else if (x >= role.cameraManager.rightXBorderCur && !right)
                {
                    right = true;
                }
            }
        }
        // Runs every frame while the fight has started, and hides both arrows once the fight has
        // ended, whatever the scan found.
        ViewEnemyOutsideTip(true, left && !GameInfo.isFightEnd);
        ViewEnemyOutsideTip(false, right && !GameInfo.isFightEnd);
    }

    /// <summary>
    /// Tweens only the overlay alpha with DOTween, from 0 to 1 when appearing or from 1 to 0
    /// otherwise, over time seconds. The overlay object stays active after a fade-out, and onEnd
    /// runs once on completion.
    /// </summary>
    public void AppearEndBg(bool appear, float time, Action onEnd = null)
    {
        float a, b;
        if (appear)
        {
            a = 0;
            b = 1;
        }
        else
        {
            a = 1;
            b = 0;
        }

        whiteBg.gameObject.SetActive(true);

        // The getter, setter and OnUpdate lambdas share this local, so each tween step reaches the
        // colour through it.
        float _from = a;
        DOTween.To(() => _from, x => _from = x, b, time)
            .OnUpdate(() =>
            {
                Color c = whiteBg.color;
                c.a = _from;
                whiteBg.color = c;
            }).
            OnComplete(() =>
            {
                if (onEnd != null)
                {
                    onEnd();
                }

                onEnd = null;
            });
    }


    void OnDestroy()
    {
        // Drops the delegate references held by this HUD.
        onClickSkill = null;
        LadderOut = null;
    }

    #region 定义

    private float _accum;
    private int _frames;

    private float _timeLeft;
    private float _updateInterval = 1f;

    /// <summary>
    /// 帧数
    /// </summary>
    private long mFrameCount = 0;

    /// <summary>
    /// 上一次计算的时间
    /// </summary>
    private long mLastFrameTime = 0;

    //帧率
    private static long mLastFps = 0;


    #endregion

    #region 方法

    /// <summary>
    /// Counts frames and, once at least 1000 ms have passed since the last sample, stores frames
    /// per second in the static mLastFps. Example: 58 frames over 1016 ms give 58 / 1.016 ≈ 57.08,
    /// truncated to 57.
    /// </summary>
    private void UpdateTick()
    {
        // The first call only seeds mLastFrameTime, and its frame counts toward the first window.
        mFrameCount++;
        //当前时间
        var nowTime = TickToMilliSec(DateTime.Now.Ticks);
        //当还未进行计算时
        if (mLastFrameTime == 0)
            mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        //由上一次计算经过1000ms后，则进行计算
        if (nowTime - mLastFrameTime >= 1000)
        {
            //计算帧率
            long fps = (long)((mFrameCount * 1.0f) / ((nowTime - mLastFrameTime) / 1000.0f));
            mLastFps = fps;
            mFrameCount = 0;
            // The next window starts from this sample's time, so the milliseconds beyond 1000 are
            // not carried over.
            mLastFrameTime = nowTime;
        }
    }

    /// <summary>
    /// 将Tick转换为毫秒
    /// </summary>
    /// <param name="tick"></param>
    /// <returns></returns>
    private static long TickToMilliSec(long tick)
    {
        //1毫秒等于10000个Tick
        return tick / 10000;
    }

    #endregion
}
