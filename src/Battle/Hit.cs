/*
 * Serializable settings for one attack inside an action: targeting, active window, strength,
 * animation, effects, camera shake, push force and an optional buff id. HitTriggerController reads
 * hitType to choose between GetHit, GetBuff and GetHelp. It destroys its trigger as soon as doEnd
 * is set.
 */
using System;
using Battle.Enum;
using com.ootii.Physics;

namespace Battle
{
    /// <summary>
    /// 动作里的一段攻击判定
    /// </summary>
    [Serializable]
    public class Hit
    {
        public string id;
        public HitType hitType = HitType.Damage;
        /// <summary>
        /// Defaults to opponents touched by a trigger; the value is a combination of flags.
        /// </summary>
        public GetTargetType getTargetType = GetTargetType.Opponent | GetTargetType.Trigger;
        public HitTriggerInfo[] hitTriggers = new HitTriggerInfo[0];
        public float activeTimeBegin;
        public float activeTimeEnd = 1f;
        public bool disabled;
        public bool doEnd;
        public bool isChaos;
        public HitStrengh hitStrength = HitStrengh.Light;
        public HitAnimation hitAnimation = HitAnimation.General;
        public Battle.Commom.HitEffectOptions[] hitEffects = new Battle.Commom.HitEffectOptions[0];
        public bool overrideHitEffects;
        public ShakeType hitShakeType = ShakeType.None;
        public float shakeDensity;
        public float shakeTime;
        public Force pushForce = new Force();
        public bool resetPreviousXPush;
        public bool resetPreviousYPush;
        public bool resetPreviousZPush;
        public bool isAirForce;
        /// <summary>
        /// Carried along with the hit; which buff it names is resolved by whoever receives the Hit.
        /// </summary>
        public string buffId;
    }
}
