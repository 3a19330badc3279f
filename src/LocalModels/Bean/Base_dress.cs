using System;
using LitJson;
//-----------------------------------
//协议号：104
//-----------------------------------
    /// <summary>
    /// Outfit piece row; PropertyData parses the property JSON on demand.
    /// </summary>
    public class Base_dress{
        [SimpleSQL.PrimaryKeyAttribute] public Int32 id { get; set; }//饰品ID 

		/// <summary>
		/// 产出系列ID
		/// </summary>
		public Int32 suitId { get; set; }
		/// <summary>
		/// 饰品名称
		/// </summary>
		public String name { get; set; }
		/// <summary>
		/// 饰品品质（1白、2绿、3蓝、4紫、5橙）
		/// </summary>
		public Int32 quality { get; set; }
		/// <summary>
		/// 饰品位置
		/// </summary>
		public Int32 part { get; set; }
		/// <summary>
		/// 职业限制，若不限制，则为空
		/// </summary>
		public Int32 career { get; set; }
		/// <summary>
		/// 性别限制，若不限制，则为空
		/// </summary>
		public Int32 sex { get; set; }
		/// <summary>
		/// 饰品属性
		/// </summary>
		public String property { get; set; }
		/// <summary>
		/// 所在商店
		/// </summary>
		public Int32 shopId { get; set; }
		/// <summary>
		/// 所在成就ID
		/// </summary>
		public Int32 achvId { get; set; }
		/// <summary>
		/// 所在活动ID
		/// </summary>
		public Int32 activityId { get; set; }
		/// <summary>
		/// 简要描述
		/// </summary>
		public String info { get; set; }
        /// <summary>
        /// 图标地址
        /// </summary>
        public String urlPic{ get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public String urlSwf{ get; set; }
        /// <summary>
        /// vip限制
        /// </summary>
        public Int32 vip{ get; set; }
        /// <summary>
        /// 是否是开启服务器数获取(开服比)
        /// </summary>
        public Int32 isOpen{ get; set; }
		/// <summary>是否在图鉴中显示</summary>
		public int isPokedex{ get; set; }

		JsonData propertyData;
		public JsonData PropertyData{ get{
				// Empty or null property leaves the result null, and since null is not cached the
				// check is repeated on each read.
				if(propertyData==null && !string.IsNullOrEmpty(property)){
				    propertyData=JsonMapper.ToObject(property);
				}
				return propertyData;
			} }
    }


