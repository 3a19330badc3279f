/*
 * Serializable settings for one hit effect, edited per Hit. freezingTime defaults to 0.2 seconds,
 * and the effect anchors to the body centre unless changed.
 */
using System;
using UnityEngine;
using Battle.Enum;

namespace Battle.Commom
{
    /// <summary>
    /// 受击特效：粒子、挂点、偏移、硬直时间、音效
    /// </summary>
    [Serializable]
    public class HitEffectOptions
    {
        public EffGobj hitParticleVo = new EffGobj();
        public EffectBodyBones effectbasedUpon = EffectBodyBones.Center;
        public Vector3 effectOffset;
        public float freezingTime = 0.2f;
        public int layer;
        public float duration;
        public string hitSoundKey;
    }
}
