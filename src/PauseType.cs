/// <summary>
/// 暂停原因
/// </summary>
public enum PauseType
{
    Handle,
    BossAppear,
}
