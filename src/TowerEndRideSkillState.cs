/// <summary>
/// 爬塔坐骑技能
/// </summary>
public enum TowerEndRideSkillState
{
    NotOver,
}
