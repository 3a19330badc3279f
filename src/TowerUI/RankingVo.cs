/*
 * Builds one tower ranking row from a LitJson object, setting only the fields whose keys are
 * present.
 */
using System.Collections;

namespace TowerUI
{
    /// <summary>
    /// One row of the tower ranking.
    /// </summary>
    public class RankingVo
    {
        public int rank;
        public string name;
        public int lv;
        public int fight;
        public int maxLayer;

        public RankingVo(LitJson.JsonData _data)
        {
            // A missing key leaves its field at the default (0 or null). A present value that is
            // not integer text makes int.Parse throw.
            IDictionary ti = _data;
            if (ti.Contains("rank"))
                rank = int.Parse(_data["rank"].ToString());
            if (ti.Contains("name"))
                name = _data["name"].ToString();
            if (ti.Contains("lv"))
                lv = int.Parse(_data["lv"].ToString());
            if (ti.Contains("fight"))
                fight = int.Parse(_data["fight"].ToString());
            if (ti.Contains("maxLayer"))
                maxLayer = int.Parse(_data["maxLayer"].ToString());
        }
    }
}
