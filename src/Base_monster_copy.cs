/*
 * Holds one stage row from a SimpleSQL table and adds three derived views. Two are built lazily
 * and cached on first read: the parsed star-mission list and the linked Base_fight row. The third,
 * the coloured difficulty label, is worked out on every read.
 */
using System;
using System.Collections.Generic;

[Serializable ()]
public class Base_monster_copy
{
	public Base_monster_copy()
	{
	}
	
	[SimpleSQL.PrimaryKey]
	public int id {get;set;}
	public string name {get;set;}
	public string chapterName {get;set;}//新章节名字
	public string conditionInfo {get;set;}//推荐战力 需求物品 开启条件说明
	public int type {get;set;}
	public int part {get;set;}
	public int pass {get;set;}
	public int nextPass {get;set;}
	public int isBoss {get;set;}
	public int cityID {get;set;}//城镇ID
	public int openLv {get;set;}//开放等级
	public int fightAdvice {get;set;}//推荐战力
	public int fightID { get; set; }//战力显示robotid
	public string ratio {get;set;}//掉落概率ID(组成一个组合随机掉落)
	public string starMission {get;set;}//三星任务
	public int needAction {get;set;}//出征需要消耗的体力
	public float expTeam {get;set;}
	public float expHero {get;set;}
	public float gold {get;set;}
	public int num {get;set;}
	public string awardShow {get;set;}//展示奖励
	public string scene {get;set;}//关卡背景
	public string info {get;set;}
	
	private List<CopyMission_Vo> _listStarMission;
	/// <summary>
	/// On first read, starMission is split on '#' and each piece becomes a CopyMission_Vo. The list
	/// is then cached, so later changes to starMission do not show up in it.
	/// </summary>
	public List<CopyMission_Vo> listStarMission
	{
		get {
			if (_listStarMission == null)
			{
				_listStarMission = new List<CopyMission_Vo>();
				string[] arrStar = starMission.ToArray('#');
				for (int i = 0; i < arrStar.Length; i++) 
				{
					_listStarMission.Add(new CopyMission_Vo(arrStar[i]));
				}
			}
			return _listStarMission; 
		}
	}

	/// <summary>
	/// Returns Unity rich-text with a colour tag. A type of 1 or 2 picks its own label, and any
	/// other value, including 0, falls through to the third label.
	/// </summary>
	public string typeStr 
	{
		get{ 
			if (type == 1)
				return "<color=#9dff55>普通</color>";
			else if (type == 2)
				return "<color=#ffeb8d>困难</color>";
			else
				return "<color=#ff8282>地狱</color>";
		}
	}

	private Base_fight _fData;
	/// <summary>
	/// Looks up the base_fight row whose id equals fightID and caches it. If the lookup returns
	/// null, nothing is cached and the query runs again on the next read.
	/// </summary>
	public Base_fight fData
	{
		get{
			if(_fData == null)
			{
				_fData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightID, string.Empty);
			}
			return _fData;
		}
	}
	
}
