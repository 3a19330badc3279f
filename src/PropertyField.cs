/// <summary>
/// 属性字段
/// </summary>
public enum PropertyField
{
    /// <summary>
    /// Later members count up from 300: Attack is 301 and MDefAdvanceRate is 316, so inserting one
    /// shifts the rest.
    /// </summary>
    Hp = 300,
    Attack,
    PDef,
    MDef,
    CritRate,
    HitRate,
    MissRate,
    Physical,
    HitRecover,
    CritDamageRate,
    CritReductionRate,
    AdditionalDamage,
    DamageReduction,
    HpAdvanceRate,
    AttackAdvanceRate,
    PDefAdvanceRate,
    MDefAdvanceRate,
}
