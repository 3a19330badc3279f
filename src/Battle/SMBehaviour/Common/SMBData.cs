/*
 * Two serializable settings classes for state behaviours: a timed slow-motion window and a timed
 * force. Their auto-properties casted, castedEnd and castedBlackEffect are not serialized by
 * Unity, so they start false on each loaded instance and act as per-run flags.
 */
namespace Battle.SMBehaviour.Common
{
    using UnityEngine;
    using Battle.Enum;
    using System;

    [Serializable]
    public class StateTestFixedMirrorInfo
    {
        public float activeTimeBegin;
        public float activeTimeEnd;

        public float animatorSpeed = 1f;
        /// <summary>
        /// A near-zero default.
        /// </summary>
        public float fixedMirrorSpeed = 0.0001f;

        public float delay;
        public float duration;
        public bool fixedOwnerEffect;
        public float effectSpeed = 1f;
        public bool showSkillEffect = true;

        public bool showBlackEffect;
        public GetTargetType hideType = GetTargetType.Friend;

        public bool casted { get; set; }
        public bool castedEnd { get; set; }
        public bool castedBlackEffect { get; set; }
    }

    [Serializable]
    public class StateTestForceInfo
    {
        public float castingTime;
        public bool resetPreviousX;
        public bool resetPreviousY;
        public bool resetPreviousZ;
        public com.ootii.Physics.Force appliedForce = new com.ootii.Physics.Force();

        public bool casted { get; set; }
    }
}
