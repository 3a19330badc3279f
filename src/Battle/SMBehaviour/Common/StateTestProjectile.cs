/*
 * Spawns projectiles at set times while an animator state runs. Initialize makes a runtime copy of
 * the data asset with Instantiate, so the per-entry flags written during updates go to the copy
 * and not to the asset. It also fetches an optional IStateTestProjectile hook from the stage
 * object. On each update the hook may take over the frame; otherwise every projectile entry is
 * walked, and for each casting time that has been reached one projectile is spawned. A spawn picks
 * targets through iHit, chooses an anchor transform, works out position and rotation, creates the
 * object, parents it and hands a cloned data copy to a ProjectileController.
 */
using UnityEngine;
using Battle.Enum;
using System;
using Effect;
using Battle.SObject;
using Space = Battle.Enum.Space;

namespace Battle.SMBehaviour.Common
{
    public class StateTestProjectile : BattleStateTestData
    {
        public string dataName;

        /// <summary>
        /// Template asset; only the copy in currentData is changed at runtime.
        /// </summary>
        public StateTestProjectile_SObject data;

        [HideInInspector]
        protected StateTestProjectile_SObject currentData;

        public StateTestProjectile_SObject CurrentData { get { return currentData; } }

        protected IStateTestProjectile iStateTestProjectile;

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);
            // Without a stage object, neither the hook nor currentData is prepared.
            if (battleStageObject == null) return;

            if (iStateTestProjectile == null)
            {
                iStateTestProjectile = battleStageObject.GetComponent<IStateTestProjectile>();
            }

            if (data == null) return;

            // Copies the asset for this run; firstCast, casting, casted and the filled-in hit
            // sound keys are written to this copy.
            currentData = Instantiate(data);
            // When the asset has no audio key, the animator's DynamicGroupMasterAudioKey is used;
            // it later fills empty hit sound keys.
            if (currentData.masterAudioKey == null)
            {
                currentData.masterAudioKey = animator.GetComponent<DarkTonic.MasterAudio.DynamicGroupMasterAudioKey>();
            }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            if (!doUpdate || !isInitData) return;

            // iHit is the caster: it supplies the spawn targets and becomes each projectile's
            // owner.
            if (iHit == null) return;

            if (iStateTestProjectile != null)
            {
                // When the hook returns true it has handled the frame, and the built-in spawning
                // is skipped. CheckNextLoop still runs.
                if (iStateTestProjectile.ISTestProjectile(animator, stateInfo, layerIndex, this))
                {
                    CheckNextLoop(animator, stateInfo, layerIndex);
                    return;
                }
            }

