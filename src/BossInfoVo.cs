/// <summary>
/// Boss 血条数据
/// </summary>
public class BossInfoVo
{
    public string name;
    public string urlPic;
    public float hp;
    public float hpMax;
    public int hpNum = 1;
    public bool boss = true;
    public float hitRecover;
}
