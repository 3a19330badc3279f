/*
 * Spawns particle effects at configured times within an Animator state and removes the unfinished
 * ones when the state exits. Initialize copies the effect data asset. OnStateUpdate casts each
 * entry once its time is reached, creating the object through an IStateTestParticleEffect hook or
 * EffectManager, then setting its layer, lifetime, position, rotation and parent from the entry's
 * settings. Effects whose end time is after their casting time are recorded in effectResoultInfo,
 * and CleanUpEffect uses that list on exit, together with the copy's hash string as owner key, to
 * destroy the ones still running.
 */
using Effect;
namespace Battle.SMBehaviour.Common {
    using Battle;
    using Battle.Enum;
    using UnityEngine;
    using Effect;
    using Battle.SObject;
    using Space = Battle.Enum.Space;

    public class StateTestParticleEffect : BattleStateTestData {
        public string dataName;
        public StateTestParticleEffect_SObject data;
        public bool destroyProjectile;
        /// <summary>
        /// Working copy made in Initialize, kept out of serialization. Its hash code string is the
        /// owner key passed to EffectManager, so cleanup matches only the effects created under
        /// this copy.
        /// </summary>
        [System.NonSerialized]
        protected StateTestParticleEffect_SObject currentData;
        
        public StateTestParticleEffect_SObject CurrentData { get { return this.currentData; } }
        
