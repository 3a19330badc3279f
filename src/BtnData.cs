using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One result-screen button, the action it runs and whether it shows grey.
/// </summary>
public class BtnData {
    /// <summary>
    /// 按钮
    /// </summary>
    public Button btn;
    /// <summary>
    /// 功能
    /// </summary>
    public ResultBtnState state;
    /// <summary>
    /// 按钮灰色状态
    /// </summary>
    public bool grey;

    public BtnData(Button btn, ResultBtnState state, bool grey) {
        this.btn = btn;
        this.state = state;
        this.grey = grey;
    }
}
