/*
 * Holds the per-instance state that EffectManager drives. Play resets the state on each reuse.
 * Update then moves the effect to its follow target, adds frame time multiplied by TimeScale to
 * its age, and returns it to the pool once the age reaches lifeTime, or destroys it if no pool
 * exists. Play resets the target, the checkLoop flag, the limit and the time scale, but it leaves
 * lifeTime at its last value.
 */
using System;
using UnityEngine;

namespace Effect
{
    /// <summary>
    /// 特效实例：寿命、跟随目标、时间缩放，寿命到后回池
    /// </summary>
    public class EffectController : MonoBehaviour
    {
        public bool UseLimit = true;
        public float lifeTime = 2f;
        private float liveTime;
        private bool checkLoop;
        private Transform target;
        private Vector3 targetOffset;

        public bool UnScaleTime { get; private set; }
        public float TimeScale { get; private set; }

        public Transform m_Transform { get; private set; }

        void Awake()
        {
            // Cached here. EffectManager activates the object before calling Play, so Awake has
            // already run by then.
            m_Transform = transform;
            TimeScale = 1f;
        }

        public void Play()
        {
            liveTime = 0;
            UseLimit = true;
            checkLoop = false;
            target = null;
            SetUnScaleTime(false, 1f);
        }

        /// <summary>
        /// 小于 0 不自动回收
        /// </summary>
        public void SetLifeTime(float time)
        {
            lifeTime = time;
            liveTime = 0;
            // Example: SetLifeTime(-1) turns off recycling, and SetLifeTime(0) recycles the effect
            // on the next Update.
            UseLimit = time >= 0;
        }

        public void SetCheckLoop(bool check)
        {
            checkLoop = check;
        }

        public void SetTarget(Transform tf, Vector3 offset)
        {
            target = tf;
            targetOffset = offset;
            if (target != null)
                m_Transform.position = target.position + targetOffset;
        }

        public void SetUnScaleTime(bool unScale, float speed)
        {
            UnScaleTime = unScale;
            TimeScale = speed;
            ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particles.Length; i++)
            {
                // The particles run at the same speed factor that is used to age the effect.
                particles[i].playbackSpeed = speed;
            }
        }

        public void SetParticleScale(Vector3 scale, float size)
        {
            m_Transform.localScale = scale;
        }

        public bool IsPlaying()
        {
            // An effect without a limit counts as playing for as long as it is active.
            return gameObject.activeSelf && (!UseLimit || liveTime < lifeTime);
        }

        public void WalkChildren(GameObject obj, Action<GameObject> action)
        {
            action(obj);
            foreach (Transform child in obj.transform)
            {
                WalkChildren(child.gameObject, action);
            }
        }

        void Update()
        {
            // With checkLoop on, losing the follow target, or never having one, recycles the
            // effect at once.
            if (checkLoop && target == null)
            {
                Recycle();
                return;
            }
            if (target != null)
                m_Transform.position = target.position + targetOffset;
            // Example: with TimeScale 0.5 and 0.02 s frames the effect ages 0.01 s per frame, so a
            // 2 s lifeTime lasts 4 s.
            liveTime += UnScaleTime ? Time.unscaledDeltaTime * TimeScale : Time.deltaTime * TimeScale;
            if (UseLimit && liveTime >= lifeTime)
                Recycle();
        }

        private void Recycle()
        {
            if (BaseISingleton<EffectManager>.IsValid())
                BaseISingleton<EffectManager>.I.DestroyEffect(gameObject);
            else
                Destroy(gameObject);
        }
    }
}
