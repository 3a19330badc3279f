/*
 * Multiplies a property value by the monster fight's ratio entry for the given key, read from a
 * JSON object; outside a monster fight, or when the ratio is missing, not an object, or lacks the
 * key, the value is returned unchanged.
 */
using System.Collections;

/// <summary>
/// 怪物卡副本：召唤物属性按副本下发的 ratio 放大
/// </summary>
public static class FightTypeMonster
{
    public static float ProRatio(float value, string key)
    {
        if (GameInfo.fightSType == null || !GameInfo.fightSType.isMonster)
            return value;
        FightStartMonster vo = GameInfo.fightSType.fightStartMonster;
        if (vo.ratio == null || !vo.ratio.IsObject || !((IDictionary)vo.ratio).Contains(key))
            return value;
        return value * float.Parse(vo.ratio[key].ToString());
    }
}
