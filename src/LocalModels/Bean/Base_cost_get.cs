using System;
//-----------------------------------
//协议号：611
//-----------------------------------
    /// <summary>
    /// Row mapping a type and count to a cost and a gain.
    /// </summary>
    [Serializable]
    public class Base_cost_get{
 		[SimpleSQL.PrimaryKey] public Int32 id{ get; set; } 
 		public Int32 type{ get; set; } 
 		public Int32 num{ get; set; } 
 		public Int32 cost{ get; set; } 
 		public Int32 get{ get; set; } 
    }
