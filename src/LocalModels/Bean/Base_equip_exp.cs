using System;
using LitJson;
//-----------------------------------
//协议号：646
//-----------------------------------
    /// <summary>
    /// Upgrade material row: experience granted and gold spent at each level. It has no primary key
    /// attribute.
    /// </summary>
    public class Base_equip_exp
    {
        /// <summary>
        /// 等级
        /// </summary>
        public Int32 lv { get; set; }

        /// <summary>
        /// 吃掉该强化物可获得的经验
        /// </summary>
		public Int32 exp { get; set; }

        /// <summary>
        /// 消耗金币数
        /// </summary>
        public Int32 gold { get; set; }
    }
