/*
 * Drives the fight clock label. On every 20th frame of a started, unpaused fight it refreshes the
 * text from FightPause.runTime and starts the warning animation near the end. On every such frame
 * it also checks whether time has run out and, outside tutorial and demo fights, invokes the
 * owning FightUI's LadderOut.
 */
using SimpleSQL;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FightTime : MonoBehaviour
{
    [SerializeField]
    private Text txtTime;

    //剩余 30 秒时播放的时间动画
    private Animator _ar;
    /// <summary>
    /// Frame counter: the label only refreshes when this reaches 20, then it resets, so text
    /// changes once per 20 frames that pass the start/pause check.
    /// </summary>
    private int tmp;

    /// <summary>
    /// Fight length, in the same units as FightPause.runTime, read live from the current fight
    /// start settings on each access.
    /// </summary>
    private int gameTime
    {
        get
        {
            return GameInfo.fightSType.fightStartType.time;
        }
    }

    public void Init()
    {
        txtTime.text = string.Empty;
        _ar = gameObject.GetComponent<Animator>();
        // Speed 0 freezes the warning animation until Update sets it to 1 with 30 or fewer units
        // left.
        _ar.speed = 0;
    }

    private Vector2 posTimeCopy = new Vector2(237.2F, -153.8F);
    private Vector2 posTimeLadder = new Vector2(476, -118.6F);
    [HideInInspector]
    public FightUI fightui;

    // 每帧更新一次
    private void Update()
    {
        if (!GameInfo.isStartFight || FightPause.isPause)
        {
            return;
        }
        tmp++;
        if (tmp == 20)
        {
            tmp = 0;
            //时间
            if (FightTeachManager.isTeach)
            {
                txtTime.text = Func.dateFormat("xx:xx", (int)FightPause.runTime, false, false);
            }
            else
            {
                // Example: gameTime 180 and runTime 155.4 give 24.6, shown as 24 after the int
                // cast, and the animator starts; past gameTime the label keeps its last value.
                if (FightPause.runTime <= gameTime)
                {
                    txtTime.text = Func.dateFormat("xx:xx", (int)(gameTime - FightPause.runTime), false, false);
                }

                if (gameTime - FightPause.runTime <= 30 && _ar != null)
                {
                    _ar.speed = 1;
                }
            }

        }
        //时间
        if (FightPause.runTime >= gameTime && (!FightTeachManager.isTeach && !GameInfo.fightSType.isDemo))
        {
            // Runs on every frame once time is up, not only every 20th, and needs fightui to have
            // been set by FightUI.Init.
            fightui.LadderOut();
        }
    }

    private void OnDestroy()
    {
        fightui = null;
    }
}
