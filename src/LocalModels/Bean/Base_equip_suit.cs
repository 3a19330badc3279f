//-----------------------------------
//协议号：538
//-----------------------------------
   /// <summary>
   /// Gear set row: eids lists the member items, property holds the set bonus, and needMoney is a
   /// long.
   /// </summary>
   [System.Serializable] 
    public class Base_equip_suit{
		[SimpleSQL.PrimaryKeyAttribute] public int id{get;set;}//id    
		public string name{get;set;}//名字    
		public string eids{get;set;}//几件装备id    
		public string property{get;set;}//属性加成   
		public long needMoney{get;set;}//需要金钱   
		public int moneyType{get;set;}//金钱类型  

		public int isShowSpar{get;set;}//装备之灵显示

    }
