/*
 * InItPassiveSkill attaches every buff of the role's passive skills through its buff controller,
 * using the role's eid as the source. RemovePassive empties a given skill list.
 */
using System.Collections.Generic;

/// <summary>
/// 被动技能：开战时把被动技能带的 buff 挂到角色身上
/// </summary>
public static class PassiveInfo
{
    public static void InItPassiveSkill(RoleBase role)
    {
        // Without passives, PassiveManger keeps whatever it held before.
        if (role.Data.skillsPassive == null)
            return;
        // A copy of the list, so clearing PassiveManger leaves role.Data.skillsPassive untouched.
        role.PassiveManger = new List<User_skill>(role.Data.skillsPassive);
        for (int i = 0; i < role.PassiveManger.Count; i++)
        {
            List<User_skill_buff> buffs = role.PassiveManger[i].UserSkillBuffs;
            if (buffs == null)
                continue;
            for (int j = 0; j < buffs.Count; j++)
            {
                role.m_buffController.AddBuff(role.Data.eid, role, buffs[j], null, null);
            }
        }
    }

    /// <summary>
    /// 被动对本次伤害的加成，无被动加成时为 0
    /// </summary>
    public static float PassiveRageNum(RoleBase attacker, float hurt)
    {
        return 0;
    }

    public static void PassiveHurt(RoleBase target, RoleBase attacker, HurtVo hurt, float hp)
    {
    }

    public static void RemovePassive(List<User_skill> passive)
    {
        if (passive != null)
            passive.Clear();
    }
}
