/*
 * Holds a ladder fight's rank and historical best rank alongside the common fight-end data.
 */
using System;
using LitJson;
public class LadderFightEndVo : FightEndCommonVo
{
    public int rank;
    public int histroyRank;


    public void setData(JsonData jd)
    {
        string data = (string)jd["data"];
        string[] dt = data.Split(',');
        if (data.IndexOf("spar") != -1)
        {
        }
    }
}
