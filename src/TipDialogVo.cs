using System;

/// <summary>
/// What a dialog shows: a message, and with isAnswer a confirm and a cancel button.
/// </summary>
public class TipDialogVo
{
    public string title = string.Empty;
    public string content = string.Empty;
    public string enterContent = string.Empty;
    public bool isAnswer = false;
    public string enterBtnName = string.Empty;
    public string cancelBtnName = string.Empty;
    public Action onEnter;
    public Action onCancel;
    public bool isClickBackClose = true;
    public bool isHidCancel = false;
}
