/*
 * Equipment definition row mapped from the database, keyed by id, with static TYPE_ values that
 * mirror the codes used in the type column.
 */
using System;
//-----------------------------------
//协议号：109
//-----------------------------------
    [Serializable]
    public class Base_equip:styleCell{
        /// <summary>
        /// These are static fields, not constants, so any code can reassign them; their values 1, 2
        /// and 3 match shield, weapon and clothes in type.
        /// </summary>
        public static int TYPE_SHIELD=1;
        public static int TYPE_WEAPON=2;
        public static int TYPE_CLOTHES=3;

        [SimpleSQL.PrimaryKey] public Int32 id{ get; set; }//ID  
        public String name{ get; set; }//名字  
        public Int32 quality{ get; set; }//品质  
        public Int32 strength{ get; set; }//强化等级  
        public Int32 career{ get; set; }//职业  
        public String showType{ get; set; }//显示类型  
        public Int32 type{ get; set; }//装备类型（1，盾牌 2.武器 3.服装）  
        public String property{ get; set; }//装备属性  
        public String propertyUp{ get; set; }//每级加成装备属性  
        public String info{ get; set; }//简介  
        public String urlPic{ get; set; }//图片地址  
        /// <summary>
        /// This is an integer flag, and its note gives a meaning only to the value 1.
        /// </summary>
        public Int32 isBox{ get; set; }//装备可否拆解（1 不可以）
        public string compose { get; set; }//分解后的材料
		/// <summary>装备的阶</summary>
		public int grade { get; set; }
		/// <summary>此进度和此进度的经验值、升经验的经验物品</summary>
		public int exp { get; set; }
    }
