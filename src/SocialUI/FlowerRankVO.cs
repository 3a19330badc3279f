using System.Collections.Generic;

namespace SocialUI
{
    /// <summary>
    /// The flower ranking rows, read from the server's flowerList.
    /// </summary>
    public class FlowerRankVO
    {
        public List<RankingVo> list = new List<RankingVo>();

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
