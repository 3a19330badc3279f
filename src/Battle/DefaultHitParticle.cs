/*
 * Resolves a sound key for a hit particle and copies it into every hitEffects entry whose
 * hitSoundKey is empty. Awake derives the key from a hash code, and Start falls back to the
 * DynamicGroupMasterAudioKey component before filling the entries.
 */
using UnityEngine;
using Battle;
using Battle.Commom;
using DarkTonic.MasterAudio;
namespace Battle
{
    public class DefaultHitParticle : MonoBehaviour
    {
        public GameObject keyGameObject;
        [SerializeField] protected DynamicGroupMasterAudioKey masterAudioKey;
        public HitEffectOptions[] hitEffects = new HitEffectOptions[0];
        public string key = string.Empty;
        public bool autoSetKey = true;
        void Awake()
        {
            // A key set in the inspector is kept, and keyGameObject, when assigned, takes
            // precedence over autoSetKey.
            if( string.IsNullOrEmpty( key ) )
            {
                if( keyGameObject == null )
                {
                    if( autoSetKey )
                    {
                        key = gameObject.GetHashCode().ToString();
                    }
                }
                else
                {
                    key = keyGameObject.GetHashCode().ToString();
                }
            }
        }

        void Start()
        {
            // Reached only when Awake left key empty, meaning there is no keyGameObject and
            // autoSetKey is false.
            if( string.IsNullOrEmpty( key ) )
            {
                masterAudioKey = GetComponent<DynamicGroupMasterAudioKey>();
                key = masterAudioKey.key;
            }

            if( hitEffects != null )
            {
                for( int i = 0; i < hitEffects.Length; i++ )
                {
                    if( string.IsNullOrEmpty( hitEffects[i].hitSoundKey ) )
                    {
                        hitEffects[i].hitSoundKey = key;
                    }
                }
            }
        }
    }
}
