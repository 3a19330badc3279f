/*
 * Drives a persistent loading screen whose bar shows the weighted progress of registered handles.
 * Callers queue LoadingBgControllerInfo handles through AddHandle, or through the Begin/EndBegin
 * placeholder. StartProgress then runs a coroutine that, every frame, sums each handle's clamped
 * progress against its maxProgress, updates the bar and callbacks, and stops when the ratio hits 1
 * or the total weight is zero. The panel only becomes visible once a run outlasts uiDelay, so
 * quick loads show nothing. On finishing, the handle list is cleared and the panel is either
 * hidden at once or an UnActive invoke is scheduled after timeForClosingUI seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingBgController : MonoBehaviour
{
    private static LoadingBgController _instance;

    /// <summary>
    /// OnEnable hides the content while this is false; every finished run resets it to true.
    /// </summary>
    public static bool isShowLoad = true;

    [SerializeField] private UISliderController Progress;
    [SerializeField] private Text txtPro;
    [SerializeField] private GameObject content;
    [SerializeField] private Sprite[] loadingObj;
    [SerializeField] private Image showIcon;
    [SerializeField] private Text TxtInfo;
    private int showIconMax = 0;
    private int curShowIconIndex;
    private int curShowTime = 5;
    /// <summary>
    /// Seconds a run must last before content is shown. Every StartProgress call overwrites it,
    /// even one refused because a run is active.
    /// </summary>
    private float uiDelay = 0.50f;
    public float timeForClosingUI = 0f;

    public static LoadingBgController Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as missing, so the
            // prefab is loaded and instantiated again.
            if (!_instance)
            {
                var source = Resources.Load<GameObject>("Load/Prefabs/LoadingBg");
                source = Instantiate(source);
                DontDestroyOnLoad(source);
                _instance = source.GetComponent<LoadingBgController>();
            }
            return _instance;
        }
    }
    bool begin
    {
        get;
        set;
    }

    bool endBegin
    {
        get;
        set;
    }

    public List<LoadingBgControllerInfo> progressHandlesList = new List<LoadingBgControllerInfo>();
    public Action<LoadingBgController, float> onUpdate;
    public Action<LoadingBgController> onCompleted;

    bool isInIEHandleProgress { get; set; }
    private float startProgressTime = 0;
    /// <summary>
    /// Real seconds since the current run started, unaffected by timeScale; 0 when no run is
    /// active.
    /// </summary>
    public float ProgressTime
    {
        get
        {
            if (isInIEHandleProgress)
            {
                return (Time.realtimeSinceStartup - startProgressTime);
            }
            return 0;
        }
    }
    bool cancel { get; set; }

    void Awake()
    {
        content.SetActive(false);
        if (LanguageConfig.ID == LanguageType.zh_cn)
        {
            TxtInfo.text = LanguageCoverData.GetCover(129);
        }
        else if (LanguageConfig.ID == LanguageType.zh_hant)
        {
            TxtInfo.text = string.Empty;
        }
        else
        {
            TxtInfo.text = LanguageCoverData.GetCover(129);
        }
    }

    void showIconTime()
    {
        // Each call counts down, and every fifth call advances the sprite, wrapping to index 0
        // once it reaches showIconMax.
        if (showIcon == null) return;
        curShowTime--;
        if (curShowTime == 0)
        {
            curShowTime = 5;
            curShowIconIndex = curShowIconIndex + 1;
            if (curShowIconIndex >= showIconMax)
            {
                curShowIconIndex = 0;
            }
            showIcon.sprite = loadingObj[curShowIconIndex];
        }
    }

    void OnEnable()
    {
        if (!isShowLoad)
        {
            content.SetActive(false);
        }
    }

    public bool StartProgress()
    {
        return StartProgress (0f);
    }
    public bool StartProgress(float _uiDelay)
    {
        return StartProgress(null, null, _uiDelay);
    }
    public bool StartProgress(Action<LoadingBgController, float> _onUpdate, Action<LoadingBgController> _onCompleted, float _uiDelay)
    {
        uiDelay = _uiDelay;
        if (isInIEHandleProgress)
        {
            return false;
        }
        // StartCoroutine runs the coroutine up to its first yield before returning. So this
        // returns true only if the run is still going, and false when it finished in its first
        // step (empty list or instant completion).
        StartCoroutine(IEHandleProgress(_onUpdate, _onCompleted));
        return isInIEHandleProgress;
    }

    IEnumerator IEHandleProgress(Action<LoadingBgController, float> _onUpdate, Action<LoadingBgController> _onCompleted)
    {
        if (isInIEHandleProgress)
        {
            yield break;
        }
        onUpdate = _onUpdate;
        onCompleted = _onCompleted;
        isInIEHandleProgress = true;
        startProgressTime = Time.realtimeSinceStartup;
        if (progressHandlesList.Count <= 0)
        {
            // With no handles the loop is skipped and cleanup runs immediately.
            cancel = true;
        }
        while (!cancel)
        {
            if (ProgressTime > uiDelay && content.activeSelf == false)
            {
                content.SetActive(true);
            }
            // Weighted sum, e.g. handles with max 1 and 3 at progress 0.5 and 3 give current 3.5 /
            // total 4 = 0.875. Progress is read before info.Update, so changes made by callbacks
            // appear next frame.
            float total = 0;
            float current = 0;
            foreach (var info in progressHandlesList)
            {
                total += info.maxProgress;
                current += info.CurrentProcress;
                info.Update(this);
            }
            if (total == 0)
            {
                break;
            }
            float _pro = Mathf.Clamp(current / total, 0f, 1f);
            SetCurrentProgress(_pro);
            if (onUpdate != null)
            {
                onUpdate(this, _pro);
            }
            // Only an exact 1 ends the run, which happens when every handle's clamped progress
            // equals its max.
            if (_pro == 1)
            {
                if (onCompleted != null)
                {
                    onCompleted(this);
                    onCompleted = null;
                }
                onUpdate = null;
                break;
            }
            yield return null;
        }
        progressHandlesList.Clear();
        // Resetting cancel and the running flag lets the next StartProgress begin a fresh run.
        cancel = false;
        isInIEHandleProgress = false;
        isShowLoad = true;
        if (content.activeSelf)
        {
            if (timeForClosingUI == 0f)
            {
                content.SetActive(false);
            }
            else
            {
                Invoke("UnActive", timeForClosingUI);
            }
        }
    }

    public void SetCurrentProgress(float progress)
    {
        Progress.fillAmount = Mathf.Clamp(progress, 0, 1);
        if (txtPro != null)
        {
            // Uses the unclamped value; 0.875 becomes "88%" because the "0" format rounds.
            txtPro.text = (progress * 100).ToString("0") + "%";
        }
    }
    public LoadingBgControllerInfo AddHandle(Action<LoadingBgController, LoadingBgControllerInfo> _onUpdate, Action<LoadingBgController, LoadingBgControllerInfo> _onCompleted, float maxProgress = 1)
    {
        // The constructor takes onCompleted first, the reverse of this method's parameter order.
        LoadingBgControllerInfo info = new LoadingBgControllerInfo(_onCompleted, _onUpdate);
        info.maxProgress = maxProgress;
        progressHandlesList.Add(info);
        return info;
    }

    public void Begin()
    {
        // Calls are ignored while begin is set, so repeated Begin calls keep one placeholder.
        if (!begin)
        {
            begin = true;
            endBegin = false;
            progressHandlesList.Clear();
            // The placeholder has a tiny nonzero weight and zero progress. A run therefore has a
            // nonzero total and cannot reach 100% before EndBegin.
            progressHandlesList.Add(new LoadingBgControllerInfo(null, null));
            progressHandlesList[0].maxProgress = 0.00001f;
        }

    }

    public void EndBegin()
    {
        if (begin && !endBegin)
        {
            begin = false;
            endBegin = true;
            if (progressHandlesList.Count > 0)
            {
                // Raising index 0 to its max marks the placeholder complete; this assumes it is
                // still the first entry.
                progressHandlesList[0].customProgress = 0.00001f;
            }
        }
    }
}

public class LoadingBgControllerInfo
{
    public AsyncOperation levelAsync;
    public UnityEngine.ResourceRequest resourcesRequest;
    public float customProgress;
    public float maxProgress = 1;
    public Action<LoadingBgController, LoadingBgControllerInfo> onCompleted;
    public Action<LoadingBgController, LoadingBgControllerInfo> onUpdate;

    #region 最后进度接口定制
    public LoadingBgControllerInfo()
    {

    }
    public LoadingBgControllerInfo(Action<LoadingBgController, LoadingBgControllerInfo> _onCompleted, Action<LoadingBgController, LoadingBgControllerInfo> _onUpdate)
    {
        onCompleted = _onCompleted;
        onUpdate = _onUpdate;
    }

    public float CurrentProcress
    {
        get
        {
            // Clamps into [0, maxProgress]; e.g. custom 5 with max 2 counts as 2.
            return Mathf.Clamp(customProgress, 0, maxProgress);
        }
    }

    #endregion

    public bool isDone { get; private set; }
    public void Update(LoadingBgController ui)
    {
        // Once done, a handle stops calling back but still contributes its progress to the sum.
        if (isDone)
        {
            return;
        }
        // Read before onUpdate runs, so progress a callback sets is judged on the next frame.
        float _pro = CurrentProcress;
        if (onUpdate != null)
        {
            onUpdate(ui, this);
        }
        // Completion is tested against maxProgress.
        if (_pro >= maxProgress)
        {
            isDone = true;
            if (onCompleted != null)
            {
                onCompleted(ui, this);
                // The callbacks are cleared only when an onCompleted was set; otherwise the isDone
                // guard alone stops further calls.
                onCompleted = null;
                onUpdate = null;
            }
        }
    }

}
