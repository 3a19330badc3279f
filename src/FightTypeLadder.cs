/*
 * Holds per-fight ladder state: each side's backup pet lists, a kill counter that OnDie raises
 * only for roles typed "enemy", and the most recently recorded kill.
 */
using System.Collections.Generic;

/// <summary>
/// 天梯：替补上场；记录击杀
/// </summary>
public class FightTypeLadder
{
    public List<User_pet> _myBackup;
    public List<User_pet> _enemyBackup;
    public int killNum;

    public void OnDie(RoleBase r)
    {
        if (r.Data.type == "enemy")
            killNum++;
    }

    public RoleBase lastKill;

    /// <summary>
    /// 记下最后击杀的敌人
    /// </summary>
    public void CheckLadderAward(RoleBase r)
    {
        lastKill = r;
    }
}
