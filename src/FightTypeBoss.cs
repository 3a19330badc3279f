/// <summary>
/// Boss 战：记录对 Boss 的总伤害作为积分
/// </summary>
public class FightTypeBoss
{
    public static FightTypeBoss I { get; private set; }
    public static bool isValid { get { return I != null; } }

    /// <summary>对 Boss 造成的总伤害</summary>
    public float point;

    public FightTypeBoss()
    {
        I = this;
    }

    public void Destroy()
    {
        if (I == this)
            I = null;
    }

    /// <summary>
    /// 伤害在进入血量前的处理；Boss 战不改伤害数值
    /// </summary>
    public float SpecialHurtHandle(FightRoleVo vo, float hp)
    {
        return hp;
    }

    public void HurtSave(FightRoleVo vo, float hp)
    {
        if (vo.type == "enemy" && vo.IsBoss)
            point += hp;
    }
}
