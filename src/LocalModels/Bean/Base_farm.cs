using System;
//-----------------------------------
//协议号：617
//-----------------------------------
    /// <summary>
    /// Farm unlock row with its open level and money string.
    /// </summary>
    public class Base_farm
    {
        [SimpleSQL.PrimaryKey]
        public Int32 id{ get; set; } 
        public Int32 openLv{ get; set; } 
        public String money{ get; set; } 
    }
