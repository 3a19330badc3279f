using System;
//-----------------------------------
//协议号：303
//-----------------------------------
    /// <summary>
    /// Level table row with experience thresholds and the penalties applied on death.
    /// </summary>
    [Serializable]
   public class Base_exp{
		[SimpleSQL.PrimaryKeyAttribute] public Int32 id{get;set;}//id    
		public Int32 lv{get;set;}//等级    
		public Int32 exp{get;set;}//本人升级经验    
		public Int32 exp2{get;set;}//伙伴升级经验    
		public Int32 pexp{get;set;}//本人死亡扣除的经验    
		public Int32 pexp2{get;set;}//伙伴死亡扣除的经验    
		public Int32 fexp{get;set;}//本人死亡扣除的觉醒经验    
		public Int32 fexp2{get;set;}//伙伴死亡扣除的觉醒经验    
		public Int32 addAction{get;set;}//增加的行动力    
		public string reviveOp{get;set;}//复活所需钻石    
	}
