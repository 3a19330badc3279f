using UnityEngine;
using System.Collections.Generic;
using SimpleSQL;
/// <summary>
///   '关卡表'
/// </summary>

[System.Serializable]
public class Base_copy
{
    public Base_copy()
    {
    }
	
	/// <summary>
	/// Values for type. These are static fields, not constants, so they can be reassigned.
	/// </summary>
	public static int TYPE_MAIN = 1 ;
	
	public static int TYPE_ELITE = 2 ;
	
	public static int TYPE_HARD = 3 ;
	/// <summary>
	/// 关卡编号
	/// </summary>
	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// 关卡名称
	/// </summary>
	public string name { get; set; }
	/// <summary>
	/// 章节名称
	/// </summary>
	public string chapterName { get; set; }
	/// <summary>
	/// 显示条件
	/// </summary>
	public string conditionInfo { get; set; }
	/// <summary>
	/// 副本类型
	/// </summary>
	public int type { get; set; }
	/// <summary>
	/// 章节
	/// </summary>
	public int part { get; set; }
	/// <summary>
	/// 关卡
	/// </summary>
	public int pass { get; set; }
	/// <summary>
	/// 下一关关卡
	/// </summary>
	public int nextPass { get; set; }
	/// <summary>
	/// 是否有BOSS
	/// </summary>
	public int isBoss { get; set; }
	/// <summary>
	/// 城镇编号（成就，线索，配方派送使用
	/// </summary>
	public int cityID { get; set; }
	/// <summary>
	/// 玩家开放等级
	/// </summary>
	public int openLv { get; set; }
	/// <summary>
	/// 战斗力参考
	/// </summary>
	public int fightAdvice { get; set; }
	/// <summary>
	/// 战斗ID
	/// </summary>
	public int fightID { get; set; }
	/// <summary>
	/// 星级任务
	/// </summary>
	public string starMission { get; set; }
	/// <summary>
	/// 消耗体力
	/// </summary>
	public int needAction { get; set; }
	/// <summary>
	/// 队伍经验
	/// </summary>
	public float expTeam { get; set; }
	/// <summary>
	/// 伙伴经验
	/// </summary>
	public float expHero { get; set; }
	/// <summary>
	/// 金币产量
	/// </summary>
	public float gold { get; set; }
	/// <summary>
	/// 奖励个数
	/// </summary>
	public int num { get; set; }
	/// <summary>
	/// 奖励展示
	/// </summary>
	public string awardShow { get; set; }
	/// <summary>
	/// 战斗场景
	/// </summary>
	public string scene { get; set; }
	/// <summary>
	/// 描述
	/// </summary>
	public string info { get; set; }
	private List<CopyMission_Vo> _listStarMission ;
	public List<CopyMission_Vo> listStarMission
	{
		get
		{
			// Built once from starMission split on '#', with one entry per part.
			if(_listStarMission==null)
			{
				_listStarMission = new List<CopyMission_Vo>() ;
				string[] arr = starMission.ToArray('#') ;
				for(int i=0;i<arr.Length;i++)
				{
					listStarMission.Add(new CopyMission_Vo(arr[i])) ;
				}
			}
			return _listStarMission ;
		}
	}
	
	private Base_fight _fData ;
	public Base_fight fData
	{
		get
		{
			// Looked up in base_fight by fightID on first access. A null result is queried again
			// on the next access.
			if(_fData==null)
			{
				_fData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight",  "id=" + fightID , string.Empty );
			}
			return _fData ;
		}
	}
}
