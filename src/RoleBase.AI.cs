/*
 * Runs a battle role's combat AI, its target queries, the pull-in objects it spawns, its per-frame
 * movement and the physics step that turns forces into Rigidbody2D velocity and picks knockback,
 * fall and landing animations. Animator state callbacks reset the skill flags and spawn configured
 * PullInController objects placed relative to the role or to its first spawn target. ResetAI
 * either hooks OnChangeAction, IsAttacking and OnChangeArm into the AIManager or unhooks them.
 * OnChangeAction stores the chosen AIChangeVo in curAiCvo, and OnUpdate checks it every frame and
 * calls aiManager.OnCompleteChange once its goal is met. The target queries share
 * skillLockTargets, and OnUpdate stores xLast at its end for the next frame's stuck checks and
 * scene-edge clamping.
 */
using com.ootii.Physics;
using DG.Tweening;
using Game;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Util;
using Battle;
using Battle.Enum;
using com.ootii.Geometry;
using Battle.SMBehaviour;
using Battle.SMBehaviour.Common;
using ChangePlay;
using SimpleSQL;
using FluorineFx;

public partial class RoleBase : Battle.BattleStageObject, Battle.IOnTriggerTest, IAIRole, IUIRole
{
    /// <summary>
    /// Called when a state with property events exits. It puts every skill-driven physics flag back
    /// to its neutral value (no armor or invincibility, gravity scale 1, no root motion,
    /// delta-position scale of one), so a later state starts from defaults even if the exited skill
    /// changed them. Then it fires a camera shake for each data entry that has doShake set. It
    /// always returns true.
    /// </summary>
    public override bool ISTestStatePropertyEventExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest)
    {
        // These resets run before the shake loop and do not depend on the data, so they also
        // happen when CurrentData is empty.
        skillArmor = false;
        skillInvincible = false;
        skillGravityScale = 1;
        skillApplyRootMotion = false;
        skillRootMotionChange = false;
        skillAnimatorDeltaPositionScale = Vector3.one;

        //处理震动效果相关逻辑
        for (int i = 0; i < stateTest.CurrentData.Length; i++)
        {
            // Each entry is checked on its own, so several entries can each trigger a shake with
            // their own type, density and time on the same exit.
            if (stateTest.CurrentData[i].doShake)
            {
                ShakeEvent(stateTest.CurrentData[i].shakeType,
                           stateTest.CurrentData[i].shakeDensity, stateTest.CurrentData[i].shakeTime);
            }
        }

        return true;
    }

    /// <summary>
    /// Spawns each configured pull-in object once, when the value from StateInfoLength reaches its
    /// castingTime. Position and rotation come from the role or from a target, with an optional
    /// named body part. The object's scale follows the owner's lossy scale, its lifetime is
    /// registered with the state and its settings are copied onto every PullInController in its
    /// hierarchy. The casted flag on each PullInInfo stops a second spawn on later calls.
    /// </summary>
    public override bool ISTestPullIn(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPullIn stateTest)
    {
        // A global switch turns the whole feature off; returning true keeps the state test running
        // as normal.
        if (!FightTesting.UsePullIn)
            return true;

        // This value is compared with castingTime and is stored as the spawn time for lifetime
        // tracking, so both must use the same time base.
        float timer = stateTest.StateInfoLength(animator, stateInfo);

        for (int i = 0; i < stateTest.CurrentData.Length; i++)
        {
            PullInInfo pullInfo = stateTest.CurrentData[i];
            if (pullInfo == null)
                continue;

            // Entries need a prefab and must not have fired yet; setting casted first makes each
            // entry fire only once, even though this test runs repeatedly while the state plays.
            if (!pullInfo.casted && pullInfo.pullInfoPrefab != null && timer >= pullInfo.castingTime)
            {
                pullInfo.casted = true;
                Transform baseTrans = null;
                Transform targetTrans = null;

                // The target is only looked up when the base, the position or the rotation refers
                // to a target. Otherwise targetTrans stays null and the role itself is used.
                if (pullInfo.basedUpon == GameObjectBasedUpon.Target ||
                    pullInfo.baseUponPosition == GameObjectBasedUpon.Target ||
                    pullInfo.baseUponRotation == GameObjectBasedUpon.Target)
                {
                    // Takes the first hit in the returned order that is non-null and has a
                    // transform; later hits are ignored.
                    IHit[] hits = stateTest.IHit.GetSpawnTargets(pullInfo.spawnEffectTargetType);
                    if (hits.Length > 0)
                    {
                        for (int j = 0; j < hits.Length; j++)
                        {
                            if (hits[j] != null && hits[j].m_transform)
                            {
                                targetTrans = hits[j].m_transform;
                                break;
                            }
                        }
                    }
                }

                // If no target transform was found, this also covers the Target case, so a
                // target-based effect falls back to the role's own transform or body part.
                if (pullInfo.basedUpon == GameObjectBasedUpon.Self ||
                    targetTrans == null)
                {
                    if (String.IsNullOrEmpty(pullInfo.customBodyPart))
                        baseTrans = stateTest.BattleStageObject.m_transform;
                    else
                    {
                        // A named body part is searched under the role's GameObject. If no
                        // FindGameObjectMark matches, the role's root transform is used.
                        FindGameObjectMark searchComponent = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(stateTest.BattleStageObject.m_gameObject, pullInfo.customBodyPart);

                        if (!searchComponent)
                            baseTrans = stateTest.BattleStageObject.m_transform;
                        else
                            baseTrans = searchComponent.transform;
                    }
                }
                else if (pullInfo.basedUpon == GameObjectBasedUpon.Target)
                {
                    if (String.IsNullOrEmpty(pullInfo.customBodyPart))
                        baseTrans = targetTrans;
                    else
                    {
                        // Same body-part lookup, but under the target's GameObject, falling back
                        // to the target's root transform.
                        FindGameObjectMark searchGameObject = stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(targetTrans.gameObject, pullInfo.customBodyPart);

                        if (!searchGameObject)
                            baseTrans = targetTrans;
                        else
                            baseTrans = searchGameObject.transform;
                    }
                }

                //位置
                Vector3 pos = baseTrans.position;
                //本地空间
                if (pullInfo.positionOffSetSpace == Battle.Enum.Space.Self)
                {
                    // In Self space the offset is turned into a world vector by the base
                    // transform, so it follows that transform's rotation and scale; for example an
                    // offset of (1,0,0) on a base scaled (-1,1,1) moves the spawn one unit to the
                    // left.
                    pos += baseTrans.TransformVector(pullInfo.positionOffSet);
                }
                //世界空间或根目录空间
                else if (pullInfo.positionOffSetSpace == Battle.Enum.Space.Root)
                {
                    // The Root space picks the transform from baseUponPosition, not from
                    // basedUpon. A Target choice with no target found falls back to the role.
                    Transform tempTran = null;
                    if (pullInfo.baseUponPosition == GameObjectBasedUpon.Target && targetTrans != null)
                        tempTran = targetTrans;
                    else if (pullInfo.baseUponPosition == GameObjectBasedUpon.Self || pullInfo.baseUponPosition == GameObjectBasedUpon.Target)
                        tempTran = stateTest.BattleStageObject.m_transform;

                    pos += tempTran.TransformVector(pullInfo.positionOffSet);
                }
                else
                {
                    // Any other space adds the offset as a plain world vector.
                    pos += pullInfo.positionOffSet;
                }

                Transform fireRotationTransform = null;
                Quaternion fireRotationQuaternion = Quaternion.identity;
                //旋转
                //本地空间
                if (pullInfo.rotationSpace == Battle.Enum.Space.Self)
                {
                    // Rotation is the base rotation followed by the configured rotation. Any
                    // rotation space other than Self and Root leaves the identity rotation, so
                    // pullInfo.rotation is not applied there.
                    fireRotationQuaternion = baseTrans.rotation * pullInfo.rotation;
                    fireRotationTransform = baseTrans;
                }
                //世界空间或根目录空间
                else if (pullInfo.rotationSpace == Battle.Enum.Space.Root)
                {
                    Transform tempTran = null;
                    if (pullInfo.baseUponRotation == GameObjectBasedUpon.Target && targetTrans != null)
                        tempTran = targetTrans;
                    else if (pullInfo.baseUponRotation == GameObjectBasedUpon.Self || pullInfo.baseUponRotation == GameObjectBasedUpon.Target)
                        tempTran = stateTest.BattleStageObject.m_transform;

                    // Uses baseUponRotation to choose between target and role, with the same
                    // fallback to the role as the position code.
                    fireRotationQuaternion = tempTran.rotation * pullInfo.rotation;
                    fireRotationTransform = tempTran;
                }

                //是否生成实例
                GameObject hitEffectPrefab = null;
                if (pullInfo.pullInfoPrefab != null)
                {
                    // A fresh instance is made on every cast; the prefab asset itself is not
                    // changed.
                    hitEffectPrefab = Instantiate<GameObject>(pullInfo.pullInfoPrefab);
                }
                else
                {
                    hitEffectPrefab = new GameObject("pullInfoGameobject", typeof(HitTriggerController));
                }

                // A PullInController is added when the prefab has none, so the setup below always
                // has a controller to configure.
                PullInController pullInController = hitEffectPrefab.GetComponent<PullInController>();
                if (pullInController == null)
                {
                    pullInController = hitEffectPrefab.AddComponent<PullInController>();
                }

                pullInController.m_Transform.position = pos;
                pullInController.m_Transform.rotation = fireRotationQuaternion;
                if (fireRotationTransform != null)
                {
                    // Only runs when a reference transform was chosen (Self or Root rotation
                    // space), letting the effect manager adjust a 2D effect's rotation to that
                    // transform.
                    EffManagers.Process2dEffectRotation(pullInController.m_Transform, fireRotationTransform);
                }
                // Multiplies by the absolute lossy scale of the owner, so a mirrored owner does
                // not flip the effect. For example a prefab scale of (2,2,2) with owner lossy
                // scale (-1.5,1,1) becomes (3,2,2).
                Vector3 scale = pullInController.m_Transform.localScale;
                scale.x *= Mathf.Abs(this.m_transform.lossyScale.x);
                scale.y *= Mathf.Abs(this.m_transform.lossyScale.y);
                scale.z *= Mathf.Abs(this.m_transform.lossyScale.z);
                pullInController.m_Transform.localScale = scale;


                //删除特效物体
                if (pullInfo.endTime > pullInfo.castingTime)
                {
                    // Only entries with an endTime later than castingTime are registered for
                    // removal. The stored castingTime is the actual current time, not the
                    // configured one.
                    SMBCreatePrefabResoultInfo info = new SMBCreatePrefabResoultInfo();
                    info.gameobject = hitEffectPrefab;
                    info.castingTime = timer;
                    info.endTime = pullInfo.endTime;
                    stateTest.createPrefabResoultInfo.Add(info);
                }

                //隶属关系
                if (pullInfo.parent == Battle.Enum.Space.Self)
                {
                    // With Self parenting the controller keeps its current offset from the base
                    // transform, whether that is the role, the target or a body part.
                    Vector3 offset = pullInController.m_Transform.position - baseTrans.position;
                    pullInController.SetTarget(baseTrans, offset);
                }
                else if (pullInfo.parent == Battle.Enum.Space.Root)
                {
                    // With Root parenting it follows the role's root or the target's root instead
                    // of a body part. A Target base with no target found gets no follow target
                    // here.
                    if (pullInfo.basedUpon == GameObjectBasedUpon.Self)
                    {
                        Vector3 offset = pullInController.m_Transform.position - stateTest.BattleStageObject.m_transform.position;
                        pullInController.SetTarget(stateTest.BattleStageObject.m_transform, offset);
                    }
                    else if (pullInfo.basedUpon == GameObjectBasedUpon.Target && targetTrans != null)
                    {
                        Vector3 offset = pullInController.m_Transform.position - targetTrans.position;
                        pullInController.SetTarget(targetTrans, offset);
                    }
                }

                // Copies the pull behaviour settings from the data entry onto the controller; the
                // child loop below reuses only the target type from it.
                pullInController.setHitLockTarget = pullInfo.hitLockTarget;
                pullInController.setPullInOwner = pullInfo.setPullOwner;
                pullInController.getTargetType = pullInfo.getTargetType;
                pullInController.delayTime = pullInfo.delayTime;
                pullInController.duration = pullInfo.duration;
                pullInController.gravityScale = pullInfo.gravityScale;
                pullInController.stopDistance = pullInfo.stopDistance;
                pullInController.useStopDistance = pullInfo.useStopDistance;
                pullInController.useForceDirY = pullInfo.useForceDirY;
                pullInController.useForceDirection = pullInfo.useForceDirection;
                pullInController.forcePosOffset = pullInfo.forcePosOffset;
                pullInController.pullInForce = pullInfo.pullInForce;
                pullInController.resetForceOndestroy = pullInfo.resetForceOndestroy;
                // While the role is in chaos, qualifying states retarget pulls that hit friends or
                // opponents so they hit both, but never the role itself. Because && binds tighter
                // than ||, a state qualifies if its name does not start with Attack and is not
                // Skill20 or Skill30, or if it is exactly Attack_Shoot or Attack_Shoot1.
                if (m_buffController.isChaos)
                {
                    if (! stateTest.stateName.StartsWith("Attack") 
                        && stateTest.stateName != "Skill20" 
                        && stateTest.stateName != "Skill30" 
                        || (stateTest.stateName == "Attack_Shoot" 
                        || stateTest.stateName == "Attack_Shoot1"))
                    {
                        if ((pullInController.getTargetType & GetTargetType.Friend) != 0 ||
                            (pullInController.getTargetType & GetTargetType.Opponent) != 0)
                        {
                            pullInController.getTargetType |= GetTargetType.Friend;
                            pullInController.getTargetType |= GetTargetType.Opponent;
                            pullInController.getTargetType &= ~GetTargetType.Self;
                        }
                    }
                }

                // The true argument also returns inactive children, and the root controller is
                // part of the result. Every controller in the spawned object is activated and
                // given this role as owner, the current lock targets and the final target type,
                // including any chaos change.
                PullInController[] controllers = pullInController.GetComponentsInChildren<PullInController>(true);
                for (int j = 0; j < controllers.Length; j++)
                {
                    controllers[j].gameObject.SetActive(true);
                    controllers[j].owner = this;
                    controllers[j].LockTarget = LockTargets;
                    controllers[j].getTargetType = pullInController.getTargetType;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the role's own tag for the shared target lookup with the requested type flags.
    /// </summary>
    public override IHit[] GetTargets(GetTargetType type)
    {
        return GetTargets(this, m_tag, type);
    }

    /// <summary>
    /// Picks targets for spawning effects from the type flags. LockTarget returns LockTargets at
    /// once and unsorted. Target takes all found targets. RandomLockTarget reuses the cached
    /// skillLockTargets while it is non-empty, otherwise it picks one found target at random and
    /// caches it. If no relevant flag is set the result is empty. The result is then passed through
    /// SortByDistance.
    /// </summary>
    public override IHit[] GetSpawnTargets(GetTargetType type)
    {
        IHit[] targets;

        if ((type & GetTargetType.LockTarget) != 0)
        {
            return LockTargets;
        }

        targets = GetTargets(type);

        IHit[] targs = new IHit[0];

        if ((type & GetTargetType.Target) != 0)
        {
            targs = targets;
        }

        // This check runs after the Target check, so when both flags are set the random or cached
        // single target replaces the full list.
        if ((type & GetTargetType.RandomLockTarget) != 0)
        {
            if (skillLockTargets != null && skillLockTargets.Length > 0)
            {
                targs = skillLockTargets;
            }
            else if (targets.Length > 0)
            {
                // A new random pick is cached only when targets exist. An empty lookup leaves the
                // cache as it was, so the next call tries again.
                targs = new IHit[] { Util.Random.GetRandom<IHit>(targets) };
                skillLockTargets = targs;
            }
        }
        targs = SortByDistance(targs);
        return targs;
    }

    /// <summary>
    /// Same flag rules as GetSpawnTargets, but the Trigger flag keeps only targets that this
    /// trigger has registered in hitTargets. A caller-supplied array is used instead of a new
    /// lookup. When neither Trigger nor Target is set, the caller's array passes through unchanged.
    /// A null result becomes an empty array before sorting.
    /// </summary>
    public override IHit[] GetHitTargets(IOnTriggerTest trigger, GetTargetType type, IHit[] targets)
    {
        if ((type & GetTargetType.LockTarget) != 0)
        {
            return LockTargets;
        }

        IHit[] targs = targets == null ? GetTargets(type) : targets;

        if ((type & GetTargetType.Trigger) != 0)
        {
            List<IHit> l_targets = new List<IHit>();
            for (int i = 0; i < targs.Length; i++)
            {
                // If the trigger has no hitTargets dictionary, every entry is skipped and the
                // Trigger filter yields an empty array.
                if (trigger.hitTargets == null || targs[i] == null)
                    continue;

                if (trigger.hitTargets.ContainsKey(targs[i]))
                {
                    l_targets.Add(targs[i]);
                }
            }
            targets = l_targets.ToArray();
        }
        else if ((type & GetTargetType.Target) != 0)
        {
            targets = targs;
        }
        // The random pick draws from the unfiltered list targs, not from the trigger-filtered one,
        // so it can choose a target the trigger has not touched.
        if ((type & GetTargetType.RandomLockTarget) != 0)
        {
            if (skillLockTargets != null && skillLockTargets.Length > 0)
            {
                targets = skillLockTargets;
            }
            else
            {
                if (targs.Length > 0)
                {
                    targets = new IHit[] { Util.Random.GetRandom<IHit>(targs) };
                }
                else
                {
                    targets = targs;
                }
                // The cache is written even when the pick is empty. Since an empty cache fails the
                // Length check, the next call draws again rather than sticking to nothing.
                skillLockTargets = targets;
            }
        }

        if (targets == null)
        {
            targets = new IHit[0];
        }

        targets = SortByDistance(targets);
        return targets;
    }

    /// <summary>
    /// Comparison of two hit targets. When x2 is the FindAtkArm's current arm, 1 is returned so x1
    /// is ordered after it. Otherwise targets are ordered by horizontal distance from the role,
    /// nearer first. For example, with the role at x=0, x1 at 3 and x2 at -1, the distances are 3
    /// and 1 and the result is 1, so x2 comes first.
    /// </summary>
    protected override int SortByNearOwner(IHit x1, IHit x2)
    {
        if (findAtkArm != null && x2 == findAtkArm.curArm)
        {
            return 1;
        }
        else
        {
            // If the transform is gone, the x stored at the end of the last OnUpdate is used.
            float xPos = m_transform == null ? xLast : m_transform.position.x;
            float xDis = Mathf.Abs(xPos - x1.m_transform.position.x);
            float xDis2 = Mathf.Abs(xPos - x2.m_transform.position.x);

            if (xDis > xDis2)
            {
                return 1;
            }
            else if (xDis < xDis2)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }


    /// <summary>
    /// Same selection as GetHitTargets, but it filters by the trigger's blockableTargets and always
    /// starts from a new lookup. It returns an empty array when no flag applies, and a random lock
    /// is only cached when the lookup found something.
    /// </summary>
    public override IHit[] GetBlockableTargets(IOnTriggerTest trigger, GetTargetType type)
    {
        IHit[] targets = GetTargets(type);

        IHit[] targs = new IHit[0];

        if ((type & GetTargetType.Trigger) != 0)
        {
            List<IHit> l_targets = new List<IHit>();
            for (int i = 0; i < targets.Length; i++)
            {
                if (trigger.blockableTargets == null || targets[i] == null)
                    continue;

                if (trigger.blockableTargets.ContainsKey(targets[i]))
                {
                    l_targets.Add(targets[i]);
                }
            }
            targs = l_targets.ToArray();
        }
        else if ((type & GetTargetType.Target) != 0)
        {
            targs = targets;
        }

        if ((type & GetTargetType.RandomLockTarget) != 0)
        {
            if (skillLockTargets != null && skillLockTargets.Length > 0)
            {
                targs = skillLockTargets;
            }
            else if (targets.Length > 0)
            {
                targs = new IHit[] { Util.Random.GetRandom<IHit>(targets) };
                skillLockTargets = targs;
            }
        }

        targs = SortByDistance(targs);

        return targs;
    }

    /// <summary>
    /// Adds the LeadManager component only once; later calls keep the existing one. OnChangeAction
    /// and CheckNoOneInViewDis read leader, so this must run before CheckNoOneInViewDis.
    /// </summary>
    protected void InitLead()
    {
        if (leader == null)
        {
            leader = gameObject.AddComponent<LeadManager>();
        }
    }

    /// <summary>
    /// Adds FindAtkArm only once. SortByNearOwner, OnChangeArm-related arm selection and
    /// AtkValidTimeEnd read findAtkArm.
    /// </summary>
    protected void InitFindArm()
    {
        if (findAtkArm == null)
        {
            findAtkArm = gameObject.AddComponent<FindAtkArm>();
        }
    }

    public AIManager aiM { get { return aiManager; } }

    protected AIActionVo nextAiVo { get { return _nextAiVo; } set { _nextAiVo = value; } }

    /// <summary>
    /// Adds AIManager only once. ResetAI and most AI calls use aiManager or aiM without a null
    /// check, so this must run first.
    /// </summary>
    protected void InitAI()
    {
        if (aiManager == null)
        {
            aiManager = gameObject.AddComponent<AIManager>();
        }
    }

    /// <summary>
    /// Reads the role's AI type from its data. For an ATTACK type with NORMAL idle, the role's
    /// handlers are removed from the manager's delegates. For any other combination the manager is
    /// given the type and idle mode, and the delegates are assigned with =, which replaces any
    /// earlier subscribers. Both paths finish with ChangeAI to request the next action.
    /// </summary>
    public virtual void ResetAI()
    {
        AIAtkType type = GameInfo.GetRoleAI(Data);
        if (type == AIAtkType.ATTACK && AIIdle == AIIdleType.NORMAL)
        {
            aiManager.onChangeStatus -= OnChangeAction;
            aiManager.isAttacking -= IsAttacking;
            aiManager.onChangeArm -= OnChangeArm;
        }
        else
        {
            aiManager.SetData(type, AIIdle);
            aiManager.onChangeStatus = OnChangeAction;
            aiManager.isAttacking = IsAttacking;
            aiManager.onChangeArm = OnChangeArm;
        }
        ChangeAI();
    }

    /// <summary>
    /// Lets the manager hold its current action. If it reports the hold as handled, the current
    /// action is dropped so OnUpdate stops acting on it.
    /// </summary>
    public void AiHoldOn()
    {
        aiM.HoldOn();
        if (aiM.isHandleHold)
        {
            curAiCvo = null;
        }
    }

    private void HandleNextAiParam()
    {
        if (nextAiVo == null)
        {
            return;
        }

        IsNextAttack = false;
    }

    /// <summary>
    /// Sends a queued action to the manager. The queue is cleared before the call so the same
    /// action is not sent again on a later frame. OnUpdate only calls this while the role is Idle,
    /// Run or Back.
    /// </summary>
    private void HandleNextAi()
    {
        if (nextAiVo == null)
        {
            return;
        }
        AIActionVo param = nextAiVo;
        nextAiVo = null;
        aiM.Change(param);
    }

    protected void OnChangeArm(IAIRole obj)
    {
        if (obj == null)
        {
            return;
        }
    }

    /// <summary>
    /// 改变动作命令
    /// </summary>
    protected virtual void OnChangeAction(AIChangeVo vo)
    {
        if (!_valid)
        {
            return;
        }
        if (IsDie || IsInDie || IsHurt || IsHurtFly || realIsFreeze || IsStealth || IsSprint)
        {
            return;
        }

        if (!GetStateType(RoleStateType.Control))
        {
            return;
        }

        if (isInStartAnimation)
        {
            return;
        }

        if (allStunTime > 0)
        {
            return;
        }

        if (leader != null && !leader.BefortAction())
        {
            return;
        }

        // A null vo is stored too, which clears the current action without calling the manager.
        curAiCvo = vo;
        if (curAiCvo != null)
        {
            // A new command ends any repeat and any pending retreat distance, and cancels a
            // scheduled OnRandomTimeEnd so a timer from the previous action cannot complete this
            // one.
            isRepeatAi = false;
            disNeedBack = 0;

			CancelAIInvoke();

            // Combo continuation is kept only when the command continues the current attack.
            if (curAiCvo.type != AIChangeType.AttackCur)
            {
                isToComb = false;
            }

            aiM.CaseType(curAiCvo);
        }
    }

    /// <summary>
    /// Runs through Invoke by method name, so CancelInvoke and any Invoke call must use this exact
    /// name. It cancels any other pending call, re-selects the arm for the valid-attack window and
    /// asks the AI for a new action.
    /// </summary>
    private void AtkValidTimeEnd()
    {
        CancelInvoke("AtkValidTimeEnd");
        findAtkArm.FindSelectForAtkValid();
        ChangeAI();
    }

    /// <summary>
    /// Scheduled by name like AtkValidTimeEnd and cancelled by CancelAIInvoke. It reports the
    /// current action as finished so the manager can choose the next one.
    /// </summary>
    protected virtual void OnRandomTimeEnd()
    {
        aiManager.OnCompleteChange(curAiCvo);
    }

    /// <summary>
    /// Ignored while any attack or skill state plays, so movement does not cut into an attack.
    /// Otherwise it turns toward the arm, if there is one, and runs in the facing direction.
    /// </summary>
    public virtual void ToNear()
    {
        if (GameInfo.IsAttack(curretStuts) || GameInfo.IsSkill(curretStuts) || GameInfo.IsAtkInSkill(curretStuts))
        {
            return;
        }

        if (pAarm != null)
        {
            FaceArm();
        }
        Forward();
    }

    /// <summary>
    /// Queues a forward action from the manager. HandleNextAi sends it once the role is Idle, Run
    /// or Back. A pending AtkValidTimeEnd is cancelled.
    /// </summary>
    public void ForwardAI()
    {
        nextAiVo = aiM.forward(1);
        CancelInvoke("AtkValidTimeEnd");
    }

    public virtual void Forward()
    {
        // Speed magnitude comes from speedData and its sign from Face. For example, speedData 3
        // facing left gives speedx -3.
        speedx = Mathf.Abs(speedData) * (Face == "right" ? 1 : -1);
        SetStutus("Run");
    }

    public virtual void Back()
    {
        if (pAarm == null)
        {
            return;
        }

        // Moves away from the arm while the face keeps looking at it. With the arm at x=5 and the
        // role at x=2, speedx is negative and the face is set to right.
        speedx = Mathf.Abs(speedData) * (pAarm.transform.position.x > m_transform.position.x ? -1 : 1);
        SetFace(speedx > 0 ? "left" : "right");
        SetStutus("Back");
    }

    public void BackToAtk()
    {
        // Turns around first, then Forward runs in the new facing direction.
        SetFace(Face == "right" ? "left" : "right");
        Forward();
    }

    public virtual void Stay()
    {
        SetStutus("Idle");
    }

    public virtual void CancelAIInvoke()
    {
        CancelInvoke("OnRandomTimeEnd");
    }

    protected bool IsAttacking()
    {
        return IsAttackAniIng;
    }

    /// <summary>
    /// When isRepeatAi is set, the stored command is sent again through OnChangeAction, which also
    /// clears the repeat flag. Otherwise the manager is asked for a new action. Dead roles are
    /// skipped.
    /// </summary>
    public virtual void ChangeAI()
    {
        if (!IsDie)
        {
            if (isRepeatAi)
            {
                OnChangeAction(curAiCvo);
            }
            else if (aiManager != null)
            {
                aiManager.Change();
            }
        }
    }
    private void CheckNoOneInViewDis()
    {
        // No stay order is issued while the fight is waiting to move to the next stage.
        if (BaseISingleton<FightEndManager>.I.waitToNextFight)
            return;

        // An automatic role with no arm that can still be led and is not already idle is told to
        // stay. leader is read without a null check, so InitLead must already have run.
        if (pAarm == null && aiM.isAuto && leader.isCanLead && curretStuts != "Idle")
        {

            aiM.SetSingleAI(AIChangeType.Stay);
        }
    }

    /// <summary>
    /// Per-frame logic. It refills the hit-recovery bar after a delay, walks the role toward
    /// posArm, runs the main role's input walking, and advances the current AI command, completing
    /// it when its goal is met. It then sends any queued action, updates the camera and keeps the
    /// role inside the scene bounds. xLast is stored last, except when a command completes, because
    /// that path returns early.
    /// </summary>
    protected virtual void OnUpdate()
    {
        // The fight-change system can suspend updates for this role; nothing below runs, including
        // the xLast update.
        if (!BaseISingleton<ChangePlay.FightChangePlay>.I.CanOnUpdate(this))
        {
            return;
        }

        if (_isAfterStartSelet)
        {
            CheckInScene();
            CheckInCamera();
        }

        // While hurt but not being knocked back, repelled or sprinting, the planned movement is
        // cleared so ApplyPhysic adds no walking velocity.
        if (IsHurt && !IsHitBack && !IsRepel && !IsSprint)
        {
            moveVelocity = Vector2.zero;
        }

        //体力回复
        if(hitRecover <= 0)
        {
            // The timer only runs while the bar is empty. Once it reaches hitRecoverT the bar is
            // refilled to its maximum and the timer restarts. For example, with hitRecoverT 3 and
            // 0.02 s frames, the refill comes after 150 frames.
            lastHitRecoverTime += Time.deltaTime;
            //boss怪要单独计算
            if (_data.IsBoss && _data.hitRecoverMax == 0)
            {
                _data.hitRecoverMax = ValueBar.valueMaxHitRecoverInit;
            }


            if (_data.IsBoss && _data.hitRecoverMax == 0)
            {
                _data.hitRecoverMax = 1500;
            }


            // The maximum is read from data every frame, so data changes take effect at the next
            // refill.
            maxHitRecover = _data.hitRecoverMax;
            if (lastHitRecoverTime >= _data.hitRecoverT)
            {
                lastHitRecoverTime = 0;

                hitRecover = maxHitRecover;
                _data.hitRecover = hitRecover;
                if(onChangeHp != null)
                {
                    onChangeHp(_data);//更新目标霸体ui
                }

            }
        }
        // Movement and AI are skipped while launched, dead or hurt. LimitAtkPos, the animation
        // stuck check and the xLast update still run.
        if (!IsHurtFly && !IsDie && !IsHurt)
        {
            // A non-zero posArm is a point to walk to. It is only followed in Idle, Run or Back so
            // it does not interrupt attacks.
            if (!Vector2Extensions.Equals(posArm, 0f, 0f, 0f))
            {
                if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
                {
                    float pos = m_transform.position.x;
                    // Within 0.1 units on x the target point counts as reached, so it is cleared
                    // and the role stands.
                    if (Mathf.Abs(posArm.x - pos) < 0.1)
                    {
                        CancelPosArm();
                        Stand(false);
                    }
                    else
                    {
                        if (!FlagFace(posArm))
                        {
                            if (Face == "right")
                            {
                                SetFace("left");
                            }
                            else
                            {
                                SetFace("right");
                            }
                        }

                        // Far targets beyond sprintDis are reached by sprinting, except in the
                        // teaching flow. Closer ones by running with speedx signed toward posArm.
                        if (Mathf.Abs(posArm.x - pos) > sprintDis && !TeachStepManage.IsTeach())
                        {
                            Sprint(Face);
                        }
                        else
                        {
                            speedx = Mathf.Abs(speedData) * (posArm.x > pos ? 1 : -1);
                            SetStutus("Run");
                        }
                    }
                }
            }
            // Input-driven walking only applies to the main role while it has control. Walking2
            // runs for every role in this branch.
            if (IsMainRole)
            {
                //只有当角色操作时才执行
                if (GetStateType(RoleStateType.Control))
                {
                    Walking();
                }
            }
            Walking2();

            CheckNoOneInViewDis();
            if (curAiCvo != null)
            {
                // When set, the current command's goal is met. The manager is told and the rest of
                // the frame is skipped.
                bool needCompleteCur = false;
                switch (curAiCvo.type)
                {
                    case AIChangeType.Attack:
                    case AIChangeType.AttackCur:
                        // Attack commands are sent again each frame until the role is idle and not
                        // already set to attack or floating, so an attack that could not start is
                        // retried.
                        if (!IsASetAttack && curretStuts == "Idle" && !useBuoyantForce)
                        {
                            OnChangeAction(curAiCvo);
                        }
                        break;
                    case AIChangeType.Back:
                        break;
                    case AIChangeType.Stay:
                        break;
                    case AIChangeType.ToNear:
                        // With a retreat distance set, the command ends once the role has moved
                        // farther than disNeedBack from xForNeedBack. It also ends when x has not
                        // changed since last frame, meaning the role is blocked.
                        if (disNeedBack != 0)
                        {
                            if (Mathf.Abs(m_transform.position.x - xForNeedBack) > disNeedBack || xLast == m_transform.position.x)
                            {
                                disNeedBack = 0;
                                if (aiManager != null)
                                {
                                    aiManager.OnCompleteChange(curAiCvo);
                                }
                            }
                        }
                        else if (pAarm != null)
                        {
                            // In attack range, the approach is finished as long as the role is
                            // only idling or moving. Out of range, an idle role starts running.
                            if (FlagAttack(pAarm))
                            {
                                if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
                                {
                                    needCompleteCur = true;
                                }
                            }
                            else
                            {
                                if (curretStuts == "Idle")
                                {
                                    Forward();
                                }
                                else if (curretStuts == "Run")
                                {
                                    if (pAarm != null)
                                    {
                                        // A negative product means speedx points away from the
                                        // arm. For example, arm at x=10, role at x=4 and speedx -3
                                        // give 6 × -3 = -18, so ToNear turns the role around.
                                        if ((pAarm.transform.position.x - m_transform.position.x) * speedx < 0)
                                        {
                                            ToNear();
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case AIChangeType.Wait:
                        if (pAarm != null)
                        {
                            // Wait only ends once the arm comes into attack range while the role
                            // is idle or moving.
                            if (FlagAttack(pAarm))
                            {
                                if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
                                {
                                    needCompleteCur = true;
                                }
                            }
                        }
                        break;
                    case AIChangeType.Combo:
                        // Combo steps are sent again whenever the role returns to Idle.
                        if (curretStuts == "Idle")
                        {
                            OnChangeAction(curAiCvo);
                        }
                        break;
                    case AIChangeType.Sprint:
                        break;
                    case AIChangeType.Forward:
                        break;
                }
                if (needCompleteCur)
                {
                    aiManager.OnCompleteChange(curAiCvo);
                    return;
                }
            }

            // Queued actions are only released in movement states so they do not cut into attacks
            // or hit reactions.
            if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
            {
                HandleNextAi();
            }

            if (cameraManager != null && _isAfterStartSelet && !GameInfo.isFightEnd)
            {
                cameraManager.UpdateOnRole(this);
            }

            // cameraManager is read without a null check here and below, unlike the guarded
            // UpdateOnRole call above.
            if (_targetInCamera)
            {
                cameraManager.SetPosLimitInBorder(m_transform);
            }

            // Past the scene's left edge, the role is moved back to last frame's x only if it
            // moved further left. Movement back toward the scene is allowed.
            if (cameraManager.leftXScene > m_transform.position.x)
            {
                if (m_transform.position.x < xLast)
                {
                    Vector3 pos = m_transform.position;
                    pos.x = xLast;
                    m_transform.position = pos;
                }
            }

            // Same rule for the right edge: only further outward movement is undone.
            if (cameraManager.rightXScene < m_transform.position.x)
            {
                if (m_transform.position.x > xLast)
                {
                    Vector3 pos = m_transform.position;
                    pos.x = xLast;
                    m_transform.position = pos;
                }
            }
        }

        // Runs even while hurt or dead, so an attack or skill that carried the role outside the
        // scene is clamped.
        LimitAtkPos();

        if (checkRoleAnimation != null)
            checkRoleAnimation.CheckAnmationStuck();

        // Stored for the next frame's stuck check, edge clamping and distance sorting.
        xLast = m_transform.position.x;
    }

    /// <summary>
    /// Only while an attack or skill plays and the role is outside the scene, its x is set exactly
    /// to the nearest scene border.
    /// </summary>
    private void LimitAtkPos()
    {
        if (!cameraManager.IsInScene(m_transform))
        {
            if (GameInfo.IsAttack(curretStuts) || GameInfo.IsSkill(curretStuts))
            {
                Vector3 pos = m_transform.position;
                if (pos.x < cameraManager.leftXScene)
                {
                    pos.x = cameraManager.leftXScene;
                }
                else if (pos.x > cameraManager.rightXScene)
                {
                    pos.x = cameraManager.rightXScene;
                }
                m_transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Physics step. It sets gravity, turns the planned movement into a velocity change, applies
    /// push and accumulated forces from CalculateAcceleration, and stops motion into a reached
    /// camera border. It then chooses the fall, landing and knockback-to-fall animations from the
    /// vertical velocity, ground contact and the progress of the current clip.
    /// </summary>
    public virtual void ApplyPhysic()
    {
        m_rigidbody2d.gravityScale = gravityScale; //根据重量设置

        // Reset each step, so a pull-in gravity change only lasts for the step that sets it.
        pullInGravityScale = 1;
        Vector2 move = moveVelocity;
        // Outside Run, Back and Rush, planned movement is dropped in two cases: Attack5 for a
        // career other than 2, or any role without IsMoveArrow whose career is not 1.
        if (curretStuts != "Run" && curretStuts != "Back" && curretStuts != "Rush")
        {
            bool clear = false;

            if(curretStuts == "Attack5" && career != 2)
            {
                clear = true;
            }
            if(!clear && !IsMoveArrow && career != 1)
            {
                clear = true;
            }
            if(clear)
            {
                move = Vector2.zero;
            }
           
        }
        // Walking velocity is only added when the role is free to move: not frozen, stunned,
        // attacking, using a skill or sprinting, and with a non-zero move.
        if (!realIsFreeze && allStunTime <= 0 && !IsInSkillAndAttack() && !IsSprint && !Mathf.Approximately(move.magnitude, 0))
        {
            // Pooled Force objects are taken and returned within the same block, so none stays
            // alive past this step.
            Force flatMove = Force.Allocate();
            flatMove.Type = ForceMode.VelocityChange;
            // When the move points against the current x velocity, the full move is applied as a
            // velocity change so the turn is immediate.
            if (move.x > 0 && m_rigidbody2d.velocity.x < 0 || move.x < 0 && m_rigidbody2d.velocity.x > 0)
            {
                flatMove.Value = move;
            }
            else
            {
                // Otherwise only the gap to the target speed is added, ignoring vertical velocity.
                // For example, move (5,0) with x velocity 3 adds (2,0), and with x velocity 8 adds
                // (-3,0).
                Vector2 dif = (move - new Vector2(m_rigidbody2d.velocity.x, 0));
                dif = dif.magnitude > move.magnitude ? move : dif;

                flatMove.Value = dif;
            }
            ApplyForce(flatMove, false, false);
            Force.Release(flatMove);
        }
        Vector3 horizontalForce = Vector3.zero;
        Vector3 verticalForce = Vector3.zero;
        Vector3 velocityForce = Vector3.zero;

        // The active push force is added again on each step until it expires below.
        if (pushForce != null)
        {
            mAppliedForces.Add(pushForce);
        }

        // Velocity from the accumulated forces is added directly, horizontal force as an impulse
        // and vertical force as a continuous force. realCannotAddForce skips all three.
        CalculateAcceleration(out verticalForce, out horizontalForce, out velocityForce);
        Vector2 horizntal = new Vector2(horizontalForce.x, horizontalForce.y);
        Vector2 vertical = new Vector2(verticalForce.x, verticalForce.y);
        Vector2 velocity = new Vector2(velocityForce.x, velocityForce.y);

        if (!realCannotAddForce)
        {
            m_rigidbody2d.velocity += velocity;
            m_rigidbody2d.AddForce(horizntal, ForceMode2D.Impulse);
            m_rigidbody2d.AddForce(vertical, ForceMode2D.Force);
        }

        // Horizontal speed toward a camera border the role has already reached is cancelled, so
        // the role cannot leave the camera view.
        if ((m_rigidbody2d.velocity.x > 0 && reachCameraBorderR) || (m_rigidbody2d.velocity.x < 0 && reachCameraBorderL))
        {
            m_rigidbody2d.velocity = new Vector2(0, m_rigidbody2d.velocity.y);
        }

        if (pushForce != null)
        {
            // The push expires once StartTime + Duration has passed.
            if ((pushForce.StartTime + pushForce.Duration) <= Time.time)
            {
                pushForce = null;
            }
        }

        ApplyTargetPush();

        // The set of targets pushed during this fixed step is emptied after ApplyTargetPush, so
        // each step starts with an empty set.
        pushForceTargetOnThisFixedUpdate1.Clear();

        // When animations are locked, the forces are still applied but no fall or landing
        // animation is chosen.
        if (realCannotChangeAnim)
        {
            return;
        }

        if (horizntal.y != 0 || vertical.y != 0 || velocity.y != 0)
        {
            // Any vertical force recomputes the expected air time from the current vertical speed.
            // verticalTotalForce is vertical speed × air time, and a non-zero value later marks
            // the role as having been launched.
            float surplusTime = 0f;
            airTime = GetAirTimeByVelocity(m_rigidbody2d.velocity.y, Physics2D.gravity.y, m_rig_gravityScale, out surplusTime);
            verticalTotalForce = m_rigidbody2d.velocity.y * airTime;
        }

        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        // PositiveInfinity means a fall clip has just been requested. Once the animator is in it,
        // its speed is set so the clip lasts the remaining air time. For example, a 0.5 s clip at
        // animator speed 1 with 0.25 s of air time gets speed 2.
        if (currentFallAnimationSpeed == float.PositiveInfinity)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentAirAnimation))
            {
                float surplusTime = 0f;
                airTime = GetAirTimeByVelocity(m_rigidbody2d.velocity.y, Physics2D.gravity.y, m_rig_gravityScale, out surplusTime);
                if (airTime > 0)
                {
                    currentFallAnimationSpeed = (state.length * animator.speed) / (airTime > 0 ? airTime : 0.025f);
                    SetAnimationSpeed(currentFallAnimationSpeed);
                    state = animator.GetCurrentAnimatorStateInfo(0);
                }
                else
                {
                    currentFallAnimationSpeed = 1f;
                }
                checkAirAnimation = false;
            }
        }

        // While lying down no new air or landing animation is chosen.
        if (currentState == PossibleStates.Down)
        {
            return;
        }

        string action = string.Empty;

        if (isInGround && currentState != PossibleStates.Down)
        {
            bool cAAFall = (currentAirAnimation == "Fall1" || currentAirAnimation == "Fall2" || currentAirAnimation == "Fall3");
            if (!doHitAnimation)
            {
                // Because && binds tighter than ||, this is true when the role was launched
                // (verticalTotalForce non-zero), or when it is in a Fall clip or falling and the
                // clip is at least 99% done.
                if (verticalTotalForce != 0 || ((cAAFall && state.IsName(currentAirAnimation)) || isFall) && state.normalizedTime >= 0.99f)
                {
                    // Landing only counts once the role is no longer rising. The small tolerance
                    // allows for rounding in the physics velocity.
                    if (m_rigidbody2d.velocity.y <= 0.0001f)
                    {
                        if (!cAAFall && isFall)
                        {
                            //如果在下落中,但动作不属于下落动作列表,说明被残留的bullet又给打出一个动作来
                            currentAirAnimation = curretStuts;
                            Debug.LogError("反馈给阿明，出现这行并且怪物消失了，代表死亡不消失问题已经修正完毕。");
                        }
                        currentFallAnimationSpeed = 1f;
                        checkAirAnimation = false;
                        verticalTotalForce = 0;
                        airTime = 0;

                        // Fall1 lands with FallDown1. Fall2 and Fall3 both land with FallDown2.
                        // Any other air animation changes the state to Down without a new clip.
                        if (currentAirAnimation == "Fall1")
                        {
                            action = "FallDown1";
                        }
                        else if (currentAirAnimation == "Fall2")
                        {
                            action = "FallDown2";
                        }
                        else if (currentAirAnimation == "Fall3")
                        {
                            action = "FallDown2";
                        }
                        currentState = Battle.Enum.PossibleStates.Down;
                        // Down stun lasts half a second plus two fixed steps; with a 0.02 s step
                        // that is 0.54 s.
                        stunTime2 = 0.5f + Time.fixedDeltaTime * 2;
                        if (!String.IsNullOrEmpty(action) && !state.IsName(action))
                        {
                            SetStatusNow(action);
                            currentAirAnimation = action;
                            checkAirAnimation = true;
                        }
                        return;
                    }
                }

            }

            // On the ground, a finished KnockBack clip turns into the matching Fall clip unless a
            // hit animation is still in progress. The infinity marker then makes the next step fit
            // the fall clip's speed to the air time.
            if (!String.IsNullOrEmpty(currentHitAnimation) && state.normalizedTime >= 0.99f && state.IsName(currentHitAnimation))
            {
                if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockBack3")
                {

                    if (!doHitAnimation)
                    {
                        if (currentHitAnimation == "KnockBack1")
                        {
                            action = "Fall1";
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            action = "Fall2";
                        }
                        else if (currentHitAnimation == "KnockBack3")
                        {
                            action = "Fall3";
                        }
                    }

                    if (!String.IsNullOrEmpty(action) && !state.IsName(action))
                    {
                        SetStatusNow(action);
                        currentFallAnimationSpeed = float.PositiveInfinity;
                        checkAirAnimation = true;
                        currentAirAnimation = action;
                    }
                }
            }
        }
        else if (m_rigidbody2d.velocity.y > 0 || !isInGround)
        {
            // In the air, a finished KnockBack or AirHit clip turns into the matching Fall clip
            // once the role starts descending. Any other hit clip leaves the animation as it is.
            if (!String.IsNullOrEmpty(currentHitAnimation))
            {
                if(!doHitAnimation)
                {
                    if(state.normalizedTime >= 0.99f)
                    {
                        if(m_rigidbody2d.velocity.y <=0)
                        {
                            if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "AirHit1")
                            {
                                action = "Fall1";
                            }
                            else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "AirHit2")
                            {
                                action = "Fall2";
                            }
                            else if (currentHitAnimation == "KnockBack3" || currentHitAnimation == "AirHit3")
                            {
                                action = "Fall3";
                            }
                        }
                    }
                }
            }
            if(!String.IsNullOrEmpty(action) && !state.IsName(action))
            {
                SetStatusNow(action);
                currentFallAnimationSpeed = float.PositiveInfinity;
                checkAirAnimation = true;
                currentAirAnimation = action;
            }
        }
    }
}
