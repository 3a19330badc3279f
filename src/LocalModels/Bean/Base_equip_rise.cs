using System;
//-----------------------------------
//协议号：110
//-----------------------------------
    /// <summary>
    /// Upgrade result per level; name is stored as an integer even though it describes a new name.
    /// </summary>
    public class Base_equip_rise
    {
        /// <summary>
        /// 强化等级
        /// </summary>
        public Int32 lv { get; set; }

        /// <summary>
        /// 装备强化后的新名字
        /// </summary>
        public Int32 name { get; set; }

        /// <summary>
        /// 装备品质
        /// </summary>
        public Int32 quality { get; set; }

        /// <summary>
        /// 装备强化等级
        /// </summary>
        public Int32 strength { get; set; }

        /// <summary>
        /// 额外的装备属性加成
        /// </summary>
        public Int32 max { get; set; }

        /// <summary>
        /// 强化后的默认属性加值
        /// </summary>
        public String props { get; set; }

        /// <summary>
        /// 强化后的图标路径
        /// </summary>
        public String urlPic { get; set; }

        /// <summary>
        /// 消耗征服币数
        /// </summary>
        public Int32 gold { get; set; }
    }
