using System;
//-----------------------------------
//协议号：105
//-----------------------------------
    /// <summary>
    /// Buff row with its cost.
    /// </summary>
    public class Base_embrave{
 		[SimpleSQL.PrimaryKey] public Int32 id{ get; set; } 
 		public String buff{ get; set; } 
 		public Int32 cost{ get; set; } 
    }
