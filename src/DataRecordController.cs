/*
 * Display pieces for the lucky wheel screen: log rows that format User_wheel_log entries, a
 * DOTween marquee that scrolls queued messages through cells, its config and message types, and an
 * award tip cell with effects. The marquee's queue lives in its play config. InsertData appends to
 * it and primes the incoming cell, and Update waits out the interval before starting a scroll.
 * Each scroll's completion shifts the head off the queue and loads the next message into the cell
 * that left the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class LuckyGameDataRecordColor{
    public static string[] COLOR_QUALITY = new string[] { "0x00ff00ff", "0x00ff00ff" , "0x00ff00ff" , "0x00ff00ff" , "0x00ff00ff" , "0x00ff00ff" ,} ;//绿-白-蓝-紫-橙-红
}

public class LuckyGameDataRecord : UIDataController<User_wheel_log> {
        [SerializeField]
        private Text txt_info;

        public override void UpdateUI() {
            base.UpdateUI();
             txt_info.text = FormatString();
        }

    void Start() {

    }

    void Update() {

    }
    protected virtual string FormatString() {
        // Elapsed time since the log entry: server time 1000 and log time 940 give 60, which
        // dateFormat formats and the next line wraps in red rich-text brackets.
        var time = Singleton.Instance.curServerTime - Data.time;
        var strTime  = "["+"<color=\"#ff0000\">"+ Func.dateFormat("about", time, false,true) +"</color>"+"]";
        return Language.Get(48053, new string[] {strTime,  Data.content });
    }
}

public class LuckyGameDataRecordAll : UIDataController<User_wheel_log> {
    [SerializeField]
    private Text txt_info;

    public override void UpdateUI() {
        base.UpdateUI();
        txt_info.text = FormatString();
    }

    private string FormatString() {
        return Language.Get(48054, new string[] { Data.name, Data.content }, '*');
    }
}

public class LuckyGameDataRecordVo {
    public string info;
}
public class LuckyGameVoDataVo
{
}

public class LuckyGameRunningMessageController : MonoBehaviour {
    [SerializeField]
    private GameObject fx_Note;

    private LuckyGameRunningMessagePlayVo Data { get; set; }

    public void SetData(LuckyGameRunningMessagePlayVo vo) {
        Data = vo;
    }
    void Start() {
        
    }
    /// <summary>
    /// Update only runs the marquee while this is 1; Play sets it to 1 and Pause sets it to 0.
    /// </summary>
    private int status = 1;//1:正在播放  0::暂停播放

    /// <summary>
    /// Distance a cell travels per scroll; the tween lasts WIDTH / speed seconds, e.g. 520 / 200 =
    /// 2.6 s.
    /// </summary>
    private float WIDTH = 520;

    private float LEFT_POINT = -550;

    private int direction = -1;

    LuckyGameRunningMessageVo currentVo;

    /// <summary>
    /// Seconds left before the next scroll may start; each scroll's completion and Reset set it.
    /// </summary>
    private float waitTime;//等待移动
    private float MEDIUM;
    void Update() {
        if (status != 1 || Data == null) {//暂时不播放模式，或文本等等；
            return;
        }
        var deltaTime = Time.deltaTime;
        if (waitTime > 0) {
            waitTime -= deltaTime;
            return;
        }
        // Hides the note effect once the queue is empty, then starts a scroll only if none is
        // running and a message is queued.
        CheckForFxNote();
        //侦测移动
        if (!isMoving && IsCanMoving()) {
            isMoving = true;
            fx_Note.SetActive(false);
            Moving();
        }
    }

    private bool IsCanMoving() {
        if (Data == null) {
            return false;
        }
        return Data.dataList.Count > 0;
    }
    /// <summary>
    /// True while a scroll tween runs; the tween's completion clears it so Update can start the
    /// next scroll.
    /// </summary>
    private bool isMoving;
    private int position;//文本位置，1表示在左 ： 2表示在右
    /// <summary>
    /// Index of the cell currently on screen; it alternates between 0 and 1 with each scroll.
    /// </summary>
    private int cellPosition;
    private void Moving() {
        var lastPosition = cellPosition;
        var nextPosition = ((cellPosition + 1) >= cells.Length) ? 0 : (cellPosition + 1);
        
        // Start position of the incoming cell, captured before tweening; the outgoing cell is
        // parked there afterwards, ready to come in next time.
        var t = cells[nextPosition].transform.position;
        var pos = new Vector3(t.x, t.y, t.z);
        cellPosition = ((cellPosition + 1) % 2);
        // With two cells the loop runs once: the outgoing cell tweens to local x -520 and the
        // incoming one to 0.
        for (int i = 0; i < cells.Length / 2; i++) {
            RectTransform trans = cells[lastPosition].rectTransform();//last
            trans.DOLocalMoveX(WIDTH * (i * 2 - 1), 1f * WIDTH / Data.speed).SetEase(Ease.Linear).OnComplete(delegate {
                waitTime = Data.interval;
                isMoving = false;
                //-----------fx
                fx_Note.gameObject.SetActive(true);
                // Drops the message just shown, then loads the new head into the parked cell for
                // the following scroll.
                ShiftVo();
                TraceText();
                if (Data.dataList.Count >0) {
                    int j = 0;
                    cells[lastPosition].SetData(Data.dataList[j].content);
                }
                
                cells[lastPosition].rectTransform().position = pos;
                // Completes and removes any tweens still on the parked cell.
                cells[lastPosition].rectTransform().DOKill(true);
                //complete update data;
            });
            trans = cells[nextPosition].rectTransform();//next
            trans.DOLocalMoveX(WIDTH * i * 2, 1f * WIDTH / Data.speed).SetEase(Ease.Linear);//output
        }
    }
    void CheckForFxNote() {
        if(fx_Note.activeSelf && Data.dataList.Count == 0) {
            fx_Note.SetActive(false);
        }
    }

    /// <summary>
    /// Appends messages; when the queue was empty, Reset primes the incoming cell so scrolling can
    /// start after the wait.
    /// </summary>
    public void InsertData(List<LuckyGameRunningMessageVo> listVo) {
        if (Data != null) {
            var count = Data.dataList.Count;
            var isNull = count == 0;//原来是空表

            Data.dataList.AddRange(listVo);
            if(isNull) {
                Reset();
            }
        }
        TraceText();
    }

    [SerializeField]
    private LuckyGameRunningMessageCell[] cells;

    /// <summary>
    /// Removes and returns the queue head, or returns null when the queue is empty.
    /// </summary>
    LuckyGameRunningMessageVo ShiftVo() {
        LuckyGameRunningMessageVo vo = null;
        if (Data.dataList.Count >= 1) {
            vo = Data.dataList[0];
            Data.dataList.RemoveAt(0);
        }
        return vo;
    }

    bool nonToHave;
    bool firstReset;
    /// <summary>
    /// Lays out the cells on first use and puts the head message into the cell after the current
    /// one. It then sets the wait, falling back to 3 seconds when interval is zero or negative.
    /// </summary>
    public void Reset() {
        if (Data.dataList.Count <= 0) {
            return;
        }
        if(!firstReset) {
            InitCellsPosition();
            firstReset = true;
        }
        if (Data.dataList.Count >= 1) {
            cells[cellPosition + 1 >= cells.Length ? 0 : 1].SetData(Data.dataList[0].content);
        }
        waitTime = (Data.interval > 0) ? Data.interval : 3;
    }


    [SerializeField]
    private Text txtGet;
    /// <summary>
    /// Mirrors the whole queue into txtGet, one message per line, when txtGet is assigned.
    /// </summary>
    void TraceText() {
        if (txtGet != null && Data != null) {
            var str = string.Empty;
            for (int i = 0; i < Data.dataList.Count; i++) {
                str = str + Data.dataList[i].content + "\n";
            }
            txtGet.text = str;
        }
    }


    void InitCellsPosition() {
        cellPosition = 0;
        for (int i = 0; i < cells.Length; i++) {
            var trans = cells[i].transform;
            trans.SetLocalPositionX(550 * i);
        }
    }

    public void Play() {
        status = 1;
    }

    public void Pause() {
        status = 0;
    }
}

/// <summary>
/// Marquee settings and message queue; WIDTH divided by speed gives the tween time, and interval is
/// the pause in seconds between scrolls.
/// </summary>
public class LuckyGameRunningMessagePlayVo
{
    /// <summary>
    /// 初始坐标位置
    /// </summary>
    public int startPosition;
    /// <summary>
    /// 运行速度
    /// </summary>
    public float speed = 200;

    /// <summary>
    /// 间隔时间
    /// </summary>
    public float interval = 5;

    /// <summary>
    /// 数据
    /// </summary>
    public List<LuckyGameRunningMessageVo> dataList = new List<LuckyGameRunningMessageVo>();


    /// <summary>
    /// 运动方向
    /// direction[0]              direction[1]
    /// ↖↑↗        -1,-1         -1,0.......1,1
    /// ←↓→        0 ,-1         -1,0
    /// ↙↘↑        1 , 1  -->    -1,0
    /// </summary>
    public int[] direction = new int[] { -1, 0 };
    /// <summary>
    /// 模式        0:静止,1:滚动,2:淡入淡出
    /// </summary>
    public int mode = 1;
    public float tween = 0.6f;
}

public class LuckyGameRunningMessageVo
{
    public string content;
}

public class LuckyGameRunningMessageCell : MonoBehaviour {
    [SerializeField]
    private Text txt_info;
    public void SetData(string data) {
        txt_info.text = data;
    }
}

public class LuckyGameTipCell : UIViewController<LuckyGameTipCellVo> {

    [SerializeField]
    private RectTransform trans_cell;

    [SerializeField]
    private RectTransform trans_fx;

    private GameObject fx_eff;

    public CommonCell cell;

    [SerializeField]
    private GameObject[] pref_fx;

    /// <summary>
    /// Reuses the CommonCell when one exists and replaces any previous effect; types 2 and 3 also
    /// spawn an effect prefab under trans_fx.
    /// </summary>
    public override void UpdateUI() {
        base.UpdateUI();
        if (cell == null) {
            cell = CommonCell.Create(trans_cell, new CommonCellData(Data.award));
        }
        else {
            cell.Data = new CommonCellData(Data.award);
        }
        if(fx_eff != null) {
            Destroy(fx_eff.gameObject);
            fx_eff = null;
        }
        switch (Data.type) {//of 1 normal 2.bigAward 3.bigBang,
            case 2:
            case 3:
                // A type at or past the array's end uses the last prefab, so with three prefabs
                // type 3 uses index 2.
                var index = Data.type >= pref_fx.Length ? pref_fx.Length - 1 : data.type;
                fx_eff = Instantiate(pref_fx[index]);
                fx_eff.transform.SetParent(trans_fx, false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Releases the reward cell and the effect so neither outlives this tip.
    /// </summary>
    private void OnDestroy() {
        if(cell != null) {
            cell.Clear();
        }
        cell = null;
        if(fx_eff != null) {
            Destroy(fx_eff.gameObject);
            fx_eff = null;
        }
    }

    public void OnClickConfirm() {
    }
}
public class LuckyGameTipCellVo {
    public string award;//奖励
    public int type;
}
