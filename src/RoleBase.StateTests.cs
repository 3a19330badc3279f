/*
 * Handles the animator state tests for a role, so timed events on an animation state run from the
 * state's normalized time. Each handler reads the time through stateTest.StateInfoLength and
 * compares it with thresholds on the state's config objects. Flags stored on those objects
 * (firstCast, casted, makeTrigger, doEnd, castedEnd) make each event fire once, not on every
 * evaluation. The events spawn projectiles, create hit trigger objects and switch them on and off,
 * apply and reset the FixedMirror effect, and change skill properties such as invincibility and
 * gravity. The hit handler creates its trigger controllers in one pass and later activates or
 * destroys them through hitTriggerControllerDict, keyed by the hit. Every handler returns true.
 */
using Battle;
using Effect;
using UnityEngine;
using Battle.SMBehaviour.Common;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Battle.Buff;
using Battle.Enum;
using Space = Battle.Enum.Space;

public partial class RoleBase : BattleStageObject, IOnTriggerTest, IAIRole,IUIRole
{
    /// <summary>
    /// Spawns projectiles for each configured entry of the current state once the state's
    /// normalized time reaches the entry's casting times. It picks an anchor transform, a start
    /// position and a rotation. It then creates the effect, sets its lifetime and attachment, and
    /// hands a ProjectileController the targets and a cloned copy of the entry's data.
    /// </summary>
    public override bool ISTestProjectile(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestProjectile stateTest)
    {
        // The returned value is in the same units as castingTimes, so each threshold below is
        // compared with it directly.
        float normalizedTime = stateTest.StateInfoLength(animator, stateInfo);
        foreach (var data in stateTest.CurrentData.data)
        {
            // The first evaluation of an entry sizes casted to castingTimes and starts casting.
            // Because firstCast then stays true on the config object, later evaluations do not
            // reset these flags.
            if (data.firstCast == false)
            {
                data.firstCast = true;
                data.casting = true;
                data.casted = new bool[data.castingTimes.Length];
            }
            // Entries whose prefab reference has no data never spawn anything, although their
            // flags are still initialized above.
            if (data.casting&&data.projectilePrefabVo.hasData==true)
            {
                for (int i = 0; i < data.castingTimes.Length; i++)
                {

                    // Each casting time fires at most once. If time jumped past several thresholds
                    // between evaluations, all of them fire in the same call, in index order.
                    // Example: castingTimes {0.2, 0.5} and a first reading of 0.6 spawn two
                    // projectiles now.
                    if (!data.casted[i] && normalizedTime >= data.castingTimes[i])
                    {
                        data.casted[i] = true;
                        // Firing the last index clears casting, so on later calls the loop is
                        // skipped and any earlier index that has not fired yet is not checked
                        // again.
                        if (i >= data.casted.Length - 1)
                        {
                            data.casting = false;
                        }

                        bool hasTargetForSpawn = false;
                        bool hasTargetForLook = false;
                        Transform basedUponTarget = null;
                        Transform baseUponRotationTarget = null;
                        //------------------------Cast ------------------------//
                        Battle.IHit[] spawnTargets = new Battle.IHit[0];
                        // A LockTarget flag in either the spawn target type or getTargetType makes
                        // the locked targets win over the configured spawn target type.
                        if (((data.spawnProjectileTargetType & GetTargetType.LockTarget) != 0) 
                            || ((data.getTargetType & GetTargetType.LockTarget) != 0))
                        {
                            spawnTargets = stateTest.IHit.GetSpawnTargets(GetTargetType.LockTarget);
                        }
                        else
                        {
                            spawnTargets = stateTest.IHit.GetSpawnTargets(data.spawnProjectileTargetType);
                        }
                        if (data.basedUpon == GameObjectBasedUpon.Target || 
                            data.baseUponPosition == GameObjectBasedUpon.Target ||
                            data.baseUponRotation == GameObjectBasedUpon.Target)
                        {
                            //get target
                            var targets = spawnTargets;
                            hasTargetForSpawn = true;
                            if (targets.Length > 0)
                            {
                                // The first target that is non-null and still has a transform is
                                // used. Later targets in the array are ignored for placement.
                                for (int targetIndex = 0; targetIndex < targets.Length; targetIndex++)
                                {
                                    if (targets[targetIndex] != null && targets[targetIndex].m_transform)
                                    {
                                        baseUponRotationTarget = targets[targetIndex].m_transform;
                                        hasTargetForLook = true;
                                        break;
                                    }
                                }
                            }
                            // With no live target, a temporary object stands in front of the role.
                            // It copies the role's rotation and scale, sits curAtk.distance
                            // (clamped to 0..5) along the role's scaled right axis, and takes its
                            // height from the ground raycast. Example: role at x=1 with scale x=1
                            // and distance 8 gives x=6; with scale x=-1 it gives x=-4.
                            if (!hasTargetForLook)
                            {
                                var targetObj = new GameObject("tObj");
                                Vector2 startPoint = new Vector2(stateTest.BattleStageObject.m_transform.position.x,
                                  stateTest.BattleStageObject.m_transform.position.y);
                                // The ray starts two units above the role's position, so ground
                                // just under the role's feet can still be hit.
                                RaycastHit2D hit = RayCastHitGroundInfo(startPoint + Vector2.up * 2);


                                baseUponRotationTarget = targetObj.transform;
                                baseUponRotationTarget.rotation = stateTest.BattleStageObject.m_transform.rotation;
                                baseUponRotationTarget.localScale = stateTest.BattleStageObject.m_transform.lossyScale;
                                

                                Vector3 realDistance = baseUponRotationTarget.TransformVector(Vector3.right)
                                    * Mathf.Clamp(curAtk.distance, 0, 5f);
                                baseUponRotationTarget.position = new Vector3(startPoint.x + realDistance.x, hit.point.y, 
                                    baseUponRotationTarget.position.z);
                                Destroy(targetObj);
                            }
                        }
                        // In Role mode the anchor is the role itself, or the child marked with
                        // customBodyPart when SearchComponent finds one. The role transform is the
                        // fallback when the mark is missing.
                        if (data.basedUpon == GameObjectBasedUpon.Role)
                        {
                            if (string.IsNullOrEmpty(data.customBodyPart))
                            {
                                basedUponTarget = stateTest.BattleStageObject.m_transform;
                            }
                            else
                            {
                                FindGameObjectMark findHitMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(stateTest.BattleStageObject.m_gameObject, data.customBodyPart, true);
                                if (!findHitMark)
                                {
                                    basedUponTarget = stateTest.BattleStageObject.m_transform;
                                }
                                else
                                {
                                    basedUponTarget = findHitMark.transform;
                                }
                            }
                        }
                        else if (data.basedUpon == GameObjectBasedUpon.Target)
                        {
                            if (hasTargetForSpawn && !hasTargetForLook)
                            {
                                basedUponTarget = baseUponRotationTarget;
                            }
                            if (string.IsNullOrEmpty(data.customBodyPart))
                            {
                                basedUponTarget = baseUponRotationTarget;
                            }
                            else
                            {
                                FindGameObjectMark findHitMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                    baseUponRotationTarget.gameObject, data.customBodyPart, true);
                                if (!findHitMark)
                                {
                                    basedUponTarget = baseUponRotationTarget;
                                }
                                else
                                {
                                    basedUponTarget = findHitMark.transform;
                                }
                            }
                        }

                        // Depth is flattened to zero before any offset is added, so the spawn
                        // point lies on the 2D plane whatever the anchor's z.
                        Vector3 startPos = basedUponTarget.position;
                        startPos.z = 0;
                        //计算位移
                        if (data.positionOffSetSpace == Space.Self)
                        {
                            startPos += basedUponTarget.TransformVector(data.positionOffSet);
                        }
                        else if (data.positionOffSetSpace == Space.Root)
                        {
                            Transform baseUponPositionTarget = null;
                            if (data.baseUponPosition == GameObjectBasedUpon.Target)
                            {
                                baseUponPositionTarget = baseUponRotationTarget;
                            }
                            else if (data.baseUponPosition == GameObjectBasedUpon.Role)
                            {
                                baseUponPositionTarget = stateTest.BattleStageObject.m_transform;
                            }
                            startPos += baseUponPositionTarget.TransformVector(data.positionOffSet);
                        }
                        else
                        {
                            startPos += data.positionOffSet;
                        }
                        Quaternion spawnRotation = Quaternion.identity;

                        Transform lookTarget = null;
                        Battle.IHit lookTargetHit = null;
                        // The look and move options use this role's own locked target (the first
                        // with a live transform), which is looked up separately from the spawn
                        // targets above.
                        if (data.lookAtTarget || data.moveToTarget || data.moveToPosition)
                        {
                            Battle.IHit[] iHit = GetSpawnTargets(GetTargetType.LockTarget);
                            for (int iHitTargetHit = 0; iHitTargetHit < iHit.Length; iHitTargetHit++)
                            {
                                if (iHit[iHitTargetHit].m_transform)
                                {
                                    lookTargetHit = iHit[iHitTargetHit];
                                    break;
                                }
                            }
                        }

                        //计算初始旋转方向
                        if (data.lookAtTarget && lookTargetHit != null)
                        {
                            Vector3 targetPoint = lookTargetHit.ActorCenter;
                            targetPoint.z = startPos.z;
                            Vector3 dir = targetPoint - startPos;
                            spawnRotation = Quaternion.FromToRotation(basedUponTarget.TransformVector(Vector3.right), dir);
                            lookTarget = basedUponTarget;
                        }
                        // Without a usable look target, the configured rotation is composed with
                        // the anchor's rotation (Self) or with the transform chosen by
                        // baseUponRotation (Root). Any other rotation space keeps identity and
                        // sets no lookTarget.
                        if (!data.lookAtTarget || lookTargetHit == null)
                        {
                            if (data.rotationSpace == Space.Self)
                            {
                                spawnRotation = basedUponTarget.rotation * data.rotation;
                                lookTarget = basedUponTarget;
                            }
                            else if (data.rotationSpace == Space.Root)
                            {
                                Transform baseUponRotationTargetObject = null;
                                if (data.baseUponRotation == GameObjectBasedUpon.Target)
                                {
                                    baseUponRotationTargetObject = baseUponRotationTarget;
                                }
                                else if (data.baseUponRotation == GameObjectBasedUpon.Role)
                                {
                                    baseUponRotationTargetObject = stateTest.BattleStageObject.m_transform;
                                }
                                spawnRotation = baseUponRotationTargetObject.rotation * data.rotation;
                                lookTarget = baseUponRotationTargetObject;
                            }
                        }

                        //创建实例
                        GameObject go = null;
                        // The prefab's asset pool is registered before Create, so the instance
                        // below can be drawn from it.
                        BaseISingleton<Effect.EffectManager>.I.RegisterAssetPool(data.projectilePrefabVo);//预加载源数据
                        Transform parent;
                        // A destroyInEffId other than -1 parents the projectile under the particle
                        // effect of the current status with that id, so it can go away together
                        // with that effect. If the effect is not found, it falls back to the
                        // effect manager's root and logs an error.
                        if (data.destroyInEffId != -1)
                        {
                            GameObject effGo = BaseISingleton<Effect.EffectManager>.I.GetParticleEff(curstatusId, data.destroyInEffId);
                            if (effGo != null)
                            {
                                parent = effGo.transform;
                            } else
                            {
                                parent = BaseISingleton<Effect.EffectManager>.I.m_Transform;
                                Debug.LogError("animator中有配置destroyInEffId但特效没有配置destroyProjectile");
                            }

                        } else
                        {
                            parent = BaseISingleton<Effect.EffectManager>.I.m_Transform;
                        }
                        go = BaseISingleton<Effect.EffectManager>.I.Create(data.projectilePrefabVo.id, parent, startPos, spawnRotation);

                        EffectController effCtr = go.GetComponent<EffectController>();

                        if (lookTarget != null)
                        {
                            // Applies the 2D rotation handling for effects relative to the
                            // transform chosen above. This runs only when a rotation mode chose a
                            // transform.
                            EffManagers.Process2dEffectRotation(effCtr.m_Transform, lookTarget);
                        }
                        BaseISingleton<Battle.FixedMirrorManager>.I.CheckFixedOwnerEffect(gameObject, go);
                        effCtr.UseLimit = false;

                        // Particle scale uses the absolute values of the role's world scale, so a
                        // mirrored role never passes a negative scale. Facing comes from the
                        // rotation instead. Example: role scale (-1.5, 1.5, 1) gives (1.5, 1.5,
                        // 1), with 1.5 as the second argument.
                        Vector3 scaleSet = m_transform.lossyScale;
                        scaleSet.x = Mathf.Abs(scaleSet.x);
                        scaleSet.y = Mathf.Abs(scaleSet.y);
                        scaleSet.z = Mathf.Abs(scaleSet.z);
                        effCtr.SetParticleScale(scaleSet, scaleSet.y);

                        // When both distance and duration are -1, the distance is taken from the
                        // skill entry of the same state name, if that is nonzero. The value is
                        // written into the shared config, so later casts from this entry reuse it
                        // without the lookup.
                        if (data.distance == -1 && data.duration == -1)
                        {
                            if (Data.skills.ContainsKey(stateTest.stateName))
                            {
                                if (Data.skills[stateTest.stateName].bs.distance != 0)
                                {
                                    data.distance = Data.skills[stateTest.stateName].bs.distance;
                                }
                            }
                        }
                        // A positive distance with a nonzero speed sets the lifetime to the travel
                        // time. Example: distance 6 with speed (3,4), magnitude 5, lives 1.2.
                        // Otherwise a positive duration is used, and with neither the lifetime is
                        // left as it is.
                        if (data.distance > 0 && data.speed.magnitude > 0)
                        {
                            effCtr.SetLifeTime(data.distance / data.speed.magnitude);
                        }
                        else if (data.duration > 0)
                        {
                            effCtr.SetLifeTime(data.duration);
                        }

                        //绑定目标对象
                        //绑定对象同步坐标和缩放 LookAt 处理
                        if (data.parent == Space.Self)
                        {

                            Vector3 relativePos = effCtr.m_Transform.position - basedUponTarget.position;
                            if (!hasTargetForSpawn || hasTargetForLook || baseUponRotationTarget != basedUponTarget)
                            {
                                effCtr.SetTarget(basedUponTarget, relativePos);//加锁 不用传对象，
                            }
                        }
                        else if (data.parent == Space.Root)
                        {
                            if (data.basedUpon == GameObjectBasedUpon.Target)
                            {
                                if (!hasTargetForSpawn || hasTargetForLook || baseUponRotationTarget != basedUponTarget)
                                {
                                    Vector3 relativePos = effCtr.m_Transform.position - baseUponRotationTarget.position;
                                    effCtr.SetTarget(baseUponRotationTarget, relativePos);
                                }
                            }
                            else if (data.basedUpon == GameObjectBasedUpon.Role)
                            {
                                Vector3 relativePos = effCtr.m_Transform.position - stateTest.BattleStageObject.m_transform.position;
                                effCtr.SetTarget(stateTest.BattleStageObject.m_transform, relativePos);//修改是否加锁 用target 判断
                            }
                        }

                        // Prefabs without a ProjectileController get one added, so every spawned
                        // effect can be driven the same way.
                        ProjectileController pCtr = go.GetComponent<ProjectileController>();
                        if (!pCtr)
                        {
                            pCtr = go.AddComponent<ProjectileController>();
                        }

                        // When hit effects are overridden and a master audio key exists, every hit
                        // effect without its own sound gets the master key. The value is written
                        // into the config, so it stays for later casts.
                        if (stateTest.CurrentData.masterAudioKey != null
                            && data.overrideHitEffects
                            && data.hitEffects != null
                            )
                        {
                            for (int j = 0; j < data.hitEffects.Length; j++)
                            {
                                if (string.IsNullOrEmpty(data.hitEffects[j].hitSoundKey))
                                {
                                    data.hitEffects[j].hitSoundKey = stateTest.CurrentData.masterAudioKey.key;
                                }
                            }
                        }
                        // An entry without an id takes the state test's id, and keeps it on the
                        // config from then on.
                        if (string.IsNullOrEmpty(data.id))
                        {//自动命名
                            data.id = stateTest.Id;
                        }
                        // Moving to the target needs a locked target. Without one, both move flags
                        // are cleared on the config itself, so later casts from this entry do not
                        // move either, and the move-to-position check below is skipped.
                        if (data.moveToTarget)
                        {
                            if (lookTargetHit != null)
                            {
                                pCtr.moveToTarget = lookTargetHit;
                                pCtr.moveToPosition = lookTargetHit.ActorCenter;
                            }
                            else
                            {
                                data.moveToPosition = false;
                                data.moveToTarget = false;
                            }
                        }
                        if (data.moveToPosition)
                        {
                            if (lookTargetHit != null)
                            {
                                pCtr.moveToPosition = lookTargetHit.ActorCenter;
                            }
                            else
                            {
                                data.moveToPosition = false;
                            }
                        }
                        //处理为混乱状态时的目标
                        if (m_buffController.isChaos)
                        {
                            if ((!stateTest.stateName.StartsWith("Attack") && stateTest.stateName != "Skill20"
                                && stateTest.stateName != "Skill30")
                                || stateTest.stateName == "Attack_Shoot" || stateTest.stateName == "Attack_Shoot1")
                            {//部分不处理的动作
                                if ((data.getTargetType & GetTargetType.Friend) != 0 ||
                                    (data.getTargetType & GetTargetType.Opponent) != 0)
                                {
                                    data.isChaos = true;
                                    data.getTargetType = data.getTargetType | GetTargetType.Friend | GetTargetType.Opponent;
                                    // By De Morgan this equals getTargetType & ~SelfTeam: the
                                    // SelfTeam flag is cleared and Friend and Opponent stay set.
                                    data.getTargetType = ~(~data.getTargetType | GetTargetType.SelfTeam);
                                }
                            }
                        }
                        // The true argument also finds inactive children. Each pull-in part is
                        // switched on and given this role and its locked targets. Its target type
                        // is overridden only for chaos entries.
                        PullInController[] pullIn = pCtr.GetComponentsInChildren<PullInController>(true);
                        for (int j = 0; j < pullIn.Length; j++)
                        {
                            pullIn[j].gameObject.SetActive(true);
                            pullIn[j].owner = this;
                            pullIn[j].LockTarget = LockTargets;
                            if (data.isChaos)
                            {
                                pullIn[j].getTargetType = data.getTargetType;
                            }
                        }
                        // The controller keeps a reference to the original config plus its own
                        // initialized clone, so changes made while the projectile flies do not
                        // reach the shared data. Initialize runs last, after every field it may
                        // read has been set.
                        pCtr.originalPData = data;
                        pCtr.owner = stateTest.IHit;
                        pCtr.targetsIHit = spawnTargets;
                        pCtr.pData = data.Clone();
                        pCtr.pData.InitializeData();

                        pCtr.Initialize();
                    }

                }
            }
        }

