using System.Collections.Generic;

namespace TowerUI
{
    /// <summary>
    /// The tower ranking: its rows, and timeReresh, when the server draws it up again.
    /// </summary>
    public class TowerRankVO
    {
        public List<RankingVo> list = new List<RankingVo>();
        public int timeReresh;

        public void setData(LitJson.JsonData _data)
        {
            list.Clear();
            for (int i = 0; i < _data.Count; i++)
            {
                list.Add(new RankingVo(_data[i]));
            }
        }
    }
}
