/// <summary>
/// 红点提示
/// </summary>
public enum RedType
{
    Flower99,
    WorldBossInvite,
    WorldBossAccept,
}
