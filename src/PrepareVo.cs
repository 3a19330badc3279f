/// <summary>
/// 预加载记录：最后一次使用在第几场
/// </summary>
public class PrepareVo
{
    public string key;
    public object obj;
    public int lastOnce;
}