        /// <summary>
        /// Optional hook looked up once on the stage object. When it is null, the built-in
        /// behaviour is used everywhere.
        /// </summary>
        [System.NonSerialized]
        protected IStateTestParticleEffect iStateTestParticleEffect;

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.Initialize(animator, stateInfo, layerIndex);
            if (this.battleStageObject == null) return;
            if (iStateTestParticleEffect == null) {
                iStateTestParticleEffect = this.battleStageObject.GetComponent<IStateTestParticleEffect>();
            }
            if (this.data == null) return;
            // Instantiate gives a copy whose casted flags and effectResoultInfo list change during
            // the state without touching data.
            this.currentData = Instantiate(data);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            if (!this.doUpdate || !this.isInitData || this.iHit == null || this.currentData == null) {
                return;
            }
            // When the hook returns true it has handled the update and nothing is spawned here,
            // though CheckNextLoop still runs.
            if (iStateTestParticleEffect == null || !iStateTestParticleEffect.ISTestParticleEffect(animator, stateInfo, layerIndex, this)) {
                var animLength = this.StateInfoLength(animator, stateInfo);
                for (int i = 0; i < this.currentData.data.Length; i++) {
                    StateParticleEffect stateParticleEffect = this.currentData.data[i];
                    if (stateParticleEffect == null) {
                        continue;
                    }
                    // An entry is cast once, when the state value first reaches castingTime and a
                    // prefab is configured. Null entries are skipped.
                    if (!stateParticleEffect.casted && stateParticleEffect.particleEffect.prefabVo.hasData && animLength >= stateParticleEffect.castingTime) {
                        stateParticleEffect.casted = true;
                        GameObject createdEffect = null;
                        // The hook may supply the object. Otherwise the prefab's pool is
                        // registered and an effect is created under this copy's owner key.
                        if ((iStateTestParticleEffect == null || !iStateTestParticleEffect.ISCreateEffect(stateParticleEffect, out createdEffect))) {
                            EffectManager.I.RegisterAssetPool(stateParticleEffect.particleEffect.prefabVo);
                            createdEffect = EffectManager.I.Create(this.currentData.GetHashCode().ToString(), stateParticleEffect.particleEffect.prefabVo.id);
                        }
                        // Only effects with an endTime after their castingTime are tracked for
                        // cleanup. The stored castingTime is the state value at creation, which
                        // can be later than the configured one.
                        if (stateParticleEffect.endTime > stateParticleEffect.castingTime) {
                            SMBCreatePrefabResoultInfo resoultInfo = new SMBCreatePrefabResoultInfo();
                            resoultInfo.gameobject = createdEffect;
                            resoultInfo.castingTime = animLength;
                            resoultInfo.endTime = stateParticleEffect.endTime;
                            this.currentData.effectResoultInfo.Add(resoultInfo);
                        }
                        EffectController effect = createdEffect.GetComponent<EffectController>();
                        // A positive duration sets the lifetime; a duration of 0 or less leaves it
                        // as it is.
                        effect.UseLimit = false;
                        if (stateParticleEffect.particleEffect.duration > 0) {
                            effect.SetLifeTime(stateParticleEffect.particleEffect.duration);
                        }

                        // Passing true includes inactive children, so every transform in the
                        // effect gets the configured layer.
                        Transform[] effectChild = createdEffect.GetComponentsInChildren<Transform>(true);
                        foreach (Transform trans in effectChild) {
                            trans.gameObject.layer = (int)stateParticleEffect.particleEffect.Lyaer;
                        }
                        Transform basedOn_Transform = null;
                        Transform baseOn_Target = null;
                        // The target is chosen as for hit triggers. It is looked up only when
                        // something is based on the target, and the first non-null target with a
                        // transform is taken.
                        if (stateParticleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Target || stateParticleEffect.particleEffect.baseUponPosition == GameObjectBasedUpon.Target || stateParticleEffect.particleEffect.baseUponRotation == GameObjectBasedUpon.Target) {
                            //target
                            IHit[] targets = this.iHit.GetSpawnTargets(stateParticleEffect.particleEffect.spawnEffectTargetType);
                            if (targets.Length > 0) {
                                for (int ti = 0; ti < targets.Length; ti++) {
                                    if (targets[ti] != null && (targets[ti].m_transform)) {
                                        baseOn_Target = targets[ti].m_transform;
                                        break;
                                    }
                                }
                            }
                        }

                        // Root placement also covers a missing target, so target-based effects
                        // fall back to the owner or to a body part found under it.
                        if ((stateParticleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Root) || baseOn_Target == null) {
                            
                            if (string.IsNullOrEmpty(stateParticleEffect.particleEffect.customBodyPart)) {
                                //effect.owner
                                basedOn_Transform = this.battleStageObject.m_transform;
                            }
                            else {
                                FindGameObjectMark stub = this.battleStageObject.SearchComponent<FindGameObjectMark>(this.battleStageObject.m_gameObject, stateParticleEffect.particleEffect.customBodyPart, false);
                                if (!stub) {
                                    basedOn_Transform = this.battleStageObject.m_transform;
                                }
                                else {
                                    basedOn_Transform = stub.transform;
                                }
                            }
                        }
                        else if (stateParticleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Target) {
                            if (string.IsNullOrEmpty(stateParticleEffect.particleEffect.customBodyPart)) {
                                //target
                                basedOn_Transform = baseOn_Target;
                            }
                            else {
                                FindGameObjectMark stub = this.battleStageObject.SearchComponent<FindGameObjectMark>(baseOn_Target.gameObject, stateParticleEffect.particleEffect.customBodyPart, false);
                                if (!stub) {
                                    basedOn_Transform = baseOn_Target;
                                }
                                else {
                                    basedOn_Transform = stub.transform;
                                }
                            }
                        }
                        // The offset space works as for hit triggers. Self rotates the offset by
                        // the base transform, Root rotates it by the target or owner, and any
                        // other value adds it along world axes.
                        var spawnPosition = basedOn_Transform.position;

                        if (stateParticleEffect.particleEffect.positionOffSetSpace == Space.Self) {
                            spawnPosition += basedOn_Transform.rotation * stateParticleEffect.particleEffect.positionOffSet;
                        }
                        else if (stateParticleEffect.particleEffect.positionOffSetSpace == Space.Root) {
                            var baseUpTransform = (Transform)null;
                            // The owner is used for Root, and also for Target when no target was
                            // found.
                            if (stateParticleEffect.particleEffect.baseUponPosition == GameObjectBasedUpon.Target && baseOn_Target != null) {
                                //target
                                baseUpTransform = baseOn_Target;
                            }
                            else if (stateParticleEffect.particleEffect.baseUponPosition == GameObjectBasedUpon.Root || stateParticleEffect.particleEffect.baseUponPosition == GameObjectBasedUpon.Target) {
                                //effect.owner
                                baseUpTransform = battleStageObject.m_transform;
                            }
                            spawnPosition += baseUpTransform.rotation * stateParticleEffect.particleEffect.positionOffSet;
                        }
                        else {
                            spawnPosition += stateParticleEffect.particleEffect.positionOffSet;
                        }

                        // Rotation is set before parenting and before the position. Any other
                        // rotationSpace value keeps the rotation the effect was created with.
                        if (stateParticleEffect.particleEffect.rotationSpace == Space.Self) {
                            createdEffect.transform.rotation = basedOn_Transform.rotation * stateParticleEffect.particleEffect.rotation;
                        }
                        else if (stateParticleEffect.particleEffect.rotationSpace == Space.Root) {
                            var baseUpTransform = (Transform)null;
                            // As with position, the owner supplies the rotation for Root, and for
                            // Target when no target exists.
                            if (stateParticleEffect.particleEffect.baseUponRotation == GameObjectBasedUpon.Target && baseOn_Target != null) {
                                //target
                                baseUpTransform = baseOn_Target;
                            }
                            else if (stateParticleEffect.particleEffect.baseUponRotation == GameObjectBasedUpon.Root || stateParticleEffect.particleEffect.baseUponRotation == GameObjectBasedUpon.Target) {
                                //effect.owner
                                baseUpTransform = battleStageObject.m_transform;
                            }
                            createdEffect.transform.rotation = baseUpTransform.rotation * stateParticleEffect.particleEffect.rotation;
                        }
                        

                        // SetParent keeps the world position and rotation, so parenting here does
                        // not move the effect. With Root and a target-based effect whose target is
                        // missing, the parent is left as created.
                        if (stateParticleEffect.particleEffect.parent == Space.Self) {
                            //followTarget
                            createdEffect.transform.SetParent(basedOn_Transform, true);
                        }
                        else if (stateParticleEffect.particleEffect.parent == Space.Root) {
                            if (stateParticleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Root) {
                                //owner
                                createdEffect.transform.SetParent(battleStageObject.m_transform, true);
                            }
                            else if (stateParticleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Target && baseOn_Target != null) {
                                createdEffect.transform.SetParent(baseOn_Target, true);
                            }
                        }
                        // The position is set last, in world space, after any parenting.
                        createdEffect.transform.position = spawnPosition;
                    }
                }
            }
            this.CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateExit(animator, stateInfo, layerIndex);
            //remove outer effect
            CleanUpEffect(animator, stateInfo);
            // Cleanup reads currentData, so it must run before the copy is dropped.
            this.currentData = null;
        }

