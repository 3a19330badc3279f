/*
 * Describes one projectile as serialized data: which prefabs to spawn, how it moves and rotates,
 * how targets are picked, what each hit does, and what triggers follow-up projectiles. Inspector
 * fields carry the design values. The properties casted, firstCast, casting, casted2P and isChaos
 * hold runtime state that Unity does not serialize. Clone copies most of the settings into a fresh
 * instance.
 */
namespace Battle
{
    using System;
    using Battle.Commom;
    using Battle.Enum;
    using com.ootii.Physics;
    using UnityEngine;
    using UnityEngine.Serialization;
    using Space = Battle.Enum.Space;

    [Serializable]
    public class Projectile
    {
        public string id = string.Empty;
        public string buffId = string.Empty;
        /// <summary>
        /// GetTargetType values are combined with |, so each default here is a set of three flags.
        /// </summary>
        public GetTargetType getTargetType = GetTargetType.NoSelf | GetTargetType.Trigger | GetTargetType.Opponent;
        public GetTargetType spawnProjectileTargetType = GetTargetType.NoSelf | GetTargetType.Target | GetTargetType.Opponent;

        public int hurtId;

        public HitType hitType;

        public bool removeOnAnimationChange;

        public string projectilePrefabName;

        public string impactPrefabName;

        public string hitGroundPrefabName;

        public GameObject projectilePrefab;

        public GameObject impactPrefab;

        public GameObject hitGroundPrefab;

        public string customBodyPart;
        /// <summary>
        /// Data saved under the name castingNormalizedTimes still loads into castingTimes through
        /// this attribute.
        /// </summary>
        [FormerlySerializedAs("castingNormalizedTimes")]
        public float[] castingTimes = new float[]{ 0.02f };
        /// <summary>
        /// Each EffGobj is allocated per instance by its initializer, and Clone gives the copy
        /// fresh ones rather than the source's.
        /// </summary>
        public EffGobj projectilePrefabVo = new EffGobj();
        public EffGobj impactPrefabVo = new EffGobj();
        public EffGobj hitGroundPrefabVo = new EffGobj();
        public Vector3 positionOffSet = Vector3.zero;
        /// <summary>
        /// Space here is the alias for Battle.Enum.Space declared at the top, not
        /// UnityEngine.Space.
        /// </summary>
        public Space positionOffSetSpace = Space.Self;

        public bool isPhysics2D = true;

        public bool ignoreGravity = true;

        public float delayPhysics;

        public Vector3 speed = new Vector3(0f, 0f, 0f);

        public float angleSpeed = 360;

        public bool rotateBySpeed;

        public bool moveToTarget;

        public bool moveToPosition;

        public Space rotationSpace = Space.Root;

        /// <summary>
        /// Has no initializer, so it starts with all four components zero rather than as the
        /// identity rotation.
        /// </summary>
        public Quaternion rotation;

        public float distance = -1;

        public float duration = -1;

        public int destroyInEffId = -1;

        public float impactDuration = -1f;

        public BlockArea blockableArea = new BlockArea();

        /// <summary>
        /// Auto-properties and the private backing fields below are not serialized by Unity, so
        /// they start at false or null on every loaded instance.
        /// </summary>
        public bool casted2P { get; set; }

        /// <summary>
        /// Stays null until it is assigned from outside; this class never allocates it.
        /// </summary>
        public bool[] casted
        {
            get
            {
                return this._casted;
            }

            set
            {
                this._casted = value;
            }
        }

        public bool firstCast
        {
            get
            {
                return this._firstCast;
            }

            set
            {
                this._firstCast = value;
            }
        }

        public bool casting
        {
            get
            {
                return this._casting;
            }

            set
            {
                this._casting = value;
            }
        }

        public bool isChaos { get; set; }
        #region projectile

        // base on the Owner, target or stage
        public GameObjectBasedUpon basedUpon;

        public bool lookAtTarget;

        // base on the Owner, target or stage. To get the new rotation.
        public GameObjectBasedUpon baseUponRotation;

        public GameObjectBasedUpon baseUponPosition;

        // custom parent, add rotation, add position
        public Space parent;

        public bool continuousHit;
        public Sizes spaceBetweenHits = Sizes.Small;
        public float customSpaceBetweenHits = 0.15f;
        public int totalAllHits = 1;
        public int totalHits = 1;

        /// <summary>
        /// 当ContinuousHits的时候设置destroy之前会打击的次数
        /// </summary>
        /// <value><c>true</c> if destroy on hit over; otherwise, <c>false</c>.</value>
        public bool destroyOnHitOver = true;
        public bool lockFirstTarget;

        public bool lockHitOwner;

        public bool destroyOnHitGround;

        /// <summary>
        /// 没有重力下会超出ground
        /// </summary>
        /// <value><c>true</c> if overgo ground; otherwise, <c>false</c>.</value>
        public bool overgoGround = true;

        public bool projectileCollision;

        public bool resetPreviousHitStun = true;

        public float hitStunOnHit = 0.2f;

        public float hitStunOnBlock = 0.2f;

        public bool overrideHitEffects;

        public HitEffectOptions[] hitEffects = new HitEffectOptions[0];

        public bool groundHit;

        public bool airHit;

        public bool downHit;

        public bool resetPreviousXPush = true;