        // Always returns true; the work happens through the side effects above.
        return true;
    }

    /// <summary>
    /// Runs the hit triggers of the current state in two phases. First, each trigger config creates
    /// one inactive HitTriggerController, once, recorded under its hit in hitTriggerControllerDict.
    /// Then, while time is inside the hit's active window, those controllers are switched on and
    /// checked. After the window the leftovers are cleared and the hit may be marked disabled.
    /// </summary>
    public override bool ISTestTestHit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestHit stateTest)
    {
        float normalizedTime = stateTest.StateInfoLength(animator, stateInfo);
        for (int i = 0; i < stateTest.CurrentData.hits.Length; i++)
        {
            Battle.Hit hitDetail = stateTest.CurrentData.hits[i];
            for (int j = 0; j < hitDetail.hitTriggers.Length; j++)
            {
                // makeTrigger is set on the shared trigger config, so its trigger object is
                // created once, on the first evaluation that reaches it.
                if (!hitDetail.hitTriggers[j].makeTrigger)
                {
                    hitDetail.hitTriggers[j].makeTrigger = true;

                    Transform basedUponTransform = null;
                    Transform baseUponRotationTarget = null;
                    Battle.IHit[] spawnTargets = new Battle.IHit[0];
                    // As for projectiles, a LockTarget flag on the trigger or on the hit makes the
                    // locked targets replace the configured spawn target type.
                    if (((hitDetail.hitTriggers[j].spawnTriggerTargetType & GetTargetType.LockTarget) != 0)
                        || ((hitDetail.getTargetType & GetTargetType.LockTarget) != 0))
                    {
                        spawnTargets = stateTest.IHit.GetSpawnTargets(GetTargetType.LockTarget);
                    } else
                    {
                        spawnTargets = stateTest.IHit.GetSpawnTargets(hitDetail.hitTriggers[j].spawnTriggerTargetType);
                    }
                    if (hitDetail.hitTriggers[j].basedUpon == GameObjectBasedUpon.Target ||
                            hitDetail.hitTriggers[j].baseUponPosition == GameObjectBasedUpon.Target ||
                            hitDetail.hitTriggers[j].baseUponRotation == GameObjectBasedUpon.Target
                        )
                    {
                        Battle.IHit[] targets = spawnTargets;
                        if (targets.Length > 0)
                        {//攻击范围类具有中心点
                            for (int k = 0; k < targets.Length; k++)
                            {
                                if (targets[k] != null && targets[k].m_transform)
                                {
                                    baseUponRotationTarget = targets[k].m_transform;
                                    break;
                                }
                            }
                        }
                    }

                    // The role anchors the trigger in Role mode and also whenever no target was
                    // found, whatever basedUpon asks for. A named body part is searched under the
                    // role, with the role itself as the fallback.
                    if (hitDetail.hitTriggers[j].basedUpon == GameObjectBasedUpon.Role
                        || !baseUponRotationTarget)
                    {
                        if (string.IsNullOrEmpty(hitDetail.hitTriggers[j].customBodyPart))
                        {
                            basedUponTransform = stateTest.BattleStageObject.m_transform;
                        }
                        else
                        {
                            FindGameObjectMark findHitMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                stateTest.BattleStageObject.m_gameObject, hitDetail.hitTriggers[j].customBodyPart, true);
                            if (!findHitMark)
                            {
                                basedUponTransform = stateTest.BattleStageObject.m_transform;
                            }
                            else
                            {
                                basedUponTransform = findHitMark.transform;
                            }
                        }
                    }
                    else if (hitDetail.hitTriggers[j].basedUpon == GameObjectBasedUpon.Target)
                    {
                        // Reached only with a live target. The body-part search runs under the
                        // target's object, with the target transform as the fallback.
                        if (string.IsNullOrEmpty(hitDetail.hitTriggers[j].customBodyPart))
                        {
                            basedUponTransform = baseUponRotationTarget;
                        }
                        else
                        {
                            FindGameObjectMark findHitMark = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                baseUponRotationTarget.gameObject, hitDetail.hitTriggers[j].customBodyPart, true);
                            if (!findHitMark)
                            {
                                basedUponTransform = baseUponRotationTarget;
                            }
                            else
                            {
                                basedUponTransform = findHitMark.transform;
                            }
                        }
                    }

                    // Unlike projectiles, the anchor's z is kept here, so the trigger spawns at
                    // the anchor's depth.
                    Vector3 startPos = basedUponTransform.position;
                    //计算位移
                    if (hitDetail.hitTriggers[j].castingOffSetSpace == Space.Self)
                    {
                        startPos += basedUponTransform.TransformVector(hitDetail.hitTriggers[j].castingOffSet);
                    }
                    else if (hitDetail.hitTriggers[j].castingOffSetSpace == Space.Root)
                    {
                        Transform baseUponTransform = null;
                        if (hitDetail.hitTriggers[j].baseUponPosition == GameObjectBasedUpon.Target &&
                            baseUponRotationTarget)
                        {
                            baseUponTransform = baseUponRotationTarget;
                        }
                        else if (hitDetail.hitTriggers[j].baseUponPosition == GameObjectBasedUpon.Role
                            || hitDetail.hitTriggers[j].baseUponPosition == GameObjectBasedUpon.Target)
                        {
                            baseUponTransform = stateTest.BattleStageObject.m_transform;
                        }
                        // If baseUponPosition is Target and there is no target, the role's own
                        // transform is used.
                        startPos += baseUponTransform.TransformVector(hitDetail.hitTriggers[j].castingOffSet);
                    } else
                    {
                        // Any space other than Self or Root adds the cast offset as a plain world
                        // vector.
                        startPos += hitDetail.hitTriggers[j].castingOffSet;
                    }

                    Quaternion spawnRotation = Quaternion.identity;

                    //计算初始旋转方向
                    Transform lookTarget = null;
                    // Self rotation composes the anchor's rotation with the configured one. Any
                    // space other than Self or Root keeps identity and sets no lookTarget.
                    if (hitDetail.hitTriggers[j].rotationSpace == Space.Self)
                    {
                        spawnRotation = basedUponTransform.rotation * hitDetail.hitTriggers[j].rotation;
                        lookTarget = basedUponTransform;
                    }
                    else if (hitDetail.hitTriggers[j].rotationSpace == Space.Root)
                    {
                        Transform baseUponRotationTargetObject = null;
                        if (hitDetail.hitTriggers[j].baseUponRotation == GameObjectBasedUpon.Target && baseUponRotationTarget)
                        {
                            baseUponRotationTargetObject = baseUponRotationTarget;
                        }
                        else if (hitDetail.hitTriggers[j].baseUponRotation == GameObjectBasedUpon.Role
                            || hitDetail.hitTriggers[j].baseUponRotation == GameObjectBasedUpon.Target)
                        {
                            baseUponRotationTargetObject = stateTest.BattleStageObject.m_transform;
                        }
                        // The same role fallback applies to rotation when baseUponRotation is Target
                        // and there is no target.
                        spawnRotation = baseUponRotationTargetObject.rotation * hitDetail.hitTriggers[j].rotation;
                        lookTarget = baseUponRotationTargetObject;
                    }
                    GameObject go = null;
                    // A configured prefab is loaded from its bundle by asset bundle and name, then
                    // instantiated. If it cannot be loaded, or none is configured, a bare object
                    // with only a HitTriggerController is made instead.
                    if (hitDetail.hitTriggers[j].triggerPrefabVo.hasData == true)
                    {
                        go = LoadManager.GetBundleAsset(hitDetail.hitTriggers[j].triggerPrefabVo.ab,
                            hitDetail.hitTriggers[j].triggerPrefabVo.name) as GameObject;
                        if (go == null)
                        {
                            go = new GameObject("hitObj", typeof(HitTriggerController));
                        }
                        else
                        {
                            go = GameObject.Instantiate(go);
                        }
                    }
                    else
                    {
                        go = new GameObject("hitObj", typeof(HitTriggerController));
                    }
                    HitTriggerController hitCtr = go.GetComponent<HitTriggerController>();

                    hitCtr.m_Transform.position = startPos;
                    hitCtr.m_Transform.rotation = spawnRotation;
                    if (lookTarget != null)
                    {
                        EffManagers.Process2dEffectRotation(hitCtr.m_Transform, lookTarget);
                    }
                    // The trigger's own local scale is multiplied by the absolute world scale of
                    // the role. Example: prefab scale (2,1,1) and role scale (-1.5,1.5,1) give
                    // (3,1.5,1), so mirroring never flips the collider's scale.
                    Vector3 scaleSet = hitCtr.m_Transform.localScale;
                    scaleSet.x *= Mathf.Abs(m_transform.lossyScale.x);
                    scaleSet.y *= Mathf.Abs(m_transform.lossyScale.y);
                    scaleSet.z *= Mathf.Abs(m_transform.lossyScale.z);
                    hitCtr.m_Transform.localScale = scaleSet;

                    //绑定目标对象
                    //绑定对象同步坐标和缩放 LookAt处理
                    if (hitDetail.hitTriggers[j].parent == Space.Self)
                    {
                        Vector3 relativePos = hitCtr.m_Transform.position - basedUponTransform.position;
                        hitCtr.SetTarget(basedUponTransform, relativePos);//加锁 不用传对象，
                    }
                    else if (hitDetail.hitTriggers[j].parent == Space.Root)
                    {
                        if (hitDetail.hitTriggers[j].basedUpon == GameObjectBasedUpon.Target &&
                            baseUponRotationTarget)
                        {
                            Vector3 relativePos = hitCtr.m_Transform.position - baseUponRotationTarget.position;
                            hitCtr.SetTarget(baseUponRotationTarget, relativePos);
                        }
                        else if (hitDetail.hitTriggers[j].basedUpon == GameObjectBasedUpon.Role)
                        {
                            Vector3 relativePos = hitCtr.m_Transform.position - stateTest.BattleStageObject.m_transform.position;
                            hitCtr.SetTarget(stateTest.BattleStageObject.m_transform, relativePos);//修改是否加锁 用target 判断
                        }
                    }

                    if (!hitCtr)
                    {
                        hitCtr = go.AddComponent<HitTriggerController>();
                    }
                    // Triggers of the same hit share one list, created on first use and appended
                    // to by each later trigger.
                    if (!stateTest.CurrentData.hitTriggerControllerDict.ContainsKey(hitDetail))
                    {
                        stateTest.CurrentData.hitTriggerControllerDict[hitDetail]
                            = new List<HitTriggerController>();
                    }
                    stateTest.CurrentData.hitTriggerControllerDict[hitDetail].Add(hitCtr);
                    hitCtr.data = stateTest.CurrentData;
                    hitCtr.LockTarget = spawnTargets;
                    hitCtr.hitTriggerInfo = hitDetail.hitTriggers[j];
                    hitCtr.owner = stateTest.IHit;
                    hitCtr.hit = hitDetail;
                    // Triggers start inactive. The window check below switches them on, so nothing
                    // collides before activeTimeBegin.
                    go.SetActive(false);
                    if (m_buffController != null)
                    {
                        // The chaos rewrite changes the hit itself, which every trigger of the hit
                        // shares. It applies under the same state-name rule as projectiles, and
                        // only when the hit already targets Friend or Opponent.
                        if (m_buffController.isChaos)
                        {
                            if ((hitDetail.getTargetType & GetTargetType.Friend) != 0 ||
                                (hitDetail.getTargetType & GetTargetType.Opponent) != 0)
                            {
                                if ((!stateTest.stateName.StartsWith("Attack") && stateTest.stateName != "Skill20"
                                    && stateTest.stateName != "Skill30")
                                    || stateTest.stateName == "Attack_Shoot" || stateTest.stateName == "Attack_Shoot1")
                                {//部分不处理的动作
                                    hitDetail.isChaos = true;
                                    hitDetail.getTargetType = hitDetail.getTargetType | GetTargetType.Friend | GetTargetType.Opponent;
                                    hitDetail.getTargetType = ~(~hitDetail.getTargetType | GetTargetType.SelfTeam);
                                }
                            }
                        }
                        // The pull-in parts of this trigger are switched on and owned by this
                        // role. Their target type follows the hit's rewritten type only when the
                        // controller reports isChaos.
                        PullInController[] pullIn = hitCtr.GetComponentsInChildren<PullInController>(true);
                        for (int k = 0; k < pullIn.Length; k++)
                        {
                            pullIn[k].gameObject.SetActive(true);
                            pullIn[k].owner = this;
                            pullIn[k].LockTarget = LockTargets;
                            if (hitCtr.isChaos)
                            {
                                pullIn[k].getTargetType = hitDetail.getTargetType;
                            }
                        }
                    }
                }

            }

            // The window is half-open: begin is inclusive, end exclusive. Example: begin 0.3 and
            // end 0.5 are active at 0.3 and not at 0.5. A hit marked disabled never enters it
            // again.
            if (!hitDetail.disabled && normalizedTime >= hitDetail.activeTimeBegin && normalizedTime < hitDetail.activeTimeEnd)
            {
                if (stateTest.CurrentData.hitTriggerControllerDict.ContainsKey(hitDetail))
                {
                    for (int j = 0; j < stateTest.CurrentData.hitTriggerControllerDict[hitDetail].Count; j++)
                    {
                        // Controllers are only switched on here and never off in this branch;
                        // after the window, the cleanup below handles them.
                        if (!stateTest.CurrentData.hitTriggerControllerDict[hitDetail][j].gameObject.activeSelf)
                        {
                            stateTest.CurrentData.hitTriggerControllerDict[hitDetail][j].gameObject.SetActive(true);
                        }
                        //仅有单次伤害的hit点需要触发
                        if (stateTest.CurrentData.hitTriggerControllerDict[hitDetail][j].hitTriggerInfo.duration <= 0)
                        {
                            stateTest.CurrentData.hitTriggerControllerDict[hitDetail][j].CheckHit(stateTest.CurrentData);
                        }
                    }
                }
            } else
            {
                // Cleanup runs once per hit, guarded by doEnd, on the first evaluation at or after
                // activeTimeEnd.
                if (!hitDetail.doEnd && normalizedTime >= hitDetail.activeTimeEnd)//结束时处理
                {//销毁多余hit碰撞
                    hitDetail.doEnd = true;
                    // The hit ends up disabled unless one of its listed triggers has duration <=
                    // 0. A hit with no list, or with only positive-duration triggers, is disabled.
                    bool disabled = true;
                    if (stateTest.CurrentData.hitTriggerControllerDict.ContainsKey(hitDetail))
                    {
                        // j++ then j-- leaves j at 0, so each pass handles and removes the first
                        // element until the list is empty.
                        for (int j =0;j< stateTest.CurrentData.hitTriggerControllerDict[hitDetail].Count;j++,j--)
                        {
                            // Only triggers still inactive are destroyed. Active ones are only
                            // dropped from the list, and their objects are left as they are.
                            if (!stateTest.CurrentData.hitTriggerControllerDict[hitDetail][j].gameObject.activeSelf)
                            {
                                Destroy(stateTest.CurrentData.hitTriggerControllerDict[hitDetail][j].gameObject);
                            }
                            if (stateTest.CurrentData.hitTriggerControllerDict[hitDetail][j].hitTriggerInfo.duration <= 0)
                            {
                                disabled = false;
                            }
                            stateTest.CurrentData.hitTriggerControllerDict[hitDetail].RemoveAt(j);//防止hit多重生成可能性
                        }
                        // Removing the key means a later evaluation finds no controllers to switch
                        // on for this hit.
                        stateTest.CurrentData.hitTriggerControllerDict.Remove(hitDetail);
                    }
                    hitDetail.disabled = disabled;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Applies the FixedMirror effect configured for the current state when time enters an entry's
    /// window, and resets it at the window's end for entries that had no duration. The whole
    /// handler is turned off unless FightTesting.UseFixedMirror is set.
    /// </summary>
    public override bool ISTestFixedMirror(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest)
    {
        if (!FightTesting.UseFixedMirror)
        {
            return true;
        }
        float normalizedTime = stateTest.StateInfoLength(animator, stateInfo);
        for (int i = 0; i < stateTest.CurrentData.Length; i++)
        {
            StateTestFixedMirrorInfo data = stateTest.CurrentData[i];
            if (!data.casted && normalizedTime >= data.activeTimeBegin && normalizedTime < data.activeTimeEnd)
            {
                // While this object already owns the in-game FixedMirror and it is not over, the
                // entry is skipped without being marked casted, so it is tried again on the next
                // evaluation inside the window.
                if (BaseISingleton<Battle.InGameManager>.I.fixedMirrorOwner != null
                    && BaseISingleton<Battle.InGameManager>.I.fixedMirrorOwner == gameObject
                    && !BaseISingleton<Battle.InGameManager>.I.fixedMirrorOver)
                {
                    continue;
                }
                // From here on the entry counts as casted. If the manager belongs to another
                // object, it is skipped for good, because casted is already set.
                data.casted = true;
                if (BaseISingleton<Battle.FixedMirrorManager>.I.Owner !=null
                    && BaseISingleton<Battle.FixedMirrorManager>.I.Owner != gameObject)
                {
                    continue;
                }
                // Any FixedMirror action still pending from an earlier entry is dropped, so only
                // the newest one applies.
                BaseISingleton<DelayActionManager>.I.RemoveDelayAction(DelayedActionType.FixedMirror);//切换同一模式时可修改数据而不会更换
                // There are four paths. With a positive delay and duration, the effect and its
                // black screen are applied after the delay and hidden after the duration. With a
                // positive delay and no duration, the effect applies at once and the delay is
                // ignored. With no delay and a positive duration, the action is still queued, with
                // the non-positive delay. With neither, the effect applies at once and is reset
                // when the window ends.
                if (data.delay > 0)
                {
                    if (data.duration > 0)
                    {
                        // Setting castedEnd here stops the end-of-window branch below from
                        // resetting an effect whose own duration ends it.
                        data.castedEnd = true;

                        BaseISingleton<DelayActionManager>.I.DelayAction(DelayedActionType.FixedMirror, delegate
                        {
                            BaseISingleton<Battle.FixedMirrorManager>.I.FixedMirror(gameObject,animator,
                            data.animatorSpeed,data.fixedMirrorSpeed, data.duration);

                            if (data.showBlackEffect)
                            {
                                data.castedBlackEffect = true;
                                BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject,true);
                                // A pending black-effect hide is replaced, so the screen is hidden
                                // duration after this application rather than by an earlier timer.
                                BaseISingleton<DelayActionManager>.I.RemoveDelayAction(DelayedActionType.BlackEffect);
                                BaseISingleton<DelayActionManager>.I.DelayAction(DelayedActionType.BlackEffect, delegate
                                  {
                                      BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject, false);
                                  }, data.duration,true);
                            }
                            if (data.showSkillEffect)
                            {
                                BaseISingleton<Battle.InGameManager>.I.ShowSkillEffect(this);
                            }
                        }, data.delay,true);
                    }
                    else
                    {
                        BaseISingleton<Battle.FixedMirrorManager>.I.FixedMirror(gameObject,animator, data.animatorSpeed, data.fixedMirrorSpeed);
                        if (data.showBlackEffect)
                        {
                            data.castedBlackEffect = true;
                            BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject, true);
                        }
                        if (data.showSkillEffect)
                        {
                            BaseISingleton<Battle.InGameManager>.I.ShowSkillEffect(this);
                        }
                    }
                }
                else
                {
                    if (data.duration > 0)
                    {
                        data.castedEnd = true;

                        BaseISingleton<DelayActionManager>.I.DelayAction(DelayedActionType.FixedMirror, delegate
                        {
                            BaseISingleton<Battle.FixedMirrorManager>.I.FixedMirror(gameObject, animator,
                            data.animatorSpeed, data.fixedMirrorSpeed, data.duration);

                            if (data.showBlackEffect)
                            {
                                data.castedBlackEffect = true;
                                BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject, true);
                                BaseISingleton<DelayActionManager>.I.RemoveDelayAction(DelayedActionType.BlackEffect);
                                BaseISingleton<DelayActionManager>.I.DelayAction(DelayedActionType.BlackEffect, delegate
                                {
                                    BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject, false);
                                }, data.duration,true);
                            }
                            if (data.showSkillEffect)
                            {
                                BaseISingleton<Battle.InGameManager>.I.ShowSkillEffect(this);
                            }
                        }, data.delay, true);
                    }
                    else
                    {
                        BaseISingleton<Battle.FixedMirrorManager>.I.FixedMirror(gameObject, animator, data.animatorSpeed, data.fixedMirrorSpeed);
                        if (data.showBlackEffect)
                        {
                            data.castedBlackEffect = true;
                            BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject, true);
                        }
                        if (data.showSkillEffect)
                        {
                            BaseISingleton<Battle.InGameManager>.I.ShowSkillEffect(this);
                        }
                    }
                }
            }  else if (data.casted && !data.castedEnd && normalizedTime >= data.activeTimeEnd)
            {
                data.castedEnd = true;
                BaseISingleton<Battle.FixedMirrorManager>.I.ResetFixedMirror(gameObject,animator);
                if (data.castedBlackEffect)
                {
                    BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject,false);
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Clears any FixedMirror effect still running from this state's entries when the state exits.
    /// It is turned off unless FightTesting.UseFixedMirrorExit is set.
    /// </summary>
    public override bool ISTestFixedMirrorExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest)
    {
        if (!FightTesting.UseFixedMirrorExit)
        {
            return true;
        }
        StateTestFixedMirrorInfo[] myDatas =  stateTest.CurrentData;
        for (int i = 0; i < myDatas.Length; i++)
        {
            // Entries that were applied but not ended are reset. The black effect is hidden only
            // while this object owns the manager. castedEnd is left unchanged here.
            if (myDatas[i].casted && !myDatas[i].castedEnd)
            {
                if (BaseISingleton<Battle.FixedMirrorManager>.I.Owner == gameObject)
                {
                    if (myDatas[i].castedBlackEffect)
                    {
                        BaseISingleton<Battle.InGameManager>.I.ShowBlackEffect(gameObject, false);
                    }
                }
                BaseISingleton<Battle.FixedMirrorManager>.I.ResetFixedMirror(gameObject, animator);
            }
        }
        return true;
    }

    /// <summary>
    /// Applies property changes from the current state once each: every entry fires on the first
    /// evaluation at or after its castingTime. If time jumped, several entries fire in one call, in
    /// array order. It is turned off unless FightTesting.UseStatePropertyEvent is set.
    /// </summary>
    public override bool ISTestStatePropertyEvent(Animator animator, AnimatorStateInfo stateInfo,
       int layerIndex, StateTestPropertyEvent stateTest)
    {
        if(!FightTesting.UseStatePropertyEvent)
        {
            return true;
        }
        float normalizedTime = stateTest.StateInfoLength(animator, stateInfo);
        for (int i = 0; i < stateTest.CurrentData.Length; i++)
        {
            if (stateTest.CurrentData[i].casted)
            {
                continue;
            }
            if (normalizedTime >= stateTest.CurrentData[i].castingTime)
            {
                // Each change* flag decides whether its value is written. Properties whose flag is
                // off keep what earlier events or other code set.
                if (stateTest.CurrentData[i].changeInvincible)
                {
                    skillInvincible = stateTest.CurrentData[i].invincible;
                }

                if (stateTest.CurrentData[i].changeSteelBody)
                {
                    skillSteelBody = stateTest.CurrentData[i].steelBody;
                }
                if (stateTest.CurrentData[i].changeArmor)
                {
                    skillArmor = stateTest.CurrentData[i].armor;
                }

                if (stateTest.CurrentData[i].changeGravity)
                {
                    skillGravityScale = stateTest.CurrentData[i].gravityScale;
                }
                if (stateTest.CurrentData[i].doShake)
                {
                    ShakeEvent(stateTest.CurrentData[i].shakeType, stateTest.CurrentData[i].shakeDensity,
                        stateTest.CurrentData[i].shakeTime);
                }
                // skillRootMotionChange marks that the state supplied its own root-motion
                // settings, alongside whether root motion applies and how much the animator's
                // delta position is scaled.
                if (stateTest.CurrentData[i].changeRootMotionInfo)
                {
                    skillRootMotionChange = true;
                    skillApplyRootMotion = stateTest.CurrentData[i].applyRootMotion;
                    skillAnimatorDeltaPositionScale = stateTest.CurrentData[i].rootMotionDeltaPositionScale;
                }
                if (stateTest.CurrentData[i].clearForce)
                {
                    ReleaseAppliedForces();
                }
                if (stateTest.CurrentData[i].setVelocityZero)
                {
                    // Zeroes the rigidbody's velocity on the spot. Unlike clearForce, this acts on
                    // the current velocity, not on applied forces.
                    m_rigidbody2d.velocity = new Vector2(0, 0);
                }
                // casted is set only after all changes are applied, so an entry is skipped on
                // every later evaluation of the state.
                stateTest.CurrentData[i].casted = true;
            }
        }
        return true;
    }
}
