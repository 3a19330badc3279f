/*
 * Runs a scrolling marquee banner. The text slides left a fixed distance each frame, and once it
 * has fully left the strip the next queued message is placed at the right edge and the banner
 * fades in, or the banner fades out if nothing is queued. Messages come from two sources: note
 * configs that are switched on and whose date range and daily time window cover the present, and
 * AddData, which also posts each message to system chat. Once per server second, Update starts any
 * queued message and, when nextTime is reached, re-queues the notes that SetNextTime picked and
 * schedules the next round.
 */
using System.Collections;
using LitJson;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hashtable = System.Collections.Hashtable;
using UnityEngine;
using UnityEngine.UI;
using GameType = GNet.GameType;
using Msg = GNet.Msg;
using UnityEngine.SceneManagement;

public class Note : BaseISingleton<Note> {
    [SerializeField]
    private GameObject main;
    [SerializeField]
    private Text txtMain;
    /// <summary>
    /// Distance in local units the text moves per frame, so the scroll rate depends on the frame
    /// rate.
    /// </summary>
    [SerializeField]
    private float speed;
    [SerializeField]
    private GameObject container;
    private CanvasGroup cgMain;
    /// <summary>
    /// History of shown messages, newest first after AddNoteData, trimmed to 50 entries.
    /// </summary>
    public static List<string> listData;
    /// <summary>
    /// FIFO queue of messages still to be shown; RunShow takes each one from index 0.
    /// </summary>
    public static List<string> listWait;
    /// <summary>
    /// Notes whose next repeat falls at nextTime, filled by SetNextTime and replayed by AddFromTmp.
    /// </summary>
    public static List<string> listTmp;
    /// <summary>
    /// Width of the text's parent strip, measured once in Awake; RunShow starts every message at
    /// this x.
    /// </summary>
    float widthMain = 0;
    /// <summary>
    /// Server time at which listTmp is replayed next.
    /// </summary>
    public static int nextTime = 0;
    int curTime;
    //------------
    public static Note NoteInstance;
    protected override void Awake()
    {
        base.Awake();
        NoteInstance = this;
        this.cgMain = this.main.GetComponent<CanvasGroup>();
        this.main.SetActive(false);
        this.cgMain.alpha = 0f;
        this.widthMain = this.txtMain.transform.parent.rectTransform().sizeDelta.x;
        this.txtMain.text = string.Empty;
        this.InitContentData();
    }
    //加载公告数据
    void InitContentData() {
        GetData();
        // The first entry after login always rebuilds from the configs; later entries reuse the
        // cached history when it has any.
        if ( !  DataPort.note.isEnteredFirstLogin )
        {
            DataPort.note.isEnteredFirstLogin = true;
            HandlerNote();
            SetNextTime();
            return;
        }
        if (listData.Count > 0) return;  //如果缓存里面有数据直接返回
        HandlerNote();
        SetNextTime();
    }
    /// <summary>
    /// 处理公告
    /// </summary>
    void HandlerNote()
    {
        DateTime today = DateTime.Now;
        List<Base_note> _list = DataPort.note.GetListBaseNote.FindAll((Base_note d) => { return d.isSwitch == true; });  //switch字段等于true
        int count = _list.Count;
        for (int i = 0; i < count; i++)
        {
            // Server time minus dayZero is compared with the note's time_s/time_e window, while
            // the date range is checked against local DateTime.Now; both starts are inclusive and
            // both ends exclusive.
            int curServerTime = Singleton.Instance.curServerTime - Singleton.Instance.dayZero;
            DateTime start = Convert.ToDateTime(_list[i].date_s);
            DateTime end = Convert.ToDateTime(_list[i].date_e);
            if (start <= today && today < end)
            {
                if (curServerTime >= _list[i].time_s && curServerTime < _list[i].time_e)//读表
                {
                    string s = GetContent(_list[i]);
                    listData.Add(s);
                    listWait.Add(s);
                }
            }
        }
    }
    /// <summary>
    /// Loop at update
    /// </summary>
    void Update() {
        // The text moves only while part of it is still inside the strip; once it is outside it
        // waits until JudgeMainView loads the next message.
        if (!isOutside) {
            MainMove();
            // Fades out only on the frame the text leaves the strip with nothing queued.
            if (isOutside && listWait.Count == 0) {
                MainEnd();
            }
        }
        if (curTime != Singleton.Instance.curServerTime)  //每一秒刷新一次
        {
            curTime = Singleton.Instance.curServerTime;
            JudgeMainView();
            // Replays the scheduled notes as new messages, then computes the next replay time.
            if (nextTime <= Singleton.Instance.curServerTime) {
                AddFromTmp();
                SetNextTime();
            }
        }
    }
    //--------------------
    /// <summary>
    /// main move left
    /// </summary>
    void MainMove() {
        var pos = this.txtMain.rectTransform.localPosition;
        pos.x -= this.speed;
        this.txtMain.rectTransform.localPosition = pos;
    }
    /// <summary>
    /// main move end
    /// </summary>
    void MainEnd() {
        MainView(false);
    }
    /// <summary>
    /// judge main is show or not
    /// </summary>
    void JudgeMainView() {
        // A message that is still scrolling is never interrupted; new messages wait in listWait.
        if (!isOutside || listWait.Count == 0) {
            return;
        }
        if (listWait.Count > 0) {
            MainView(true);
            RunShow();
        }
    }
    protected override void OnDestroy() {
        iTween.Stop(main);
        NoteInstance = null;
    }
    public void OnClick() {
    }
    /// <summary>
    /// add a note in the server
    /// </summary>
    /// <param name="data">Data.</param>
    public void AddNoteData(string data) {
        // New entries go to the front; with 51 entries, RemoveRange(50, 1) drops the oldest one.
        listData.Insert(0, data);
        listWait.Add(data);
        if (listData.Count > 50) {
            listData.RemoveRange(50, listData.Count - 50);
        }
    }
    public void AddSysData(string d) {
        d = d.CleanRichText();
        JsonData bd = new JsonData();
        bd["msg"] = d;
        DataPort.chat.Received("sysChat", bd);
    }
    public void AddData(string data) {
        AddNoteData(data);
        AddSysData(data);
    }
    private void MainView(bool view) {
        float from, to;
        float time = 0.25f;
        // Tweening from the current alpha avoids a jump when a fade is interrupted, and Stop
        // cancels any fade still running on main.
        from = this.cgMain.alpha;
        if (view) {
            to = 1;
        } else {
            to = 0;
        }
        iTween.Stop(this.main);
        this.main.SetActive(true);
        var p = iTween.Hash("from", from, "to", to, "time", time, "onupdate",
            new Action<float>((float nowValue) => { this.cgMain.alpha = nowValue; })
            );
        iTween.ValueTo(this.main, p);
    }
    private void RunShow() {
        this.txtMain.text = listWait[0];
        listWait.RemoveAt(0);
        // Resizing to the preferred width keeps isOutside accurate: the text counts as gone only
        // after its full width has passed x = 0.
        this.txtMain.rectTransform.sizeDelta = new Vector2(txtMain.preferredWidth, this.txtMain.rectTransform.sizeDelta.y);
        var p = this.txtMain.rectTransform.anchoredPosition;
        p.x = widthMain;
        this.txtMain.rectTransform.anchoredPosition = p;
    }
    /// <summary>
    /// judge the main is not view
    /// </summary>
    /// <value><c>true</c> if this instance is outside; otherwise, <c>false</c>.</value>
    private bool isOutside {
        // True once x is further left than minus the text's width; a message 300 wide is outside
        // at x = -301.
        get { return this.txtMain.rectTransform.anchoredPosition.x < -txtMain.preferredWidth; }
    }
    /// <summary>
    /// save data in local
    /// </summary>
    private void SaveData() {
        PlayerPrefs.SetString(DataPort.func.GetPrefsKey(GamePrefs.Notes), String.Join("ε", Note.listData.ToArray()));
    }
    //obtain data from local
    private void GetData() {
        listData = DataPort.note.GetData();
    }
    private void SetNextTime() {
        // One day is the default when no note qualifies.
        int t = 86400;
        List<Base_note> _list = DataPort.note.GetListBaseNote.FindAll((Base_note d) => { return d.isSwitch == true; });
        DateTime today = DateTime.Now;
        int curServerTime = Singleton.Instance.curServerTime;
        for (int j = 0;j < _list.Count; j++) {
            int d = curServerTime - Singleton.Instance.dayZero;
            DateTime start = Convert.ToDateTime(_list[j].date_s);
            DateTime end = Convert.ToDateTime(_list[j].date_e);
            if (start <= today && today < end) {
                if (d >= _list[j].time_s && d < _list[j].time_e) {
                    // d becomes the number of seconds since the note's window opened; at exactly
                    // time_s this is 0, so the note is not scheduled.
                    d -= _list[j].time_s;
                    if (d > 0) {
                        // Gives the seconds until the next multiple of breakTime; with breakTime
                        // 600, d = 400 gives 200 and d = 1200 gives 600.
                        int t2 = _list[j].breakTime - d % _list[j].breakTime;
                        if (t2 == 0) t2 = _list[j].breakTime;
                        // A strictly earlier repeat clears the earlier picks, and an equal one
                        // joins them, so notes due at the same second are replayed together.
                        if (t > t2 || t == t2) {
                            if (t > t2) {
                                listTmp.Clear();
                            }
                            listTmp.Add(GetContent(_list[j]));
                            t = t2;
                        }
                    }
                }
            }
        }
        nextTime = curServerTime + t;
    }
    private void AddFromTmp() {
        for (int i = 0;i < listTmp.Count; i++) {
            AddData(listTmp[i]);
        }
    }
    private string GetContent(Base_note bd) {
        return bd.title + " " + bd.content;
    }
    public void View(bool view)
    {
        bool flag = view;
        // The marquee feature gate overrides the requested visibility.
        if (!OpenFunc.IsOpen(BtnFuncCellType.p跑马灯))
        {
            flag = false;
        }
        gameObject.SetActive(flag);
    }
    public void ViewContainer(bool view)
    {
        bool flag = view;
        if (!OpenFunc.IsOpen(BtnFuncCellType.p跑马灯))
        {
            flag = false;
        }
        if (container != null)
        {
            // Hides the container by alpha only, so the object stays active and keeps updating.
            container.GetComponent<CanvasGroup>().alpha = (float)(flag ? 1 : 0);
        }
    }
}
