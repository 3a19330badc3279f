/*
 * Spawns a PvE fight's enemies wave by wave. Each wave's parts list holds delays measured from the
 * wave's start, and enemies in _totWaveEmeny are matched to a wave and part by their partWave and
 * part. Update releases the next part once FightPause.runTime has passed its delay. Next is called
 * when the enemy side is cleared: it releases the next part early, otherwise starts the next wave,
 * and after the last part of the last wave hands over to the fight entrance's WaveEnd. StartWave
 * must run first so that the parts list and the start time are set.
 */
using System.Collections.Generic;
using Battle;
using UnityEngine;

/// <summary>
/// 波次：一波里的敌人按 delay 分段出场；敌人清空时出下一段或下一波，打完最后一波算胜利
/// </summary>
public class FightWaveManager : BaseISingleton<FightWaveManager>
{
    public int curWave { get; private set; }
    public int curPart { get; private set; }

    private float waveStartTime;
    private List<float> parts = new List<float>();

    /// <summary>
    /// Always reads the current fight of the PvE entry, so this works only in a fight that has a
    /// PvE start.
    /// </summary>
    private FightData fightData
    {
        get { return GameInfo.fightSType.fightStartPve.curFight; }
    }

    public FightWave GetPartData(int wave, int part)
    {
        return fightData.listWave[wave];
    }

    public void StartWave(int wave)
    {
        curWave = wave;
        // Starts at -1 so that the increment in NextPart brings the wave's first part to index 0.
        curPart = -1;
        // The parts' delays are measured from this time, which uses FightPause.runTime rather than
        // Unity's clock.
        waveStartTime = FightPause.runTime;
        parts = fightData.listWave[wave].parts;
        NextPart();
    }

    /// <summary>
    /// 敌方清空时调用
    /// </summary>
    public void Next(RoleBase r)
    {
        if (GameInfo.isFightEnd)
            return;
        // With 3 parts and curPart at 2, no part is left, so the next wave starts, or WaveEnd runs
        // if this was the last wave.
        if (curPart + 1 < parts.Count)
        {
            NextPart();
        }
        else if (curWave + 1 < fightData.listWave.Count)
        {
            StartWave(curWave + 1);
        }
        else
        {
            BaseISingleton<InGameManager>.I.fightEntrance.WaveEnd();
        }
    }

    void Update()
    {
        if (!GameInfo.isStartFight || GameInfo.isFightEnd || GameInfo.fightSType == null || !GameInfo.fightSType.isPve)
            return;
        // With parts [0, 5], part 1 is released 5 seconds of run time after the wave starts,
        // unless Next has already released it because the field was cleared.
        if (curPart + 1 < parts.Count && FightPause.runTime - waveStartTime >= parts[curPart + 1])
            NextPart();
    }

    private void NextPart()
    {
        curPart++;
        InGameManager manager = BaseISingleton<InGameManager>.I;
        int index = 0;
        for (int i = 0; i < GameInfo._totWaveEmeny.Count; i++)
        {
            FightRoleVo vo = GameInfo._totWaveEmeny[i];
            if (vo.partWave != curWave || vo.part != curPart)
                continue;
            // A num of 0 or less still spawns one enemy. Copies after the first are clones, so
            // several spawned roles never share one data object.
            for (int n = 0; n < Mathf.Max(1, vo.num); n++)
            {
                FightRoleVo data = n == 0 ? vo : vo.Clone(true);
                AppearVo avo = new AppearVo();
                // The first-appearance flag is set only for part 0 of wave 0.
                avo.isFirst = curWave == 0 && curPart == 0;
                // index counts every enemy spawned in this part, across all entries, and is passed
                // to AppearPos with each one.
                Vector3 pos = AppearManager.AppearPos(data, avo, index++);
                manager.AddCommonRole(data, GameInfo.Side.Enemy, true, pos);
            }
        }
        // Runs after the part's enemies are added, even when no enemy matched this part.
        manager.fightEntrance.EnemyAppearEndInWave();
        FightSoundManager.PlayBgm();
    }
}
