using System;
using System.Collections.Generic;
//-----------------------------------
//协议号：667
//-----------------------------------
    /// <summary>
    /// Outfit series row; Dresses lists every Base_dress whose suitId equals this id.
    /// </summary>
    public class Base_dress_suit{
        [SimpleSQL.PrimaryKeyAttribute] public Int32 id { get; set; } //饰品ID 

		/// <summary>
		/// 名称
		/// </summary>
		public String name { get; set; }
		/// <summary>
		/// 职业限制，若不限制，则为空
		/// </summary>
		public String career { get; set; }

        /// <summary>
        /// 强化加成
        /// </summary>
		public Single upRate { get; set; }

        List<Base_dress> dresses;
        /// <summary>
        /// Queried once and then cached; the setter can replace the list, including with null,
        /// which forces a new query.
        /// </summary>
        public List<Base_dress> Dresses{ get{
                if(dresses==null){
                    dresses=Singleton.Instance.DBH.SelectDB<Base_dress>("base_dress","`suitId`="+id,string.Empty);
                }
                return dresses;
            } set{ dresses=value; }
        }
    }
    
