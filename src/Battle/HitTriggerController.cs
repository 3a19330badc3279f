/*
 * A trigger volume that hands its Hit to whatever it touches. CheckHit asks the owner for targets
 * touched by this trigger, narrowed to LockTarget when that is set. It applies GetHit, GetBuff or
 * GetHelp to each target not yet in hitDone. On success it marks the state data as hit and
 * notifies the owner. Update destroys the trigger once the Hit ends. For a trigger with a
 * duration, Update re-checks every frame and clears hitDone each time the duration elapses, so
 * targets can be struck again. LateUpdate keeps the trigger pinned to an optional followed
 * transform.
 */
using System.Collections.Generic;
using UnityEngine;
using Battle.Enum;
using Battle.SObject;

namespace Battle
{
    /// <summary>
    /// 攻击判定框：收集碰到的受击框，在判定时间内把 Hit 交给目标
    /// </summary>
    public class HitTriggerController : TriggerTestController
    {
        public StateTestHit_SObject data;
        public IHit[] LockTarget = new IHit[0];
        public HitTriggerInfo hitTriggerInfo;
        public IHit owner;
        public Hit hit;

        private Transform target;
        private Vector3 targetOffset;
        private float hitTime;
        /// <summary>
        /// Targets already struck in the current interval. It is cleared on each duration tick and
        /// on disable, so a target is hit at most once per interval.
        /// </summary>
        private HashSet<IHit> hitDone = new HashSet<IHit>();

        public bool isChaos { get { return hit != null && hit.isChaos; } }

        void OnEnable()
        {
            // Each enable starts a fresh interval timer.
            hitTime = 0;
        }

        public void SetTarget(Transform tf, Vector3 offset)
        {
            target = tf;
            targetOffset = offset;
        }

        void LateUpdate()
        {
            // Runs in LateUpdate so the trigger follows the target after that frame's movement.
            if (target != null)
                m_Transform.position = target.position + targetOffset;
        }

        void Update()
        {
            // 所属 Hit 结束（判定窗口已过或动作已退出）后，留在场上的判定框随之销毁
            if (hit != null && hit.doEnd)
            {
                Destroy(gameObject);
                return;
            }
            // 持续型判定框按 duration 间隔反复判定
            if (hitTriggerInfo == null || hitTriggerInfo.duration <= 0 || hit == null || hit.disabled)
                return;
            hitTime += Time.deltaTime;
            // For example, with duration 0.5 hitDone empties every half second, so a target that
            // stays inside takes about two hits per second.
            if (hitTime >= hitTriggerInfo.duration)
            {
                hitTime = 0;
                hitDone.Clear();
            }
            CheckHit(data);
        }

        public void CheckHit(StateTestHit_SObject hitData)
        {
            if (owner == null || hit == null || !gameObject.activeInHierarchy)
                return;
            BattleStageObject from = owner as BattleStageObject;
            if (from == null || from.IsDie)
                return;
            // An empty LockTarget is passed as null, leaving target selection entirely to the
            // owner.
            IHit[] targets = owner.GetHitTargets(this, hit.getTargetType, LockTarget != null && LockTarget.Length > 0 ? LockTarget : null);
            for (int i = 0; i < targets.Length; i++)
            {
                IHit t = targets[i];
                if (t == null || t == owner || hitDone.Contains(t) || !t.canSelected)
                    continue;
                // Recorded before the call, so even a hit that fails isn't retried within this
                // interval.
                hitDone.Add(t);
                GetHitResult result;
                if (hit.hitType == HitType.Help)
                    result = t.GetHelp(from, hit, m_Transform.position, m_Transform.rotation);
                else if (hit.hitType == HitType.Buff)
                    result = t.GetBuff(from, hit, m_Transform.position, m_Transform.rotation);
                else
                    result = t.GetHit(from, hit, m_Transform.position, m_Transform.rotation);
                if (result != null && result.isHit)
                {
                    if (hitData != null)
                        hitData.isHit = true;
                    from.OnHitInArm(hit);
                }
            }
        }

        void OnDisable()
        {
            _hitTargets.Clear();
            hitDone.Clear();
        }
    }
}
