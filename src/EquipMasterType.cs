/// <summary>
/// 装备大师
/// </summary>
public enum EquipMasterType
{
    refine,
}
