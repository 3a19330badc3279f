/// <summary>
/// 坐骑技能
/// </summary>
public enum RideSkillState
{
    None,
    Once,
}
