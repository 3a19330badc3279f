using UnityEngine;

/// <summary>
/// 等待重复播放
/// </summary>
public class WaitRePlay : WaitPlay {

    // Use this for initialization
    void Start () {
	
	}

    void OnEnable()
    {
        Reset();
    }

    protected override void Close()
    {
        // Closing only stops the clock and keeps the object active; replaying needs another enable
        // or a call to Reset.
        m_bRun = false;
    }
}
