/*
 * Shows the received-title tip. CallBeforeEnterState reads the TitleReceiveVo stored under
 * "TipTitle", plays the GetTitle sound and writes the title name; OnClickClose hides that same
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///description：称号领取Tip
/// </summary>

public class TitleReceiveController : MonoBehaviour
{

    [SerializeField]
    private Text text_title;

    //称号数据
    private TitleReceiveVo titleVo;


    // Use this for initialization
    void Start()
    {

    }

    //在进入状态之前调用
    public void CallBeforeEnterState()
    {
        // The as cast yields null for any other stored type, and UIUpdate needs a non-null
        // titleVo.
        titleVo = UIViewPipeline.Get("TipTitle", false) as TitleReceiveVo;
        DarkTonic.MasterAudio.MasterAudio.PlaySound("GetTitle");
        UIUpdate();
    }

    //刷新界面
    public void UIUpdate()
    {
        text_title.text = titleVo.name;

    }

    #region UI事件
    //关闭
    public void OnClickClose()
    {
       
        UIViewSwitcher.LoadToState(null, "TipTitle", ViewState.Hide);
    }


    #endregion

    void OnDestroy()
    {
        titleVo = null;
    }
}
