using System.Collections.Generic;
using com.ootii.Physics;
using Battle.Enum;
using UnityEngine;
using Space = Battle.Enum.Space;

namespace Battle
{
    /// <summary>
    /// 飞行道具：按 Projectile 配置移动、判定命中、到时/到距离/落地/打满次数后销毁
    /// </summary>
    public class ProjectileController : TriggerTestController
    {
        public Projectile originalPData;
        public Projectile pData;
        public IHit owner;
        public IHit[] targetsIHit = new IHit[0];
        public IHit moveToTarget;
        public Vector3 moveToPosition;

        private Hit hit;
        private float lifeTime;
        private float moveDistance;
        private int allHits;
        private Vector3 velocity;
        private Dictionary<IHit, int> hitCount = new Dictionary<IHit, int>();
        private Dictionary<IHit, float> lastHitTime = new Dictionary<IHit, float>();
        private bool isOver;

        /// <summary>
        /// owner、pData 等赋值后调用
        /// </summary>
        public void Initialize()
        {
            if (m_Transform == null)
                m_Transform = transform;
            hit = ToHit(pData);
            lifeTime = 0;
            moveDistance = 0;
            allHits = 0;
            isOver = false;
            hitCount.Clear();
            lastHitTime.Clear();
            // 速度按朝向（x 缩放的正负）翻转
            velocity = pData.speed;
            if (m_Transform.lossyScale.x < 0)
                velocity.x = -velocity.x;
            if (pData.rotationSpace == Space.Self)
                velocity = m_Transform.rotation * velocity;
        }

        private static Hit ToHit(Projectile p)
        {
            Hit h = new Hit();
            h.id = p.id;
            h.hitType = p.hitType;
            h.getTargetType = p.getTargetType;
            h.isChaos = p.isChaos;
            h.hitStrength = p.hitStrength;
            h.hitAnimation = p.hitAnimation;
            h.hitEffects = p.hitEffects;
            h.overrideHitEffects = p.overrideHitEffects;
            h.pushForce = p.pushForce;
            h.resetPreviousXPush = p.resetPreviousXPush;
            h.resetPreviousYPush = p.resetPreviousYPush;
            h.resetPreviousZPush = p.resetPreviousZPush;
            h.isAirForce = p.isAirForce;
            h.buffId = p.buffId;
            return h;
        }

        private float SpaceBetweenHits
        {
            get
            {
                switch (pData.spaceBetweenHits)
                {
                    case Sizes.Small: return 0.15f;
                    case Sizes.Medium: return 0.3f;
                    case Sizes.High: return 0.5f;
                    case Sizes.Custom: return pData.customSpaceBetweenHits;
                }
                return 0;
            }
        }

        void FixedUpdate()
        {
            if (pData == null || isOver)
                return;
            float dt = Time.fixedDeltaTime;
            lifeTime += dt;
            if (lifeTime >= pData.delayPhysics)
                Move(dt);
            CheckHit();
            if (isOver)
                return;
            if (pData.duration > 0 && lifeTime >= pData.duration)
                Over(false);
            else if (pData.distance > 0 && moveDistance >= pData.distance)
                Over(false);
        }

        private void Move(float dt)
        {
            Vector3 pos = m_Transform.position;
            Vector3 next;
            float speed = pData.speed.magnitude;
            if (moveToTarget != null && !moveToTarget.IsDie && moveToTarget.m_transform != null)
            {
                next = Vector3.MoveTowards(pos, moveToTarget.ActorCenter, speed * dt);
            }
            else if (pData.moveToPosition)
            {
                next = Vector3.MoveTowards(pos, moveToPosition, speed * dt);
            }
            else
            {
                if (!pData.ignoreGravity)
                    velocity += (Vector3)Physics2D.gravity * dt;
                next = pos + velocity * dt;
            }
            if (pData.rotateBySpeed && next != pos)
            {
                Vector3 dir = next - pos;
                float angle = Mathf.Atan2(dir.y, Mathf.Abs(dir.x)) * Mathf.Rad2Deg;
                float cur = m_Transform.eulerAngles.z;
                float delta = Mathf.Repeat((dir.x < 0 ? -angle : angle) - cur + 180f, 360f) - 180f;
                float z = cur + Mathf.Clamp(delta, -pData.angleSpeed * dt, pData.angleSpeed * dt);
                m_Transform.rotation = Quaternion.Euler(0, 0, z);
            }
            moveDistance += Vector3.Distance(pos, next);
            if (!pData.overgoGround && next.y < AppearManager.POS_Y)
                next.y = AppearManager.POS_Y;
            m_Transform.position = next;
            if (next.y <= AppearManager.POS_Y && (velocity.y < 0 || pData.moveToPosition))
            {
                Effect(pData.hitGroundPrefabVo);
                if (pData.destroyOnHitGround)
                    Over(false);
            }
        }

        private void CheckHit()
        {
            BattleStageObject from = owner as BattleStageObject;
            if (from == null || from.IsDie || hit == null)
                return;
            IHit[] lockTargets = pData.lockFirstTarget && targetsIHit != null && targetsIHit.Length > 0 ? targetsIHit : null;
            if (pData.lockHitOwner)
                lockTargets = owner.LockTargets;
            IHit[] targets = owner.GetHitTargets(this, hit.getTargetType, lockTargets);
            int maxHits = pData.continuousHit ? Mathf.Max(1, pData.totalHits) : 1;
            for (int i = 0; i < targets.Length && !isOver; i++)
            {
                IHit t = targets[i];
                if (t == null || t == owner || !t.canSelected)
                    continue;
                int count;
                hitCount.TryGetValue(t, out count);
                if (count >= maxHits)
                    continue;
                float last;
                if (count > 0 && lastHitTime.TryGetValue(t, out last) && lifeTime - last < SpaceBetweenHits)
                    continue;
                hitCount[t] = count + 1;
                lastHitTime[t] = lifeTime;
                GetHitResult result;
                if (hit.hitType == HitType.Help)
                    result = t.GetHelp(from, hit, m_Transform.position, m_Transform.rotation);
                else if (hit.hitType == HitType.Buff)
                    result = t.GetBuff(from, hit, m_Transform.position, m_Transform.rotation);
                else
                    result = t.GetHit(from, hit, m_Transform.position, m_Transform.rotation);
                if (result != null && result.isHit)
                {
                    from.OnHitInArm(hit);
                    allHits++;
                    if (!pData.continuousHit || pData.destroyOnHitOver && allHits >= Mathf.Max(1, pData.totalAllHits))
                        Over(true);
                }
            }
        }

        private void Effect(EffGobj vo)
        {
            if (vo == null || !vo.hasData)
                return;
            BaseISingleton<global::Effect.EffectManager>.I.RegisterAssetPool(vo);
            var e = EffManagers.Create2dEffect(vo.id, m_Transform, m_Transform.position, m_Transform.rotation, true);
            if (e != null && pData.impactDuration > 0)
                e.SetLifeTime(pData.impactDuration);
        }

        private void Over(bool isImpact)
        {
            if (isOver)
                return;
            isOver = true;
            if (isImpact)
                Effect(pData.impactPrefabVo);
            Destroy(gameObject);
        }
    }
}
