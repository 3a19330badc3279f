/*
 * Data asset listing a state's particle effects, plus a list of records for created prefabs.
 * needPrefabs gives one prefabVo for each effect.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle.SObject
{
    public class StateTestParticleEffect_SObject : StateTestBase_SObject
    {
        public StateParticleEffect[] data = new StateParticleEffect[0];

        public List<SMBCreatePrefabResoultInfo> effectResoultInfo = new List<SMBCreatePrefabResoultInfo>();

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

                // The shared list is refilled in data order, with one entry for each element,
                // duplicates included.
                for (int i = 0, imax = data.Length; i < imax; ++i)
                {
                    _needPrefabsStr.Add(data[i].particleEffect.prefabVo);
                }
                return _needPrefabsStr;
            }
        }

    }
}
