/*
 * Drives effects tied to an animation state, timed camera shakes and ground snapping.
 * PredictEffect reports to its IHit owner on Enter, on every Update and on OnDisable. It removes
 * its own object through EffectManager once the watched Animator state is left or its elapsed time
 * reaches endTime. ShakeEffect fires each configured shake once per enable. StickGround raycasts
 * down onto the Ground layer and moves the object to the hit point; PredictEffect requires it and
 * applies it on enable and on Enter.
 */
using Effect;
namespace Battle.Effect
{
    using UnityEngine;
    using Random = UnityEngine.Random;
    using Battle.Enum;
    using System;
    using global::Effect;

    /// <summary>
    /// 动画取得播放到的时间
    /// </summary>
    [RequireComponent(typeof(StickGround))]
    public class PredictEffect : MonoBehaviour
    {
        public Animator animator;

        public int layerIndex;

        public int stateNameHash;

        public float castingTime;

        public float endTime = -0.01f;

        public ParticleInfo particleInfo;

        public IHit owner;

        public EffectController effectController;

        public bool stickGround = true;

        private StickGround m_stickGround;

        void Awake()
        {
            m_stickGround = GetComponent<StickGround>();
            if( m_stickGround == null )
            {
                m_stickGround = gameObject.AddComponent<StickGround>();
            }
        }
        void Start()
        {
            effectController = GetComponent<EffectController>();
        }

        void OnEnable()
        {
            m_stickGround.stickGround = stickGround;
            m_stickGround.ApplyStickGround();
        }

        public void Enter()
        {
            // Enter can be called before Start has run, so the controller is looked up here as
            // well.
            if( effectController == null )
            {
                effectController = GetComponent<EffectController>();
            }
            if( owner != null )
            {
                owner.PredictEnter( this );
            }
            // An end window exists only when endTime exceeds castingTime. With the defaults
            // (endTime -0.01, castingTime 0) this is skipped.
            if( effectController != null && endTime > castingTime )
            {
                effectController.SetCheckLoop( true );
            }

            m_stickGround.stickGround = stickGround;
            m_stickGround.ApplyStickGround();
        }

        void Update()
        {
            // Without an end window the owner simply gets PredictUpdate every frame. With one, the
            // effect lives only while the Animator stays in stateNameHash, and a null owner skips
            // both checks.
            if( endTime > castingTime )
            {
                if( owner != null )
                {
                    AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo( layerIndex );
                    if( stateInfo.fullPathHash == stateNameHash )
                    {
                        // Elapsed state time scaled by speed. For example, normalizedTime 0.75,
                        // length 2 and speed 1.5 give 2.25, which is compared against endTime;
                        // normalizedTime keeps growing past 1 on looping states.
                        float normlizedTime = stateInfo.normalizedTime * stateInfo.length * animator.speed;
                        if( normlizedTime >= endTime )
                        {
                            EffectManager.I.DestroyEffect( gameObject );
                            return;
                        }
                        else
                        {
                            owner.PredictUpdate( this );
                        }
                    }
                    else
                    {
                        EffectManager.I.DestroyEffect( gameObject );
                        return;
                    }
                }
            }
            else
            {
                if( owner != null )
                {
                    owner.PredictUpdate( this );
                }
            }

            if( effectController != null )
            {
                // The controller's own values are passed in, so this keeps animator.speed equal to
                // the controller's TimeScale, and the change check inside does not fire.
                SetPredictSpeed( effectController.UnScaleTime, effectController.TimeScale );
            }
        }

        /// <summary>
        /// Restores the field defaults after PredictExit, so the next Enter has no owner and no end
        /// window unless they are set again.
        /// </summary>
        public void OnDisable()
        {
            if( owner != null )
            {
                owner.PredictExit( this );
            }
            owner = null;
            particleInfo = null;
            castingTime = 0;
            endTime = -0.01f;
        }

        public void SetPredictSpeed( bool unScaleTime, float speed )
        {
            if( animator != null )
            {
                animator.speed = speed;

                if( effectController != null )
                {
                    if( effectController.UnScaleTime != unScaleTime || effectController.TimeScale != speed )
                    {
                        effectController.SetUnScaleTime( unScaleTime, speed );
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class ShakeEffectInfo
    {
        public float delayTime;
        public float shakeDensity = 0.2f;
        public float shakeTime = 0.15f;

        public float currentTime { get; set; }
        public bool casted { get; set; }
    }

    public class ShakeEffect : MonoBehaviour
    {
        public bool ignoreTimeScale;
        public ShakeEffectInfo[] shakeEffect = new ShakeEffectInfo[0];

        void OnEnable()
        {
            for( int i = 0; i < shakeEffect.Length; i++ )
            {
                shakeEffect[i].currentTime = 0;
                shakeEffect[i].casted = false;
            }
        }

        /// <summary>
        /// Exactly one of Update and FixedUpdate advances the timers, chosen by ignoreTimeScale:
        /// unscaled frame time or the fixed step.
        /// </summary>
        void Update()
        {
            if( ignoreTimeScale )
            {
                ProcessEffect( Time.unscaledDeltaTime );
            }
        }

        void FixedUpdate()
        {
            if( !ignoreTimeScale )
            {
                ProcessEffect( Time.fixedDeltaTime );
            }
        }
        /// <summary>
        /// The parameter is the time step added to every entry. An entry fires once currentTime
        /// strictly exceeds its delayTime; for example, delay 0.1 with a 0.04 step fires on the
        /// third step (0.12).
        /// </summary>
        protected void ProcessEffect( float delayTime )
        {
            for( int i = 0; i < shakeEffect.Length; i++ )
            {
                shakeEffect[i].currentTime += delayTime;
                if( shakeEffect[i].casted == false && shakeEffect[i].currentTime > shakeEffect[i].delayTime )
                {
                    // Marked as cast before the manager check, so a shake skipped while
                    // InGameManager is not valid is not retried.
                    shakeEffect[i].casted = true;
                    if( InGameManager.IsValid() )
                    {
                        InGameManager.I.CameraShake( shakeEffect[i].shakeTime, shakeEffect[i].shakeDensity );
                    }
                }
            }
        }
    }
    public class StickGround : MonoBehaviour
    {
        public bool stickGround = false;
        void OnEnable()
        {
            ApplyStickGround();
        }
        void LateUpdate()
        {
            ApplyStickGround();
        }

        public void ApplyStickGround()
        {
            if( stickGround )
            {
                RaycastHit2D[] m_TmpResults = new RaycastHit2D[ 1 ];
                LayerMask layer = (LayerMask)( 1 << LayerMask.NameToLayer( "Ground" ) );
                // The ray starts 2 units above the object and casts downward without limit on the
                // Ground layer only, so ground slightly above the object is still found.
                Physics2D.RaycastNonAlloc( new Vector2( transform.position.x, transform.position.y ) + Vector2.up * 2, Vector2.down, m_TmpResults, float.PositiveInfinity, layer );
                // An unfilled result slot keeps distance 0, so nothing moves when the ray misses;
                // z is always left unchanged.
                if( m_TmpResults[ 0 ].distance > 0 )
                {
                    transform.position = new Vector3( m_TmpResults[ 0 ].point.x, m_TmpResults[ 0 ].point.y, transform.position.z );
                }
            }
        }
    }
}
