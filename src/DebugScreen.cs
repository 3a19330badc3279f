/*
 * Counts frames over windows of at least one second and draws the latest frames-per-second value
 * as a label in the screen's top-left corner, with the font scaled to screen height.
 */
using UnityEngine;
using System;
using System.Reflection;


[Obfuscation(Exclude = true)]
public class DebugScreen : MonoBehaviour
{
    long mFrameCount = 0;
    long mLastFrameTime = 0;
    /// <summary>
    /// Static, so every instance shares and draws the same last measured value.
    /// </summary>
    static long mLastFps = 0;
    int size = 40;
    void Awake()
    {
        // Scales the font from 30 at a height of 640. For example, a 1280-pixel-high screen gives
        // 60.
        size = Screen.height * 30 / 640;
    }

    void Update()
    {

        UpdateTick();

    }
    void OnGUI()
    {
        DrawFps();
    }

    void DrawFps()
    {

        GUIStyle style = new GUIStyle();
        style.normal.background = null;
        style.normal.textColor = new Color(1, 0, 0, 1);
        style.fontSize = size;
        GUI.Label(new Rect(0, 0, 1, 1), "fps: " + mLastFps, style);
    }

    private void UpdateTick()
    {
        mFrameCount++;
        long now = TickToMilliSec(DateTime.Now.Ticks);
        // The first update only sets the start of the window, so the first measurement begins
        // there.
        if (mLastFrameTime == 0)
        {
            mLastFrameTime = TickToMilliSec(DateTime.Now.Ticks);
        }
        if (now - mLastFrameTime >= 1000)
        {
            // The rate is frames divided by elapsed seconds. For example, 62 frames in 1033 ms
            // gives about 60.
            long fps = (long)((mFrameCount * 1f) / ((now - mLastFrameTime) / 1000f));
            mLastFps = fps;
            mFrameCount = 0;
            mLastFrameTime = now;
        }
    }

    /// <summary>
    /// A DateTime tick is 100 ns, so dividing by 10000 converts ticks to milliseconds.
    /// </summary>
    public static long TickToMilliSec(long tick)
    {
        return tick / 10000;
    }
}
