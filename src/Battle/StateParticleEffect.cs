/*
 * Serializable timing for one particle effect. Data saved as castingFrame loads into castingTime.
 */
namespace Battle
{
    using UnityEngine;
    using UnityEngine.Serialization;
    [System.Serializable]
    public class StateParticleEffect
    {
        [FormerlySerializedAs("castingFrame")]
        public float castingTime;
        public ParticleInfo particleEffect;
        public float endTime = -0.01f;

        public bool casted { get; set; }
    }

}
