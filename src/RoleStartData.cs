/// <summary>
/// 开战前要预热的角色资源
/// </summary>
public class RoleStartData
{
    public string assetBundle;
    public string abKey;
    public string name;
    public int pid;
    /// <summary>
    /// isPet and hasPetData are two separate flags; neither is derived from the other here.
    /// </summary>
    public bool isPet;
    public bool hasPetData;
}
