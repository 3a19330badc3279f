/*
 * Serializable link to a follow-up state: stateName, plus optional casting-time and on-hit
 * conditions.
 */
using System;

namespace Battle
{
    /// <summary>
    /// 接招：到时间或命中后切到 stateName
    /// </summary>
    [Serializable]
    public class LinkAnimation
    {
        public string stateName;
        public bool conditionCastingTime;
        public float castingTime;
        public bool conditionHit;
    }
}
