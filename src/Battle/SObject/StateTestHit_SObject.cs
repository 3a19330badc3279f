/*
 * Data asset for a hit state: the hits, a blockable area, stage object info, link animations,
 * runtime flags and a per-hit map of spawned trigger controllers. needPrefabs gathers the prefab
 * entries that the hits reference.
 */
using UnityEngine;
using Battle.Enum;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

namespace Battle.SObject
{
    public class StateTestHit_SObject : StateTestBase_SObject
    {
        public DynamicGroupMasterAudioKey masterAudioKey;

        public BlockArea blockableArea = new BlockArea();

        public Hit[] hits = new Hit[0];

        public HitStageObjectInfo hitGameObjectInfo = new HitStageObjectInfo();
        public HitStageObjectInfo blockAreaGameObjectInfo = new HitStageObjectInfo();

        public LinkAnimation[] linkAnimations = new LinkAnimation[0];
        /// <summary>
        /// Properties, so Unity does not serialize them; they only carry runtime state.
        /// </summary>
        public bool isHit { get; set; }
        public bool linkAnimationCasted { get; set; }

        public Dictionary<Hit, List<HitTriggerController>> hitTriggerControllerDict = new Dictionary<Hit, List<HitTriggerController>>();

        public override List<EffGobj> needPrefabs
        {
            get
            {
                // The same list is cleared and refilled on every read, so a result kept from an
                // earlier read changes too.
                if (_needPrefabsStr == null)
                {
                    _needPrefabsStr = new List<EffGobj>();
                }
                else
                {
                    _needPrefabsStr.Clear();
                }
                // For each hit, its trigger prefabs come first and then its hit particles;
                // duplicates are kept. Two hits, each with one trigger and two effects, give six
                // entries.
                for (int i = 0, imax = hits.Length; i < imax; ++i)
                {
                    for (int j = 0, jmax = hits[i].hitTriggers.Length; j < jmax; ++j)
                    {
                        _needPrefabsStr.Add(hits[i].hitTriggers[j].triggerPrefabVo);
                    }

                    for (int j = 0, jmax = hits[i].hitEffects.Length; j < jmax; ++j)
                    {
                        _needPrefabsStr.Add(hits[i].hitEffects[j].hitParticleVo);
                    }
                }
                return _needPrefabsStr;
            }
        }
    }
}
