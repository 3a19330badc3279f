/// <summary>
/// 掉落的一种物品：类型、id、数量
/// </summary>
public class ItemType
{
    public string type;
    public int id;
    public int num;
}
