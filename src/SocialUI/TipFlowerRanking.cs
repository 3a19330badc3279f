/*
 * Ranking row data read from server JSON.
 */
using SocialUI;
using UnityEngine;
using UnityEngine.UI;

namespace SocialUI
{
    /// <summary>
    /// A player's entry in the flower ranking.
    /// </summary>
    public class RankingVo
    {

        public int rank;

        public int getNum;

        public string name;

        /// <summary>
        /// Expects integer flowerRank and flower fields and a string name field; LitJson's explicit
        /// casts throw if a value has another type.
        /// </summary>
        public RankingVo(LitJson.JsonData _data)
        {
            setData(_data);
        }

        /// <summary>
        /// Builds a filler row for a rank with no player: zero flowers and the localized text 23236
        /// as its name.
        /// </summary>
        public RankingVo(int _rank)
        {
            rank = _rank;
            getNum = 0;
            name = Language.Get(23236);
        }


        public void setData(LitJson.JsonData _data)
        {
            rank = (int)_data["flowerRank"];
            getNum = (int)_data["flower"];
            name = (string)_data["name"];
        }
    }

    /// <summary>
    /// The local player's own ranking entry. rankList, refreshTime and endTime are not filled by
    /// setData.
    /// </summary>
    public class FlowerRankVO_My
    {

        public FlowerRankVO rankList;

        public int refreshTime;

        public int endTime;
        /// <summary>
        /// 排名
        /// </summary>
        public int rank;
        /// <summary>
        /// 收到鲜花数
        /// </summary>
        public int getNum;
        /// <summary>
        /// 名字
        /// </summary>
        public string name;

        public FlowerRankVO_My(LitJson.JsonData _data)
        {
            setData(_data);
        }

        /// <summary>
        /// Reads the same three fields as RankingVo.setData.
        /// </summary>
        public void setData(LitJson.JsonData _data)
        {
            rank = (int)_data["flowerRank"];
            getNum = (int)_data["flower"];
            name = (string)_data["name"];
        }
    }
}
