/// <summary>
/// 公会战：结束时记下己方剩余总血量
/// </summary>
public static class FightTypeGuild
{
    public class FightEndVo
    {
        public float teamHp;
    }

    public static FightEndVo fightEndVo = new FightEndVo();

    public static void FightEnd()
    {
        // A fresh object on each call keeps repeated calls from adding up; Max makes a role below
        // zero hp count as 0 rather than lowering the total.
        fightEndVo = new FightEndVo();
        for (int i = 0; i < GameInfo.listRole.Count; i++)
        {
            fightEndVo.teamHp += UnityEngine.Mathf.Max(0, GameInfo.listRole[i].hp);
        }
    }
}
