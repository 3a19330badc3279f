/// <summary>
/// 可强化物类型
/// </summary>
public enum EquipStrengthenableType
{
    COMMON,
}
