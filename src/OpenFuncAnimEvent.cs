using UnityEngine;

/// <summary>
/// 功能开放外链
/// </summary>
public class OpenFuncAnimEvent : MonoBehaviour
{
    /// <summary>
    /// Set in the inspector; animPnayComp fails if it is left empty.
    /// </summary>
    [SerializeField]
    TipOpenFunc tipOpenFunc;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {

    }

    // 动画播放结束后调用
    public void animPnayComp()
    {
        //通知 TipOpenFunc 动画播放结束
        tipOpenFunc.animPlayComp();
    }
}
