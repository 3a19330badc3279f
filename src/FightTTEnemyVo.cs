/// <summary>
/// 爬塔里没打完的敌人：第几段、剩余血量比例
/// </summary>
public class FightTTEnemyVo
{
    public int eid;
    public int part;
    public float hp;
}
