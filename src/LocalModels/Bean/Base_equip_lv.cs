using System;
using LitJson;
//-----------------------------------
//协议号：645
//-----------------------------------
    /// <summary>
    /// Upgrade settings for each quality: costs, stat coefficient, chance of dropping a level, and
    /// the level cap.
    /// </summary>
    public class Base_equip_lv
    {
		[SimpleSQL.PrimaryKey]
		public Int32 id { get; set; }

        /// <summary>
        /// 品质
        /// </summary>
		public Int32 quality { get; set; }

        /// <summary>
        /// 消耗金币数
        /// </summary>
		public Int32 coin { get; set; }

        /// <summary>
        /// 消耗强化石数量
        /// </summary>
		public Int32 stone { get; set; }

        /// <summary>
        /// 属性提升系数
        /// </summary>

		public float coe { get; set; }
        /// <summary>
        /// 所消耗强化石失败几率
        /// </summary>
		public Int32 levelDown { get; set; }

        /// <summary>
        /// 最大强化等级
        /// </summary>
		public Int32 levelMax { get; set; }

        /// <summary>
        /// 强化槽开启等级
        /// </summary>
        public Int32 slot { get; set; }
    }
