using System;
//-----------------------------------
//协议号：127
//-----------------------------------
    /// <summary>
    /// Refinement row per quality and rank; coe is stored as text.
    /// </summary>
    public class Base_equip_refine
    {
        [SimpleSQL.PrimaryKey]
        public Int32 id{ get; set; } 
        public Int32 quality{ get; set; } //品质
        public Int32 rank{ get; set; } //阶
        public Int32 exp{ get; set; } //经验1
        public Int32 exp2{ get; set; }//经验2

        public string coe{ get; set; }//强化属性提升系数
        public Single prob{ get; set; } //强化失败概率

        public Int32 coin{ get; set; }//消耗
    }
