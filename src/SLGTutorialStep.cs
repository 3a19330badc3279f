/*
 * Holds the settings for one tutorial step, which the Teach overlay reads to decide what to
 * highlight, which mask and message to show, whether touches pass through and which trigger codes
 * may advance to it. The follow target and the arrow settings can only be switched on, through
 * setFollow and setShowJianTou, and they stay on for the life of the instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class SLGTutorialStep
{
    private bool _hasFollowVect3;
    private Vector3 _followTagPos;
    /// <summary>
    /// Integer codes in the same 0 to 16 range as the values put into currBefor, which Teach.Step
    /// compares with the nextType given to StepNext.
    /// </summary>
    public const int Curr_MiddleBtn = 0;
    public const int Curr_GetMission = 1;
    public const int Curr_SelectChapter = 2;
    public const int Curr_SelectPass = 3;
    public const int Curr_GoFight = 4;
    public const int Curr_NpcTalk = 5;
    public const int Curr_MinssionGoOn = 6;
    public const int Curr_MainCardBtn = 7;
    public const int Curr_CardHeroBtn = 8;
    public const int Curr_CardBack = 9;
    public const int Curr_CardClose = 10;
    public const int Curr_MainHeroBtn = 11;
    public const int Curr_PutOn = 12;
    public const int Curr_CloseHeroBtn = 13;
    public const int Curr_OneKeyEquip = 14;
    public const int Curr_EquipUp = 15;
    public const int Curr_EquipBtn = 16;
    
    

    public bool hasFollowVect3
    {
        get
        {
            return _hasFollowVect3;
        }
    }

    public Vector3 followTagPos
    {
        get
        {
            return _followTagPos;
        }
    }

    public string soundKey = string.Empty;

    public string name = string.Empty;
    /// <summary>
    /// Trigger codes that may advance to this step; when it is empty, Teach accepts any nextType.
    /// </summary>
    public List<int> currBefor = new List<int>();
    public Action<Action<GameObject>> findContFunc;
    public string findContTrans = string.Empty;
    public Camera camera;
    public string message = string.Empty;
    public Vector2 msgConPos;
    public float delayShow;
    public bool end = false;
    public bool mask = false;
    public EmptyType emptyType;
    public bool touchPierced = false;
    public Vector2 maskOffset;
    public Vector2 maskSize;
    /// <summary>
    /// If either component is zero, Teach falls back to an 80 by 80 indicator.
    /// </summary>
    public Vector2 touchSize;

    private bool _isShowJianTou = false;
    public bool IsShowJianTou
    {
        get
        {
            return _isShowJianTou;
        }
    }

    public Vector2 E_Pos;
    public Vector3 E_Rotation;
    public Vector3 E_Scale;

    public void setFollow(Vector3 vect)
    {
        _followTagPos = vect;
        _hasFollowVect3 = true;
    }
    public void setShowJianTou(Vector2 pos,Vector3 rotation,Vector3 scale)
    {
        _isShowJianTou = true;
        E_Pos = pos;
        E_Rotation = rotation;
        E_Scale = scale;
    }
}
