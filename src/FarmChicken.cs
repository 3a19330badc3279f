using UnityEngine;

/// <summary>
/// 测试代码 养鸡场  由于尚无确定的动作 规定播着一个动作 另一个持续播放
/// </summary>

public class FarmChicken : MonoBehaviour {
    /// <summary>
    /// Names of the two idle animation states.
    /// </summary>
    private string IDLE1 = "Idle1";
    private string IDLE2 = "Idle2";

    private void Start()
    {

    }


    private void animationTime()
    {

    }
}
