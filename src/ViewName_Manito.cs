/// <summary>
/// View names of the manito screens.
/// </summary>
public static class ViewName_Manito
{
    public const string ManitoIns = "ManitoIns";
}
