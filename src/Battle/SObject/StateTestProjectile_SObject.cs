/*
 * Data asset listing a state's projectiles, with an optional dynamic audio key. needPrefabs
 * gathers every prefab that those projectiles reference.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle.SObject
{
    public class StateTestProjectile_SObject : StateTestBase_SObject
    {
        public Projectile[] data = new Projectile[0];
        public DarkTonic.MasterAudio.DynamicGroupMasterAudioKey masterAudioKey;

        public override List<EffGobj> needPrefabs
        {
            get
            {
                if (_needPrefabsStr == null)
                {
                    _needPrefabsStr = new List<EffGobj>();
                }
                else
                {
                    _needPrefabsStr.Clear();
                }
                // Each projectile adds three entries (projectile, impact, hit-ground) and then one
                // for each hit effect. Two projectiles with one hit effect each give eight
                // entries, duplicates kept.
                for (int i = 0, imax = data.Length; i < imax; ++i)
                {
                    _needPrefabsStr.Add(data[i].projectilePrefabVo);
                    _needPrefabsStr.Add(data[i].impactPrefabVo);
                    _needPrefabsStr.Add(data[i].hitGroundPrefabVo);
                    for (int j = 0, jmax = data[i].hitEffects.Length; j < jmax; ++j)
                    {
                        _needPrefabsStr.Add(data[i].hitEffects[j].hitParticleVo);
                    }
                }
                return _needPrefabsStr;
            }
        }

    }
}
