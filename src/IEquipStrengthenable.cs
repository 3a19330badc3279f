/// <summary>
/// What an equip or item adds when it is used up to strengthen an equip.
/// </summary>
public interface IEquipStrengthenable
{
    // 0 equip, 1 item
    int EquipStrengthenType { get; }

    int EquipStrengthenExp { get; }

    int EquipStrengthenBaseExp { get; }

    // part it is made for (EquipStrengthenableType.COMMON: any), and its multiple there
    int EquipStrengthenPartType { get; }

    float EquipStrengthenPartExpEx { get; }
}
