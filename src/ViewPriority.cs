/// <summary>
/// The layer a view is shown on.
/// </summary>
public enum ViewPriority
{
    Mid,
    Up
}
