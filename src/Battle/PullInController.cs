using System.Collections.Generic;
using com.ootii.Physics;
using Battle.Enum;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 吸附：delayTime 后的 duration 内把范围内的目标拉向自己
    /// </summary>
    public class PullInController : TriggerTestController
    {
        public IHit owner;
        public IHit[] LockTarget = new IHit[0];
        public GetTargetType getTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Target;
        public bool setHitLockTarget;
        public bool setPullInOwner;
        public float delayTime;
        public float duration = 0.02f;
        public float gravityScale = 1f;
        public float stopDistance = 0.1f;
        public bool useStopDistance = true;
        public bool useForceDirY;
        public bool useForceDirection;
        public Vector3 forcePosOffset;
        public Force pullInForce = new Force();
        public bool resetForceOndestroy;

        private Transform target;
        private Vector3 targetOffset;
        private float time;
        private List<BattleStageObject> pulled = new List<BattleStageObject>();

        void OnEnable()
        {
            time = 0;
        }

        public void SetTarget(Transform tf, Vector3 offset)
        {
            target = tf;
            targetOffset = offset;
        }

        void LateUpdate()
        {
            if (target != null)
                m_Transform.position = target.position + targetOffset;
        }

        void FixedUpdate()
        {
            time += Time.fixedDeltaTime;
            if (owner == null || time < delayTime)
                return;
            if (time > delayTime + duration)
            {
                EndPull();
                return;
            }
            IHit[] targets = owner.GetHitTargets(this, getTargetType, setHitLockTarget && LockTarget != null && LockTarget.Length > 0 ? LockTarget : null);
            Vector3 center = m_Transform.position + m_Transform.TransformVector(forcePosOffset);
            for (int i = 0; i < targets.Length; i++)
            {
                BattleStageObject t = targets[i] as BattleStageObject;
                if (t == null || targets[i] == owner || t.IsDie || !t.canSelected)
                    continue;
                Vector3 dir = center - t.m_transform.position;
                if (!useForceDirY)
                    dir.y = 0;
                if (useStopDistance && dir.magnitude <= stopDistance)
                    continue;
                Force force = Force.Allocate();
                force.Type = pullInForce.Type;
                force.Duration = pullInForce.Duration;
                if (useForceDirection)
                    force.Value = new Vector3(Mathf.Abs(pullInForce.Value.x) * Mathf.Sign(dir.x), useForceDirY ? pullInForce.Value.y : 0, 0);
                else
                    force.Value = dir.normalized * pullInForce.Value.magnitude;
                t.pullInGravityScale = gravityScale;
                t.ApplyForce(force, true, useForceDirY, false);
                Force.Release(force);
                if (!pulled.Contains(t))
                    pulled.Add(t);
            }
            if (setPullInOwner && pulled.Count > 0)
                owner.LockTargets = pulled.ToArray();
        }

        private void EndPull()
        {
            for (int i = 0; i < pulled.Count; i++)
            {
                BattleStageObject t = pulled[i];
                if (t == null)
                    continue;
                t.pullInGravityScale = 1;
                if (resetForceOndestroy && t.m_rigidbody2d != null)
                    t.m_rigidbody2d.velocity = Vector2.zero;
            }
            pulled.Clear();
        }

        void OnDisable()
        {
            EndPull();
            _hitTargets.Clear();
        }
    }
}