            // Every entry's castingTimes are compared against this value.
            var stateTime = StateInfoLength(animator, stateInfo);
            foreach (var projectile in currentData.data)
            {
                // The first time this copy sees an entry, it starts casting and allocates one
                // fired flag for each casting time.
                if (!projectile.firstCast)
                {
                    projectile.firstCast = true;
                    projectile.casting = true;
                    projectile.casted = new bool[projectile.castingTimes.Length];
                }
                if (projectile.casting)
                {
                    if (projectile.projectilePrefabVo.hasData)
                    {
                        for (int i = 0; i < projectile.castingTimes.Length; ++i)
                        {
                            // Each casting time fires at most once, and several can fire in one
                            // update: with castingTimes {0.1, 0.3} and a first update at 0.35,
                            // both spawn in that frame.
                            if (!projectile.casted[i] && stateTime >= projectile.castingTimes[i])
                            {
                                projectile.casted[i] = true;
                                // casted has the same length as castingTimes, so this test is true
                                // at the last index. Casting stops when that index fires, which
                                // requires the times to be in ascending order: with {0.5, 0.2},
                                // reaching 0.2 fires index 1 and ends the entry before 0.5 is
                                // reached.
                                if (i >= projectile.casted.Length - 1)
                                {
                                    projectile.casting = false;
                                }
                                Transform owner = null;
                                Transform target = null;
                                IHit[] spawnProjectileTargets = new IHit[0];
                                // If LockTarget is set in either mask, only locked targets are
                                // requested; otherwise the spawn target mask is used as given.
                                if ((projectile.spawnProjectileTargetType & GetTargetType.LockTarget) != 0
                                    || (projectile.getTargetType & GetTargetType.LockTarget) != 0)
                                {
                                    spawnProjectileTargets = iHit.GetSpawnTargets(GetTargetType.LockTarget);
                                }
                                else
                                {
                                    spawnProjectileTargets = iHit.GetSpawnTargets(projectile.spawnProjectileTargetType);
                                }
                                // A target is resolved only when the anchor, the position or the
                                // rotation is based on Target. It is the first entry that is
                                // non-null and has a live transform.
                                if (projectile.basedUpon == GameObjectBasedUpon.Target
                                    || projectile.baseUponPosition == GameObjectBasedUpon.Target
                                    || projectile.baseUponRotation == GameObjectBasedUpon.Target)
                                {
                                    var spawnProjectileTargetsCur = spawnProjectileTargets;
                                    if (spawnProjectileTargetsCur.Length > 0)
                                    {
                                        for (int k = 0; k < spawnProjectileTargetsCur.Length; ++k)
                                        {
                                            if (spawnProjectileTargetsCur[k] != null
                                                && spawnProjectileTargetsCur[k].m_transform)
                                            {
                                                target = spawnProjectileTargetsCur[k].m_transform;
                                                break;
                                            }
                                        }
                                    }
                                }

                                
                                // The owner's side is used when it is chosen, or when no live
                                // target was found. With customBodyPart set, a FindGameObjectMark
                                // of that name is looked up, falling back to the root transform if
                                // none is found.
                                if (projectile.basedUpon == GameObjectBasedUpon.Owner
                                    || !target)
                                {
                                    if (string.IsNullOrEmpty(projectile.customBodyPart))
                                    {
                                        owner = battleStageObject.m_transform;
                                    }
                                    else
                                    {
                                        var mark = battleStageObject.SearchComponent<FindGameObjectMark>(battleStageObject.m_gameObject, projectile.customBodyPart);
                                        if (!mark)
                                        {
                                            owner = battleStageObject.m_transform;
                                        }
                                        else
                                        {
                                            owner = mark.transform;
                                        }
                                    }
                                }
                                else if (projectile.basedUpon == GameObjectBasedUpon.Target)
                                {
                                    if (string.IsNullOrEmpty(projectile.customBodyPart))
                                    {
                                        owner = target;
                                    }
                                    else
                                    {
                                        var mark = battleStageObject.SearchComponent<FindGameObjectMark>(target.gameObject, projectile.customBodyPart);
                                        if (!mark)
                                        {
                                            owner = target;
                                        }
                                        else
                                        {
                                            owner = mark.transform;
                                        }
                                    }
                                }
                                // The spawn position starts at the anchor. In Self space the
                                // offset turns with the anchor: an offset of (0,0,1) on an anchor
                                // turned 90° about Y adds (1,0,0). Any space other than Self or
                                // Root adds the offset in world axes.
                                Vector3 pos = owner.position;
                                if (projectile.positionOffSetSpace == Space.Self)
                                {
                                    pos += owner.rotation * projectile.positionOffSet;
                                }
                                else if (projectile.positionOffSetSpace == Space.Root)
                                {
                                    Transform posTrs = null;
                                    if (projectile.baseUponPosition == GameObjectBasedUpon.Target
                                        && target)
                                    {
                                        posTrs = target;
                                    }
                                    else if (projectile.baseUponPosition == GameObjectBasedUpon.Owner
                                        || !target)
                                    {
                                        posTrs = battleStageObject.m_transform;
                                    }
                                    // posTrs is set only for a Target base with a live target, an
                                    // Owner base, or when no live target exists.
                                    pos += posTrs.rotation * projectile.positionOffSet;
                                }
                                else
                                {
                                    pos += projectile.positionOffSet;
                                }
                                // 회전값
                                Quaternion rot = Quaternion.identity;
                                // Self makes the rotation relative to the anchor, and Root makes
                                // it relative to the target or the stage root. Any other space
                                // keeps identity and ignores projectile.rotation.
                                if (projectile.rotationSpace == Space.Self)
                                {
                                    rot = owner.rotation * projectile.rotation;
                                }
                                else if (projectile.rotationSpace == Space.Root)
                                {
                                    Transform posTrs = null;
                                    if (projectile.baseUponRotation == GameObjectBasedUpon.Target
                                        && target)
                                    {
                                        posTrs = target;
                                    }
                                    else if (projectile.baseUponRotation == GameObjectBasedUpon.Owner
                                        || !target)
                                    {
                                        posTrs = battleStageObject.m_transform;
                                    }
                                    rot = posTrs.rotation * projectile.rotation;
                                }

                                var projectileObj = (GameObject)null;
                                // The hook may supply the object. When there is no hook or it
                                // returns false, the prefab is registered with the pool and
                                // created at pos and rot; an object from the hook is not moved to
                                // pos or rot here.
                                if (iStateTestProjectile == null || !iStateTestProjectile.ISCreateProjectile(projectile, out projectileObj))
                                {
                                    EffectManager.I.RegisterAssetPool(projectile.projectilePrefabVo);
                                    projectileObj = EffectManager.I.Create(projectile.projectilePrefabVo.id, pos, rot);
                                }
                                var projEffCtrl = projectileObj.GetComponent<EffectController>();
                                // The lifetime is set only for a positive duration; otherwise the
                                // EffectController keeps its own.
                                projEffCtrl.UseLimit = false;

                                if (projectile.duration > 0f)
                                {
                                    projEffCtrl.SetLifeTime(projectile.duration);
                                }

                                // Self parents the projectile to the anchor. Root parents it to a
                                // live target when based on Target, or to the stage root when
                                // based on Owner. Other combinations leave it unparented.
                                if (projectile.parent == Space.Self)
                                {
                                    projectileObj.transform.SetParent(owner);
                                }
                                else if (projectile.parent == Space.Root)
                                {
                                    if (projectile.basedUpon == GameObjectBasedUpon.Target
                                        && target)
                                    {
                                        projectileObj.transform.SetParent(target);
                                    }
                                    else if (projectile.basedUpon == GameObjectBasedUpon.Owner)
                                    {
                                        projectileObj.transform.SetParent(battleStageObject.m_transform);
                                    }
                                }

                                var projController = projectileObj.GetComponent<ProjectileController>();
                                // Makes sure a ProjectileController is present, adding one when
                                // the prefab lacks it.
                                if (!projController)
                                {
                                    projController = projectileObj.AddComponent<ProjectileController>();
                                }

                                // Sound
                                if (currentData.masterAudioKey != null)
                                {
                                    // Fills empty hit sound keys in the entry of the copy before
                                    // the entry is cloned below, so the clone carries them; this
                                    // happens only when overrideHitEffects is on.
                                    if (projectile.overrideHitEffects && projectile.hitEffects != null)
                                    {
                                        for (int j = 0; j < projectile.hitEffects.Length; ++j)
                                        {
                                            if (string.IsNullOrEmpty(projectile.hitEffects[j].hitSoundKey))
                                            {
                                                projectile.hitEffects[j].hitSoundKey = currentData.masterAudioKey.key;
                                            }
                                        }
                                    }
                                }

                                // originalPData keeps the shared entry, while pData gets its own
                                // clone. The data has to be assigned and InitializeData called
                                // before Initialize runs.
                                projController.originalPData = projectile;
                                projController.owner = iHit;
                                projController.targetsIHit = spawnProjectileTargets;

                                projController.pData = projectile.Clone();
                                projController.pData.InitializeData();
                                projController.Initialize();
                            }
                        }
                    }
                }
            }
            // Runs after every update, whether or not anything was spawned.
            CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
