using System.Collections.Generic;

/// <summary>
/// 精灵之力：排位赛中双方英雄的相克加成，随场上英雄的变化重新计算
/// </summary>
public static class FettersData
{
    public static bool needFetters
    {
        get { return GameInfo.fightSType != null && GameInfo.fightSType.isLadder && OpenFunc.IsOpen(BtnFuncCellType.y英雄羁绊); }
    }

    /// <summary>
    /// Recomputes each living hero's stats from its after-fight stats plus the counter bonus the
    /// heroes still alive on both sides give it (self keyed "L", enemy "R"), and shows the counters
    /// now in force on the fight's restraint bar.
    /// </summary>
    public static void ChangeData(List<FightRoleVo> self, List<FightRoleVo> enemy)
    {
        List<User_pet> selfPets = Pets(self);
        List<User_pet> enemyPets = Pets(enemy);
        Dictionary<string, Property> add = DataPort.pet.GetLadderPosAddProperty(selfPets, enemyPets);
        Apply(self, "L", add);
        Apply(enemy, "R", add);
        GameInfo.RestranitData = DataPort.pet.GetRestraint(selfPets, enemyPets);
        if (GameInfo.resraint != null)
            GameInfo.resraint.SetRestraint();
    }

    static List<User_pet> Pets(List<FightRoleVo> vos)
    {
        List<User_pet> pets = new List<User_pet>();
        for (int i = 0; i < vos.Count; i++)
        {
            if (vos[i].userPet != null && vos[i].hp > 0)
                pets.Add(vos[i].userPet);
        }
        return pets;
    }

    static void Apply(List<FightRoleVo> vos, string side, Dictionary<string, Property> add)
    {
        for (int i = 0; i < vos.Count; i++)
        {
            FightRoleVo vo = vos[i];
            if (vo.userPet == null || vo.hp <= 0 || vo.propertyAftFight == null)
                continue;
            Property p;
            vo.property = add.TryGetValue(side + vo.userPet.pid, out p) ? vo.propertyAftFight * p : vo.propertyAftFight.Copy();
        }
    }
}
