/*
 * Plain data holder: fields start at zero or false, except hitType, which defaults to Damage, and
 * name, which starts empty.
 */
using Battle.Enum;

/// <summary>
/// 一次伤害：数值、暴击、闪避、削韧、回怒
/// </summary>
public class HurtVo
{
    public float hurt;
    public bool crit;
    public bool miss;
    public float hitRecover;
    public float anger;
    public HitType hitType = HitType.Damage;
    public string name = string.Empty;
}
