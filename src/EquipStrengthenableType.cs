/// <summary>
/// 可强化物类型: the part an item strengthens (compared with EquipStrengthenPartType)
/// </summary>
public static class EquipStrengthenableType
{
    // any part
    public const int COMMON = 0;
}
