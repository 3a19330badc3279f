/*
 * Holds the settings for one guide step. These cover the target path or finder callback, the
 * next-type keys, and display options for finger, circle, mask, arrow and message. It also holds
 * optional hooks, run for example on show or each frame. The const strings name keys that step
 * definitions put into nextTypes and nextTypesFilter. Arrow and message-button settings are
 * written only through setArrow and msgBtnShow and read through getter properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeakTip_Vo
{
	public string name = String.Empty;

	public bool isMask;//遮罩

	//--------------------故事情节穿插----------------------
	public const string T_Close = "XXOOa";
	
	//--------------------引导到魔法森林----------------------
	public const string T_ToFarm = "tofarm";
	public const string T_FarmMouseUp = "farmUp";
	public const string T_FarmMenu = "Farm.Menu";//许愿
	
	//--------------------引导到主线界面---------------
	public const string T_MissionMain = "missionMain";
	public const string T_MissionDay = "missionDay";
	public const string T_DressBtn = "dressTab";
	public const string T_RideBtn = "rideTab";
	
	//--------------------快速副本主界面---------------
	public const string T_CopyMap = "copymap";
	public const string T_CopyChapter = "copyChapter";
	public const string T_CopyNormalBtn = "copynormalbtn";
	public const string T_CopyEliteBtn = "copyelitebtn";
	public const string T_CopyClickOne = "touch_1";

	//--------------------添加好友---------------
	public bool end = false;
	public const string T_FriendAdd = "addFriend";
	
	
	//--------------------教导技能-------------
	public const string T_ClickHero = "clickHero";
	public const string T_ClickSkill = "clickSkillPanel";
	public const string T_DragSkillEnd = "dskillEnd";
	public const string T_TeachSkillEnd = "TskillEnd";
	
	//------------装备升级----------------
	public const string T_EquipUp = "TEquipUp";
	
	public float delayShow = 0;//显示延迟时间

	public bool isOrderPass=false;//步骤进入方式：true（顺序进入），false（关联进入）
	public Vector2 vectFinger;//指引位置
	/// <summary>
	/// The finder receives a callback to hand the found object to. The finders in the step files
	/// skip that call when nothing is found.
	/// </summary>
	public System.Action<Action<GameObject>> findContFunc;//找到对象执行的方法
	
	public System.Action destroyFunc;
	public System.Action showFunc;//界面显示时候执行
	public System.Action openPanelFunc;//打开界面的方法
	public System.Action filterFunc;//点击过滤
	public System.Action<WeakTip> updataFunc;//每帧刷新执行
	public bool isChangScene=false;//是否切换场景
	public System.Action<System.Object,Action<int>> nextFunc;//自定义下一步方法
	public Vector2 vectFindNameoffset;//查找控件后偏移位置
	public bool isFinger=true;//指引
	public bool isCricle=true;//闪烁
	/// <summary>
	/// Both key lists start empty rather than null, so step definitions add to them directly.
	/// </summary>
	public List<string> nextTypes = new List<string>();
	public List<string> nextTypesFilter = new List<string>();
	public string findContTrans=String.Empty;
	public string openSys =  String.Empty;
	public string soundKey =  String.Empty;
	
	/// <summary>
	/// 闪烁
	/// -1:没有执行动作 1:下一步 2:上一步 3: 重头开始
	/// </summary>
	public int clickNext=-1;
	
	/// <summary>
	/// Becomes true only through setArrow and is never reset here.
	/// </summary>
	private bool _isArrow = false;
	
	public bool isArrow
	{
		get
		{
			return _isArrow;
		}
	}
	/// <summary>
	/// 指引转值
	/// </summary>
	public Vector2 E_Pos;
	public Vector3 E_Rotation;
	public Vector3 E_Scale; 
	
	/// <summary>
	/// Sets the flag and all three arrow values together, so an arrow step always carries its pose.
	/// For example, the skill-drag step passes position (0,-84) and rotation 90 on z.
	/// </summary>
	public void setArrow(Vector2 pos,Vector3 rotation,Vector3 scale)
	{
		_isArrow = true;
		this.E_Pos = pos;
		this.E_Rotation = rotation;
		this.E_Scale = scale;
	}
	
	
	string _msgBtnLabel =  String.Empty;
	Action _msgBtnAct;
	
	public string msgBtnLabel
	{
		get
		{
			return _msgBtnLabel;
		}
	}
	
	public Action msgBtnAct 
	{
		get
		{
			return _msgBtnAct;
		}
	}
	
	/// <summary>
	/// Label and callback are set as a pair. Until this is called, the label is empty and the
	/// action is null.
	/// </summary>
	public void msgBtnShow(string label,Action CB)
	{
		_msgBtnLabel = label;
		_msgBtnAct = CB;
	}
	
	public string msg =  String.Empty;//提示
	public Vector2 msgPos;//提示位置
	
}
