/// <summary>
/// 镜头类型
/// </summary>
public enum CameraType
{
    FightStart,
    BefortStartFight,
    BossAppear,
    BossFight,
    DieStart,
    DieEnd,
    FightResult,
    ArmorBreak,
}
