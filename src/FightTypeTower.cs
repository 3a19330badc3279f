/*
 * Tower fights carry state between attempts. FightEnd stores each own role's hp as a fraction of
 * its max hp, together with whether the mount skill was used; UseRideSkill sets that flag and
 * FightEnd consumes it. Data2Db writes the current wave and the surviving enemies into JSON after
 * a loss. Db2Data reads that JSON back into a FightStartTower so the next attempt can resume from
 * it. The two must agree on the keys "wave", "enemys", "eid", "part" and "hp".
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 爬塔：结束时记下己方血量与坐骑技能是否用掉；没打完的敌人存下次接着打
/// </summary>
public static class FightTypeTower
{
    public class MineVo
    {
        public int pid;
        public float hp;
    }

    public class FightEndVo
    {
        public List<MineVo> mine = new List<MineVo>();
        /// <summary>NotOver 为坐骑技能还能用；用掉后为 null</summary>
        public TowerEndRideSkillState? rideSkillState = TowerEndRideSkillState.NotOver;
    }

    public static FightEndVo fightEndVo = new FightEndVo();
    private static bool rideUsed;

    public static void UseRideSkill(FightRoleVo vo)
    {
        rideUsed = true;
    }

    public static void FightEnd()
    {
        fightEndVo = new FightEndVo();
        for (int i = 0; i < GameInfo.listRole.Count; i++)
        {
            FightRoleVo vo = GameInfo.listRole[i];
            MineVo mine = new MineVo();
            mine.pid = vo.eid;
            // The result is a fraction, not raw hp: 300 hp out of 1200 gives 0.25. A maxHp of 0
            // gives 0 instead of dividing by zero, and negative hp is clamped to 0 first.
            mine.hp = vo.maxHp > 0 ? UnityEngine.Mathf.Max(0, vo.hp) / vo.maxHp : 0;
            fightEndVo.mine.Add(mine);
        }
        if (rideUsed)
            fightEndVo.rideSkillState = null;
        // Cleared after every fight, so a mount skill used in one fight does not mark the next
        // one.
        rideUsed = false;
    }

    /// <summary>
    /// 输了时存下场上还活着的敌人和波次；赢了清空
    /// </summary>
    public static JsonData Data2Db(bool win)
    {
        JsonData d = new JsonData();
        JsonData enemys = new JsonData();
        // The type is set explicitly so that "enemys" is still an array when nothing is added
        // (always on a win); Db2Data reads its Count.
        enemys.SetJsonType(JsonType.Array);
        int wave = 0;
        if (!win)
        {
            // Without a live wave manager the stored wave falls back to 0.
            wave = BaseISingleton<FightWaveManager>.IsValid() ? BaseISingleton<FightWaveManager>.I.curWave : 0;
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
            {
                FightRoleVo vo = GameInfo.OpponentStageObjects.RoleList[i].Data;
                JsonData e = new JsonData();
                e["eid"] = vo.eid;
                e["part"] = vo.part;
                // The value is cast to double because LitJson's JsonData accepts double, not
                // float. It is stored as a fraction of max hp, like the own roles above.
                e["hp"] = (double)(vo.maxHp > 0 ? vo.hp / vo.maxHp : 0);
                enemys.Add(e);
            }
        }
        // A win stores wave 0 and an empty enemy array.
        d["wave"] = wave;
        d["enemys"] = enemys;
        return d;
    }

    public static FightStartTower Db2Data(string str)
    {
        FightStartTower vo = new FightStartTower();
        vo.enemys = new List<FightTTEnemyVo>();
        JsonData d = JsonMapper.ToObject(str);
        // The explicit int conversions expect int values, which is what Data2Db writes for wave,
        // eid and part.
        vo.wave = (int)d["wave"];
        for (int i = 0; i < d["enemys"].Count; i++)
        {
            FightTTEnemyVo e = new FightTTEnemyVo();
            e.eid = (int)d["enemys"][i]["eid"];
            e.part = (int)d["enemys"][i]["part"];
            // hp comes back as a JSON double, so it goes through ToString and float.Parse to
            // become a float.
            e.hp = float.Parse(d["enemys"][i]["hp"].ToString());
            vo.enemys.Add(e);
        }
        return vo;
    }
}
