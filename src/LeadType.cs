/// <summary>
/// 队长
/// </summary>
public enum LeadType
{
    None,
    Team,
}
