/*
 * Shows a single reusable message dialog. The static Reset overloads create it from Resources
 * "common/TipSimple" when no valid singleton exists and keep it across scene loads. They then set
 * the content, alignment and cancel-button visibility, bring the dialog to the front and show it.
 * OnCancel hides it, runs the caller's callback and schedules destruction after TIME_HOLD. A Reset
 * within that time cancels the pending destruction and reuses the same object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipSimpleVo
{
    public string title = string.Empty;

    public string content = string.Empty;

    public bool isEnter = true;

    public Action onCancel;

    public TextAnchor align = TextAnchor.MiddleCenter;
    public bool isHidCancel = false;
}
public class TipSimple : BaseISingleton<TipSimple>
{
    /// <summary>
    /// A hidden dialog is kept for this many seconds, so it can be reused, before Remove destroys
    /// it.
    /// </summary>
    const float TIME_HOLD = 60.0f;


    [SerializeField]
    Text txtContent;
    [SerializeField]
    Button btnCancel;
    [SerializeField]
    RectTransform dialog;

    [SerializeField]
    Image imgWord;
    [SerializeField]
    Sprite sprCancel;
    [SerializeField]
    Sprite sprEnter;
    [SerializeField]
    Text txtTitle;
    enum TipType
    {
        ContentAndAwards = 0,
        Content = 1,
        Awards = 2,
        Error = 3,
    }
    Action onCancel;
    TipType curType;
    Button transfromBg;
    void _Reset(TipSimpleVo vo)
    {
        curType = TipType.Content;
        onCancel = vo.onCancel;
        txtContent.text = vo.content;
        txtContent.alignment = vo.align;
        btnCancel.gameObject.SetActive(!vo.isHidCancel);
        // Moving the dialog to last sibling draws it above the other children of its parent.
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        // Cancelling the pending Remove keeps a reused dialog from being destroyed while it is
        // shown.
        CancelInvoke("Remove");
    }
    public static void Reset(TipSimpleVo vo)
    {
        if (!BaseISingleton<TipSimple>.IsValid())
        {
            TipSimple tipSimple = Resources.Load<TipSimple>("common/TipSimple").GetComponent<TipSimple>();
            tipSimple = Instantiate(tipSimple);
            // The new dialog survives scene changes, which is why a hidden one is kept and reused.
            DontDestroyOnLoad(tipSimple);
        }
        BaseISingleton<TipSimple>.I._Reset(vo);
    }
    public static void Reset(string content)
    {
        Reset(new TipSimpleVo { content = content });
    }
    public static void Reset(string content, Action onCancel)
    {
        Reset(new TipSimpleVo { content = content, onCancel = onCancel });
    }
    public static void Cancel()
    {
        if (BaseISingleton<TipSimple>.IsValid())
            BaseISingleton<TipSimple>.I.OnCancel();
    }
    /// <summary>
    /// Unlike OnCancel, this only hides the dialog; it does not run the callback or schedule
    /// removal.
    /// </summary>
    public static void UnActive()
    {
        if (BaseISingleton<TipSimple>.IsValid())
        {
            BaseISingleton<TipSimple>.I.gameObject.SetActive(false);
        }
    }
    void Remove()
    {
        Destroy(gameObject);
    }
    public void OnCancel()
    {
        // The dialog is hidden before the callback runs, so the callback sees it already closed.
        gameObject.SetActive(false);
        if (onCancel != null)
            onCancel();
        Invoke("Remove", TIME_HOLD);
    }
}  
