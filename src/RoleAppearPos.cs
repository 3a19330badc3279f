/// <summary>
/// 己方出场站位：关卡 rolePos 配 -1 为靠左，其余为居中
/// </summary>
public class RoleAppearPos
{
    /// <summary>
    /// Only these two instances can exist because the constructor is private, so they can be
    /// compared by reference.
    /// </summary>
    public static readonly RoleAppearPos Left = new RoleAppearPos(-1);
    public static readonly RoleAppearPos Middle = new RoleAppearPos(0);

    public readonly int value;

    private RoleAppearPos(int value)
    {
        this.value = value;
    }
}
