/*
 * Keeps a set of pause reasons and a fight clock. The fight counts as paused while any reason is
 * present, and the clock also stops while PauseFightTime is on. Every change goes through
 * ClockChange, which notes when the clock stopped and, on restart, adds the stopped span to
 * pauseTotal. As a result, runTime reports the seconds since StartFight minus all stopped time.
 * onPauseHandle fires only when the paused state itself flips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗暂停与战斗计时：开战后计时，暂停期间不计
/// </summary>
public static class FightPause
{
    public static Action<bool> onPauseHandle;

    private static HashSet<PauseType> pauses = new HashSet<PauseType>();
    private static bool isStart;
    private static bool isTimePause;
    private static float startTime;
    private static float pauseStart;
    private static float pauseTotal;

    public static bool isPause { get { return pauses.Count > 0; } }

    /// <summary>开战以来的秒数，不含暂停</summary>
    public static float runTime
    {
        get
        {
            if (!isStart)
                return 0;
            // While the clock is stopped, time is frozen at pauseStart. Example: a start at 10, a
            // pause from 30 to 35 and a current time of 50 give 50 - 10 - 5 = 35.
            float now = isTimePause || isPause ? pauseStart : Time.time;
            return now - startTime - pauseTotal;
        }
    }

    public static void StartFight()
    {
        pauses.Clear();
        isStart = true;
        isTimePause = false;
        startTime = Time.time;
        pauseTotal = 0;
        GameInfo.isStartFight = true;
    }

    public static void Pause(bool pause, PauseType type)
    {
        // The state is captured before the change, so adding a second reason or removing one of
        // two does not fire the handler or touch the clock.
        bool before = isPause;
        if (pause)
            pauses.Add(type);
        else
            pauses.Remove(type);
        OnChange(before);
    }

    public static void Pause()
    {
        Pause(true, PauseType.Handle);
    }

    public static void Resume()
    {
        bool before = isPause;
        pauses.Clear();
        OnChange(before);
    }

    /// <summary>
    /// 只停计时，不停战斗
    /// </summary>
    public static void PauseFightTime(bool pause)
    {
        if (pause == isTimePause)
            return;
        bool stoppedBefore = isTimePause || isPause;
        isTimePause = pause;
        ClockChange(stoppedBefore);
    }

    private static void OnChange(bool before)
    {
        if (before == isPause)
            return;
        // The clock had stopped before if the fight was paused or the time pause was on;
        // isTimePause cannot change in this path.
        ClockChange(before || isTimePause);
        if (onPauseHandle != null)
            onPauseHandle(isPause);
    }

    private static void ClockChange(bool stoppedBefore)
    {
        bool stopped = isTimePause || isPause;
        if (!stoppedBefore && stopped)
            pauseStart = Time.time;
        else if (stoppedBefore && !stopped)
            pauseTotal += Time.time - pauseStart;
    }

    public static void Clean()
    {
        pauses.Clear();
        isStart = false;
        isTimePause = false;
        // Clean also drops every pause listener.
        onPauseHandle = null;
    }
}
