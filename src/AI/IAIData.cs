/*
 * Contract each AI kind implements: attack and hurt-recovery action tables, plus executing one
 * step.
 */
namespace AI
{
    /// <summary>
    /// 一种 AI：攻击、受击起身时的动作表，以及执行一步动作
    /// </summary>
    public interface IAIData
    {
        AIVo AtkData();
        AIVo HurtUpData();
        void CaseType(AIChangeVo vo, RoleBase role);
    }
}
