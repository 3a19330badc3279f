/*
 * Carries the fight starter's uid, as fid, into WorldBossReadyFight.
 */
using UnityEngine;

public class WorldBossReadyFightData
{
    public int fid;
}
