/// <summary>
/// View names of the approach screens.
/// </summary>
public static class ViewName_Approach
{
    public const string TipMenu = "TipMenu";
}
