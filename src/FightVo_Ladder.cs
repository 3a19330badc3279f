/*
 * Carries a ladder fight's setup: each side's fielded and backup pets, fight values, names, award
 * drops and a ride id, which LoadBattleScene copies into a FightStartLadder.
 */
using System.Collections.Generic;

/// <summary>
/// 天梯开战数据：双方出战与替补宠物
/// </summary>
public class FightVo_Ladder
{
    public List<User_pet> list_userPet_my;
    public List<User_pet> list_userPet_enemy;
    public List<User_pet> myBackup;
    public List<User_pet> enemyBackup;
    public XorInt fight_my;
    public int fight_enemy;
    public string name_my;
    public string name_enemy;
    public string[] awardsDrop;
    public int rid;
}
