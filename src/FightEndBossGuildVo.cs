using UnityEngine;

/// <summary>
/// Guild or world boss result data; curRank starts at -1, meaning no ranking result.
/// </summary>
public class FightEndBossGuildVo : FightEndCommonVo {
    /// <summary>
    /// 当前积分
    /// </summary>
    public string curPoint;
    /// <summary>
    /// 当前排名
    /// </summary>
    public int curRank = -1;
    /// <summary>
    /// 是否被踢出公会
    /// </summary>
    public bool kickout;
}
