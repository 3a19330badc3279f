using System;
//-----------------------------------
//协议号：603
//-----------------------------------
    /// <summary>
    /// Tower floor row; part and layer both carry the same description, so the code alone does not
    /// show how they differ.
    /// </summary>
    [Serializable]
    public class Base_copyActivityTower{
        
        /// <summary>唯一id</summary>
 		[SimpleSQL.PrimaryKey]
		public int id{ get; set; }
        
        /// <summary>名字</summary>
 		public string name{ get; set; }
        
        /// <summary>层数</summary>
 		public int part{ get; set; }
        
        /// <summary>层数</summary>
 		public int layer{ get; set; }
        
        /// <summary>是否boss层</summary>
 		public bool isBoss{ get; set; }
        
        /// <summary>等级要求</summary>
 		public int openLv{ get; set; }
        
        /// <summary>建议战力</summary>
 		public int fightAdvice{ get; set; }
        
        /// <summary>战斗ID</summary>
 		public int fightID{ get; set; }
        
        /// <summary>第一次通关奖励</summary>
 		public string first_award{ get; set; }
        
        /// <summary>奖励显示</summary>
 		public string awardShow{ get; set; }
        
        /// <summary>进度扫荡奖励</summary>
 		public string sweep{ get; set; }
        
        /// <summary>中途结算奖励</summary>
 		public string halfway{ get; set; }
        
        /// <summary>结算奖励参数</summary>
 		public string settlement{ get; set; }
        
        /// <summary>区间奖励</summary>
 		public string intervalAward{ get; set; }
        
        /// <summary>开启攻城兽战场，传战斗模式，1代表一般模式，0为无</summary>
 		public string openRide{ get; set; }
        
        /// <summary>战斗地图</summary>
 		public string scene{ get; set; }
    }
