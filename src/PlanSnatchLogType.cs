/// <summary>
/// String constants naming two log scopes: "my" and "all".
/// </summary>
public class PlanSnatchLogType
{
    public const string MY = "my";
    public const string ALL = "all";

    public PlanSnatchLogType()
    {
    }
}
