using UnityEngine;

/// <summary>
/// Base fight result record; star starts at -1.
/// </summary>
public class FightEndVo {
    public bool win;
    public int star = -1;
}

public class FightEndCommonVo:FightEndVo {
    /// <summary>
    /// 这次战斗后的经验总和
    /// </summary>
    public int curExpSum;
    /// <summary>
    /// 升级需要的经验，等于经验上限时，代表满级
    /// </summary>
    public int lastExpSum = -1;
    /// <summary>
    /// 得到的经验
    /// </summary>
    public int expGet;
    /// <summary>
    /// 战利品
    /// </summary>
    public string awards;
    /// <summary>
    /// 是否提示技能点刷新
    /// </summary>
    public bool tipSkillNum;
}

/// <summary>
/// Ladder result data; curRank starts at -1.
/// </summary>
public class FightEndLadderVo : FightEndCommonVo {
    /// <summary>
    /// 这次战斗获得的荣誉
    /// </summary>
    public int honor;
    /// <summary>
    /// 这次战斗获得的斯帕
    /// </summary>
    public int spar;
    /// <summary>
    /// 最佳排名
    /// </summary>
    public int bestRank;
    public int curRank = -1;
}

/// <summary>
/// curPoint is kept as text and starts as "-1".
/// </summary>
public class FightEndBossWorldHelpVo : FightEndCommonVo {
    /// <summary>
    /// 当前BOSS血量
    /// </summary>
    public string curPoint = "-1";
}

/// <summary>
/// Bar progress record: the current value, the maximum and which bar is current.
/// </summary>
public class SliderVo {
    public float cur;
    public float max;
    public int curSlider;
}
