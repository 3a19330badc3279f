/// <summary>
/// 战斗内引导的关卡
/// </summary>
public static class FightTeachId
{
    public const int Fight1011 = 1011;
}
