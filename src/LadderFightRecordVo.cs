/*
 * Parsed form of one ladder fight record. setData reads id, uid and time directly from the JSON
 * object. It then unpacks the comma-separated "content" string into result, pet id, name, level,
 * fight power, growth, rank, raid flag and, if present, the pre-fight rank. RankChange compares
 * the two ranks to pick the row's arrow.
 */
using System;
using LitJson;
using System.Collections;

public class LadderFightRecordVo
{
    public const int NORMAL_PLAYER = 0;
    public const int LOW_PLAYER = 1;
    public int id;
    public int uid;
    public string fightResult;
    public int pid;
    public string name;
    private int _lv;
    public int fight;
    public int rank;
    public int time;
    public int grow;
    public int isRaids;
    /// <summary>
    /// -1 means no pre-fight rank was supplied, which makes RankChange return "error".
    /// </summary>
    public int fightBeforeRank = -1;
    public int lv
    {
        set
        {
            _lv = value;
        }
        // For raid records the player's own current level is returned instead of the parsed one.
        get
        {
            if (isRaids == 0)
            {
                return _lv;
            }
            return DataPort.user.GetUser().lv;
        }
    }
    public void setData(JsonData data)
    {
        IDictionary container = data as IDictionary;
        if (container.Contains("id"))
        {
            id = (int)data["id"];
        }
        if (container.Contains("uid"))
        {
            uid = (int)data["uid"];
        }
        if (container.Contains("time"))
        {
            time = (int)data["time"];
        }
        if (container.Contains("content"))
        {
            parseContent((string)data["content"]);
        }
    }

    /// <summary>
    /// content needs at least eight fields, and fightBeforeRank is set only when there are exactly
    /// nine. For example, "1,1001,Name,30,5000,2,15,0,18" gives rank 15, isRaids 0 and
    /// fightBeforeRank 18.
    /// </summary>
    private void parseContent(string value)
    {
        string[] values = value.Split(',');
        fightResult = values[0];
        pid = Convert.ToInt32(values[1]);
        name = values[2];
        _lv = Convert.ToInt32(values[3]);
        fight = Convert.ToInt32(values[4]);
        grow = Convert.ToInt32(values[5]);
        rank = Convert.ToInt32(values[6]);
        isRaids = Convert.ToInt32(values[7]);
        if (values.Length == 9)
        {
            fightBeforeRank = Convert.ToInt32(values[8]);
        }
    }

    /// <summary>
    /// A lower rank number is better. Rank 15 after a pre-fight rank of 18 gives -3, which is "Up";
    /// 20 after 18 gives +2, which is "Down"; equal ranks give "Level".
    /// </summary>
    public string RankChange()
    {
        if (fightBeforeRank == -1)
        {
            return "error";
        }
        int rankChange = rank - fightBeforeRank;
        string retString = string.Empty;
        if (rankChange > 0)
        {
            return "Down";
        }
        if (rankChange == 0)
        {
            return "Level";
        }
        if (rankChange < 0)
        {
            return "Up";
        }
        return retString;
    }
}
