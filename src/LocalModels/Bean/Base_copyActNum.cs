using System;
//-----------------------------------
//协议号：100
//-----------------------------------
    /// <summary>
    /// Row of the daily action-count table; the TYPE_ constants below are the known kinds of action
    /// this row can describe.
    /// </summary>
    [Serializable]
    public class Base_copyActNum{
        [SimpleSQL.PrimaryKey] public Int32 id{ get; set; } //ID
        public String chapter{ get; set; } //行动时第几章
        public String name{ get; set; } //名字
        public Int32 num{ get; set; } //行动次数

		public const int TYPE_MAGIC=1;//魔导魂占卜 
		public const int TYPE_THEREST=2;//逃亡
		public const int TYPE_GOBLIN=3;//哥布林
		public const int TYPE_BOAR=4;//野猪护林员
    }
