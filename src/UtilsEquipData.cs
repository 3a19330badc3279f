/// <summary>
/// Equip data helpers.
/// </summary>
public static class UtilsEquipData
{
    // Base_equip.quality
    public enum EquipQuality
    {
        A_white = 1,
        B_green,
        C_blue,
        D_purple,
        E_orange,
        F_red
    }
}
