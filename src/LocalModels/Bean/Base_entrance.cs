using System;
//-----------------------------------
//协议号：117
//-----------------------------------
    /// <summary>
    /// Feature entry row describing when an entrance appears and opens, and its guide settings.
    /// </summary>
    public class Base_entrance{
        [SimpleSQL.PrimaryKeyAttribute] public Int32 id { get; set; } //入口ID
        /// <summary>系统名字</summary>
        public String name { get; set; }
        /// <summary>“功能开放”界面中一级标题</summary>
        public String sys { get; set; }
        /// <summary>图标</summary>
        public String icon { get; set; }
        /// <summary>“功能开放”界面中具体功能名字</summary>
        public String word { get; set; }
        /// <summary>开放等级</summary>
        public Int32 lvOpen { get; set; }
        /// <summary>是否是功能提醒图标</summary>
        public Int32 isTip { get; set; }
        /// <summary>首次显示等级</summary>
        public Int32 lvAppear { get; set; }
        /// <summary>是否是活动（1日常、2规定时间 3赛季）</summary>
        public Int32 typeAppear { get; set; }
        /// <summary>（，界面，界面ID）(界面：1.聚宝生财2.角色3.科技4.商店)</summary>
        public Int32 mainUI { get; set; }
        /// <summary>是否有引导</summary>
        public Int32 isLead { get; set; }
        /// <summary>优先级（引导）</summary>
        public Int32 leadSort { get; set; }
        /// <summary>引导内容（引导）</summary>
        public String leadInfo { get; set; }
        /// <summary>
        /// Mapped like the other columns; no comment describes its meaning.
        /// </summary>
        public Boolean is_activity_sum { get; set; }
    }