        public float damageOnHit;

        public bool damageScaling;

        public float delayHit;

        public bool useForceDirection;

        public bool useForceDirY;

        public Vector3 useForceDirPosOffset;

        public bool resetPreviousYPush;

        public bool resetPreviousZPush;

        /// <summary>
        /// Vertical or Horizontal. They affects the hit animation direction.
        /// </summary>
        public HitStrengh hitStrength;
        public Force pushForce = new Force();
        /// <summary>
        /// 在Hit状态下将pushForce里的值应用上去，可以选择做用力是空中的力，或者还是地面的力
        /// </summary>
        public bool isAirForce = true;
        #endregion projectile
        public HitAnimation hitAnimation;

        public P2PTriggerType p2pTriggerType = P2PTriggerType.FirstHitTargetDealy;

        public int p2pCastingTimes = 1;
        /// <summary>
        /// Both arrays default to one element: a delay of 0.02 and a count of 1.
        /// </summary>
        public float[] p2pDelayTriggerTime = new float[]{ 0.02f };
        public int[] p2pTimesTrigger = new int[]{ 1 };

        private bool[] _casted;

        private bool _firstCast;

        private bool _casting;

        /// <summary>
        /// Nested inside Projectile, so it is referenced as Projectile.P2PTriggerType.
        /// </summary>
        public enum P2PTriggerType
        {
            //时间触发 立检
            Delay,
            //当击中目标的时候触发 当击中目标的时候 开启延时计算 到了指定时间生产
            HitTargetDelay,
            //当击中地面的时候触发 当击中地面的时候 开启延时计算 到了指定时间生产
            HitGroundDelay,
            //击中奇乜 ， 或者击中地面 当击中目标或地面的时候 开启延时计算 到了指定时间生产
            HitAnyDelay,
            //第一次击中计算判定受击时间
            FirstHitTargetDealy,
            //击中指定次数
            HitTargetTimes,
        }

        /// <summary>
        /// Builds a shallow copy with an object initializer. castingTimes and hitEffects are
        /// arrays, so the copy shares them with the source, and the three GameObject prefab
        /// references point at the same objects. blockableArea and pushForce are shared as well
        /// whenever their types are classes.
        /// </summary>
        public Projectile Clone()
        {
            // Fields not listed keep their initializer values in the copy: the three prefab name
            // strings, the three EffGobj entries, destroyInEffId, all p2p settings, and the
            // runtime state casted2P, casted, firstCast, casting and isChaos. A new field must be
            // added here to be copied.
            return new Projectile() 
            { 
                castingTimes = castingTimes,
                blockableArea = blockableArea,
                hitEffects = hitEffects,
                pushForce = pushForce,
                id = id,
                hurtId = hurtId,
                buffId = buffId,
                getTargetType = getTargetType,
                spawnProjectileTargetType = spawnProjectileTargetType,
                hitType = hitType,
                removeOnAnimationChange = removeOnAnimationChange,
                projectilePrefab = projectilePrefab,
                impactPrefab = impactPrefab,
                hitGroundPrefab = hitGroundPrefab,
                customBodyPart = customBodyPart,
                positionOffSet = positionOffSet,
                positionOffSetSpace = positionOffSetSpace,
                isPhysics2D = isPhysics2D,
                ignoreGravity = ignoreGravity,
                delayPhysics = delayPhysics,
                speed = speed,
                angleSpeed = angleSpeed,
                rotateBySpeed = rotateBySpeed,
                moveToTarget = moveToTarget,
                moveToPosition = moveToPosition,
                rotationSpace = rotationSpace,
                rotation = rotation,
                distance = distance,
                duration = duration,
                impactDuration = impactDuration,
                basedUpon = basedUpon,
                lookAtTarget = lookAtTarget,
                baseUponRotation = baseUponRotation,
                baseUponPosition = baseUponPosition,
                parent = parent,
                continuousHit = continuousHit,
                spaceBetweenHits = spaceBetweenHits,
                customSpaceBetweenHits = customSpaceBetweenHits,
                lockFirstTarget = lockFirstTarget,
                lockHitOwner = lockHitOwner,
                totalAllHits = totalAllHits,
                totalHits = totalHits,
                destroyOnHitOver = destroyOnHitOver,
                destroyOnHitGround = destroyOnHitGround,
                overgoGround = overgoGround,
                projectileCollision = projectileCollision,
                resetPreviousHitStun = resetPreviousHitStun,
                hitStunOnHit = hitStunOnHit,
                hitStunOnBlock = hitStunOnBlock,
                overrideHitEffects = overrideHitEffects,
                groundHit = groundHit,
                airHit = airHit,
                downHit = downHit,
                damageOnHit = damageOnHit,
                damageScaling = damageScaling,
                delayHit = delayHit,
                useForceDirection = useForceDirection,
                useForceDirY = useForceDirY,
                useForceDirPosOffset = useForceDirPosOffset,
                resetPreviousZPush = resetPreviousZPush,
                resetPreviousYPush = resetPreviousYPush,
                resetPreviousXPush = resetPreviousXPush,
                hitStrength = hitStrength,
                isAirForce = isAirForce,
                hitAnimation = hitAnimation
            };
        }

        public void InitializeData()
        {
        }
    }

}
