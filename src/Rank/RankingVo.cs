/*
 * Holds one leaderboard entry, filled from a server JSON object by SetDataForUser.
 */
using System.Collections;
using UnityEngine;


namespace Rank
{
    /// <summary>
    /// 排行榜数据
    /// </summary>
    public class RankingVo
    {

        public int uid;                                             //玩家ID
        public string name;                                       //玩家名
        public int lv;                                              //等级
        public string data;                                       //阵容数据
        public string point;                                         //具体数据
        public string icon;                                         //icon



        public RankingVo()
        {

        }

        /// <summary>
        /// uid, name and lv are cast directly from their keys, and fight is kept as JSON text.
        /// point falls back to "0" when "lp" is missing or null. icon is not set here.
        /// </summary>
        public void SetDataForUser(LitJson.JsonData _data){
            this.uid = (int)_data["uid"];
            this.name = (string)_data["name"];
            this.lv = (int)_data["lv"];
            this.data = _data["fight"].ToString();
            if( ((IDictionary)_data).Contains("lp") && _data["lp"]!= null)
            {
                this.point = _data["lp"].ToString();
            }else{
                this.point = "0";
            }
        }
    }
}
