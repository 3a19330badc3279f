/*
 * Fills the dialog from a TipDialogVo and runs its onEnter or onCancel callback after hiding it.
 * The vo arrives either through OnBeforeEnter, when the view system opens the dialog, or through
 * OpenUI. Close hides the dialog the matching way: through UIViewSwitcher when this object is the
 * registered panel, otherwise by deactivating it. vo stays set only while the dialog is shown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message dialog. Opened as the view "TipDialog" it reads its TipDialogVo from the pipeline;
/// on the cover scene it is opened straight through OpenUI.
/// </summary>
public class TipDialog : MonoBehaviour
{
    public static TipDialog instance = null;

    public Text txtTitle;
    public Text txtContent;
    public Text txtEnterContent;
    public Button btnEnter;
    public Text txtEnter;
    public Button btnCancel;
    public Text txtCancel;
    public Button btnBack;

    protected TipDialogVo vo;

    /// <summary>
    /// Virtual, so a subclass can use another pipeline key and panel name with the same logic.
    /// </summary>
    protected virtual string ViewName
    {
        get { return "TipDialog"; }
    }

    protected virtual void Awake()
    {
        btnEnter.onClick.AddListener(OnClickEnter);
        btnCancel.onClick.AddListener(OnClickCancel);
        btnBack.onClick.AddListener(OnClickBack);
    }

    public void OnBeforeEnter()
    {
        // A missing vo or one of another type leaves the dialog as it was.
        TipDialogVo data = UIViewPipeline.Get(ViewName) as TipDialogVo;
        if (data != null)
        {
            Show(data);
        }
    }

    public void OpenUI(TipDialogVo data)
    {
        gameObject.SetActive(true);
        Show(data);
    }

    void Show(TipDialogVo data)
    {
        vo = data;
        txtTitle.text = vo.title;
        txtContent.text = vo.content;
        txtEnterContent.text = vo.enterContent;
        // An empty button name keeps whatever label text the button already had.
        if (!string.IsNullOrEmpty(vo.enterBtnName))
        {
            txtEnter.text = vo.enterBtnName;
        }
        if (!string.IsNullOrEmpty(vo.cancelBtnName))
        {
            txtCancel.text = vo.cancelBtnName;
        }
        // Cancel shows only for a question dialog that doesn't ask to hide it.
        btnCancel.gameObject.SetActive(vo.isAnswer && !vo.isHidCancel);
    }

    public void OnClickEnter()
    {
        // vo is saved before Close clears it; the callback runs after hiding, so a dialog it opens
        // isn't then closed again here.
        TipDialogVo data = vo;
        Close();
        if (data != null && data.onEnter != null)
        {
            data.onEnter();
        }
    }

    public void OnClickCancel()
    {
        TipDialogVo data = vo;
        Close();
        if (data != null && data.onCancel != null)
        {
            data.onCancel();
        }
    }

    public void OnClickBack()
    {
        // Back acts as cancel only when the vo allows it, or when no vo is set.
        if (vo == null || vo.isClickBackClose)
        {
            OnClickCancel();
        }
    }

    void Close()
    {
        vo = null;
        // A managed panel is hidden through the switcher; otherwise the object is deactivated,
        // undoing OpenUI's SetActive.
        if (UIViewManager.FindPanel(ViewName) == GetComponent<UIView>() && GetComponent<UIView>() != null)
        {
            UIViewSwitcher.SetState(ViewName, ViewState.Hide);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
