/*
 * Tracks the star result of one battle. OnStart resets the state, and OnFightEnd stores the
 * outcome and the pause-free fight time from FightPause. Stars derives three flags, which
 * GetResultNum counts and GetResult turns into a JSON array of 1s and 0s.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 星级任务：胜利一星，无人阵亡一星，半场时间内结束一星
/// </summary>
public static class FightMission
{
    public static List<CopyMission_Vo> starMissionOnly = new List<CopyMission_Vo>();
    public static List<CopyMission_Vo> starMissionDefault = new List<CopyMission_Vo>();

    private static bool isWin;
    private static int enemyDie;
    private static float endTime;

    public static void OnStart()
    {
        isWin = false;
        enemyDie = 0;
        endTime = 0;
    }

    public static void OnEnemyDie(RoleBase role)
    {
        if (role.Data != null && role.Data.type == "enemy")
            enemyDie++;
    }

    public static void OnFightEnd(bool win)
    {
        isWin = win;
        endTime = FightPause.runTime;
    }

    private static bool[] Stars()
    {
        // Example: without fight setup data the limit is 120 s, so a win by 60 s earns the time
        // star and a win at 61 s does not.
        float time = GameInfo.fightSType != null ? GameInfo.fightSType.fightStartType.time : 120;
        return new bool[]
        {
            isWin,
            isWin && GameInfo.listRoleDie.Count == 0,
            isWin && endTime <= time / 2,
        };
    }

    public static int GetResultNum()
    {
        int num = 0;
        bool[] stars = Stars();
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i])
                num++;
        }
        return num;
    }

    public static JsonData GetResult()
    {
        JsonData d = new JsonData();
        d.SetJsonType(JsonType.Array);
        bool[] stars = Stars();
        for (int i = 0; i < stars.Length; i++)
        {
            d.Add(stars[i] ? 1 : 0);
        }
        return d;
    }
}