        /// <summary>
        /// Recorded effects are checked against the state value StateInfoLength gives for
        /// this.stateInfo. Entries cast at or before that value are removed from the list. Those
        /// still before their endTime are also destroyed through EffectManager, but only when it
        /// still lists this copy's key for the object. Example: castingTime 0.2 and endTime 1.0
        /// with exit at 0.5 destroys the effect, exit at 1.2 only drops the entry, and an entry
        /// cast after the current value is kept.
        /// </summary>
        private void CleanUpEffect(Animator animator, AnimatorStateInfo stateInfo) {
            if (this.currentData == null) return;
            var animLength = this.StateInfoLength(animator, this.stateInfo);
            for (int i = 0; i < this.currentData.effectResoultInfo.Count; i++) {
                if (animLength >= this.currentData.effectResoultInfo[i].castingTime) {
                    if (animLength < this.currentData.effectResoultInfo[i].endTime) {
                        if (this.currentData.effectResoultInfo[i].gameobject != null) {
                            if (EffectManager.I.effectOwnerKey.ContainsKey(this.currentData.effectResoultInfo[i].gameobject)) {
                                if (EffectManager.I.effectOwnerKey[this.currentData.effectResoultInfo[i].gameobject].Contains(this.currentData.GetHashCode().ToString())) {
                                    EffectManager.I.DestroyEffect(this.currentData.effectResoultInfo[i].gameobject);
                                }
                            }
                            // Decrementing i after RemoveAt keeps the next entry from being
                            // skipped.
                            this.currentData.effectResoultInfo.RemoveAt(i);
                            i--;
                        }
                        else {
                            this.currentData.effectResoultInfo.RemoveAt(i);
                            i--;
                        }
                    }
                    else {
                        this.currentData.effectResoultInfo.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }
}
