/*
 * Holds a battle role's data, component references and per-fight state, and turns an incoming hit
 * into damage, buffs, effects, push force and a hit reaction. Awake looks up child components,
 * fixes rigidbody gravity and then sets up AI, target finding and leader; ResetInit clears
 * per-fight state so a pooled role can be reused. The appearance runs SetAppearBeforeState, then
 * SetAppearState, then the ChooseAppearAnimation coroutine, which keeps the role invincible while
 * the appear state plays. GetHit is the entry for attacks: it applies buffs, computes damage
 * through GetHurt and GetHurtBuff, and unless the role is armored it picks a hit animation and
 * push force from the hit settings, the current air state and the expected flight time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using Battle.Enum;
using com.ootii.Physics;
using UnityEngine;
using LayerM;

public partial class RoleBase : BattleStageObject, IOnTriggerTest, IAIRole, IUIRole
{
  public struct BodyPont
  {
    public float hight;
    public float width;
  }

  #region 数据
  protected FightRoleVo _data;
  protected BuffController _buffController;
  public override FightRoleVo Data { get { return _data; } }
  /// <summary>
  /// Found on this object or added on first read and then cached, so it is never null after that;
  /// the real* properties and GetHit depend on it.
  /// </summary>
  public override BuffController m_buffController
  {
    get
    {
      if (_buffController == null)
      {
        _buffController = GetComponent<BuffController>();
        if (_buffController == null)
          _buffController = gameObject.AddComponent<BuffController>();
      }
      return _buffController;
    }
  }
  /// <summary>
  /// Returns the target's GameObject only when findAtkArm exists and currently has a target;
  /// otherwise null.
  /// </summary>
  public override GameObject pAarm
  {
    get
    {
      IAIRole arm = findAtkArm != null ? findAtkArm.curArm : null;
      return arm != null ? arm.gameObject : null;
    }
  }
  public RoleBase pAarmBase
  {
    get { return findAtkArm != null ? findAtkArm.curArm as RoleBase : null; }
  }
  /// <summary>
  /// These accessors fall back to false, 0 or None while _data is unset, and the AI setters then do
  /// nothing.
  /// </summary>
  public bool IsBoss { get { return _data != null && _data.IsBoss; } }
  public int career { get { return _data != null ? _data.career : 0; } }
  public AIAtkType AI
  {
    get { return _data != null ? _data.ai : AIAtkType.None; }
    set { if (_data != null) _data.ai = value; }
  }
  public AIIdleType AIIdle
  {
    get { return _data != null ? _data.aiIdle : AIIdleType.None; }
    set { if (_data != null) _data.aiIdle = value; }
  }
  public List<User_skill> PassiveManger;
  #endregion

  #region 组件
  public Animator animator;
  public RoleAnimatorContrl animatorController;
  public DefaultHitParticle defaultHitParticle;
  public Collider2D _collider;
  [HideInInspector]
  public CameraManager cameraManager;
  [HideInInspector]
  public FightEntrance fight;
  protected AIManager aiManager;
  public FindAtkArm findAtkArm { get; set; }
  [HideInInspector]
  public LeadManager leader;
  [HideInInspector]
  public BloodTrack bloodTrack;
  [HideInInspector]
  public BuffUIController buffUIController;
  public Spine.Unity.SkeletonAnimator _skeletonAn;
  public BodyPart body;
  public LayerItem layerItem;
  [HideInInspector]
  public RoleBaseOnAnimatorMove roleBaseOnAnimatorMove;
  public CheckRoleAnimation checkRoleAnimation;
  public OriginalInfo originalInfo;
  public List<RoleBase> listRide = new List<RoleBase>();
  protected GameObject roletp;
  protected GameObject roletp1;
  protected Transform shadowTr;
  protected Transform selectApertureTr;
  protected Transform lastShaderTr;
  protected Transform lastselectApertureTr;
  protected SpriteRenderer shaderSpriteRender;
  protected SpriteRenderer selectApertureRender;
  protected Vector3 shadowLocalScale = Vector3.one;
  protected Vector3 selectAppeartureLocalScale = Vector3.one;
  protected Material matWhite;
  protected Material matDefault;
  protected SpriteRenderer[] _bodySprite;
  protected GameObject SprintEff;
  protected EffEnd SprintEffEnd;
  protected RaycastHit2D[] raycastHitGroundInfo = new RaycastHit2D[4];
  protected int raycastHitGroundInfoNum;
  protected List<IHit> pushForceTargetOnThisFixedUpdate1 = new List<IHit>();
  protected List<IHit> pushForceTargetOnThisFixedUpdate2 = new List<IHit>();
  protected SkillZoomVo skillZoomVo;
  public BodyPont bodyPont;
  public float BloodHight;
  public float bodyWide = 1f;
  protected Vector3 _animatorScale = Vector3.zero;
  protected int _layer;
  protected Coroutine coroutine_JugeAnimatorEnd;
  /// <summary>
  /// _existStatus and dicCanDo are emptied by ResetInit, along with listRide.
  /// </summary>
  protected Dictionary<string, bool> _existStatus = new Dictionary<string, bool>();
  protected Dictionary<RoleStateType, bool> dicCanDo = new Dictionary<RoleStateType, bool>();
  #endregion

  #region 事件
  public Action<string, FightRoleVo> onSkill;
  public Action<FightRoleVo> onChangeHp;
  public Action<RoleBase, string, string> OnSetStatus;
  #endregion

  #region 状态
  /// <summary>
  /// Name of the animator state the role is in; ResetInit returns it to Idle, and GetHit treats
  /// Idle, Run and Back as walking states.
  /// </summary>
  public string curretStuts = "Idle";
  public string Face = "right";
  public int WalkDir;
  public float speedx;
  public Vector2 moveVelocity;
  public Vector3 posArm;
  public float xLast;
  public float currentX;
  public float MoveMax;
  public float WalkPoint;
  public bool IsWinWalk;
  public bool IsStopMove;
  public bool IsWalkRun;
  public bool IsHitEnmey;
  public bool IsMoveArrow;
  public bool IsvelocityZero;
  public bool IsBorder;
  public bool IsRunWin;
  public Vector3 _Position;
  public bool Pause;
  public bool IsMainRole;
  public bool IsRide;
  public bool Isteach;
  public bool IsStealth;
  public string ToAtkName = string.Empty;
  public bool isShowState;
  public bool canInitPos = true;
  public float timeStart { get; set; }
  public float dtime = 3f;

  public SkillData curAtk;
  public string[] atkState = new string[0];
  public int AttackMax;
  public float cd;
  public bool IsAttack;
  public bool IsAttackAniIng;
  public bool IsSkill;
  public bool IsStartAct;
  public bool IsThird;
  public bool IsCut;
  public int Next;
  public int NextOne;
  public string NextCurrent = string.Empty;
  public string NextName = string.Empty;
  public bool IsNextAttack;
  public bool IsNextOneAttack;
  public int JsAttackOnes;
  public int ClickSkillId;
  public int ASetNum;
  public bool IsASetAttack;
  public string tbNmae = string.Empty;
  public bool endAnimationNow;
  public int curstatusId;
  public int attack5Time;
  public float MinHitDistance = 1f;

  public string SprintRecordRL = "right";
  public float SprintForce = 8f;
  public float sprintCd = 0.5f;
  public bool IsCdEnd;
  public float xSprintStart;
  public float xSprintEnd;
  public bool ignoreCollision;

  public AIChangeVo curAiCvo;
  protected AIActionVo _nextAiVo;
  public bool isRepeatAi;
  public bool isToComb;
  public float disNeedBack;
  public float xForNeedBack;

  /// <summary>
  /// Rage clamps every change into 0..MaxRage, and ResetInit sets it back to 0.
  /// </summary>
  public float rage;
  public float MaxRage = 100f;

  /// <summary>
  /// A positive value makes GetHit treat the role as armored; a light ground hit refills it from
  /// _data.hitRecover once it has dropped to zero or below.
  /// </summary>
  public float hitRecover;
  public float maxHitRecover;
  public float lastHitRecoverTime;

  public bool IsHurt;
  public bool IsHurtFly;
  public bool IsHitBack;
  public bool IsRepel;
  public string HurtRepelDir = "right";
  public Vector3 shakePos;
  public float _a = 1f;
  public bool _hideOrappear = true;

  public bool isInGround;
  public bool isFall;
  public bool isStandUp;
  public bool isFallDown;
  public PossibleStates currentState = PossibleStates.Stand;
  public float stunTime1;
  public float stunTime2;
  /// <summary>
  /// Total stun: stunTime1 from the hit's freezing time plus stunTime2 from the expected flight
  /// time of an air hit.
  /// </summary>
  public float allStunTime { get { return stunTime1 + stunTime2; } }
  public string currentHitAnimation = string.Empty;
  public float currentHitAnimationSpeed = 1f;
  public float currentHitStunTime = 1f;
  public string currentAirAnimation = string.Empty;
  public float currentFallAnimationSpeed = 1f;
  public string standUpAnimation = string.Empty;
  public float standUpAnimationSpeed = 1f;
  public float standUpTime;
  public bool doHitAnimation;
  public bool checkAirAnimation;
  public float hitAirTime;
  public float hitAirUpTime;
  public float airTime;
  public float verticalTotalForce;
  public int airJuggleHits;
  /// <summary>
  /// Start time of the current air juggle window; -1, or any value not above 0, means no window has
  /// started, and ResetInit puts -1 back.
  /// </summary>
  public float airJuggleHitTime = -1;
  public float maxAirJuggleHitTime = 1f;
  public float m_rig_gravityScale = 1f;

  public bool useBuoyantForce;
  public float buoyantForce;
  public float originalBuoyantForce;
  public float buoyantHeight;
  public float originalBuoyantHeight;
  public float buoyantVecocity;
  public float originalBuoyantVecocity;

  public bool invincible;
  public bool invincible_camera;
  public bool invincible_appear;
  public bool invincible_backUp;
  public bool invincible_change;
  public bool steelBody;
  public bool steelBody_changeRole;
  public bool skillInvincible;
  public bool skillSteelBody;
  public bool skillArmor;
  public bool skillArmor2;
  public float skillGravityScale = 1f;
  public bool skillRootMotionChange;
  public bool skillApplyRootMotion;
  public Vector3 skillAnimatorDeltaPositionScale = Vector3.one;
  public bool hitEffectChange;

  protected bool _canSelected = true;
  protected bool _isAfterStartSelet;
  protected bool _targetInScene;
  protected bool _targetInCamera;
  public bool isInStartAnimation;
  public string startAnimationState = string.Empty;
  public bool hasAppear;
  public bool afterAppearBefore;
  public bool isZoomBoss;
  public bool IsShake;
  protected bool _isParted;
  #endregion

  /// <summary>
  /// 刚体重力：基础重力 * 技能重力系数 * 被吸附时的重力系数
  /// </summary>
  protected float gravityScale
  {
    // Example: base 3, skill factor 0.5 and pull factor 1 give 1.5; a factor of 0 in any term
    // removes gravity entirely.
    get { return m_rig_gravityScale * skillGravityScale * pullInGravityScale; }
  }

  /// <summary>
  /// 未给出的轴不清零
  /// </summary>
  public void AddForce(Force force, bool resetPreviousX)
  {
    AddForce(force, resetPreviousX, false, false);
  }

  /// <summary>
  /// Same forwarding for ApplyForce, with the Z reset fixed to false.
  /// </summary>
  public void ApplyForce(Force force, bool resetPreviousX, bool resetPreviousY)
  {
    ApplyForce(force, resetPreviousX, resetPreviousY, false);
  }

  /// <summary>
  /// 技能状态名
  /// </summary>
  protected static class skillType
  {
    public const string Skill1 = "Skill1";
  }

  /// <summary>
  /// 进入下一波前是否必须被击杀
  /// </summary>
  public virtual bool needKillForNextWave { get { return true; } }

  #region real
  /// <summary>
  /// True if any local flag or the buff state grants invincibility; GetHit then ignores the hit
  /// entirely and leaves isHit false.
  /// </summary>
  public virtual bool realInvincible
  {
    get
    {
      return invincible || skillInvincible || invincible_camera || invincible_appear || invincible_backUp
        || invincible_change || m_buffController.isInvincible;
    }
  }
  /// <summary>
  /// Steel body and armor both let GetHit apply damage and effects but skip push force and the hit
  /// animation.
  /// </summary>
  public virtual bool realSteelBody
  {
    get { return steelBody || skillSteelBody || steelBody_changeRole || m_buffController.isSteelBody; }
  }
  public virtual bool realArmor
  {
    get { return skillArmor || skillArmor2 || m_buffController.isSuperArmor; }
  }
  public virtual bool realIsFreeze { get { return m_buffController.isFreeze; } }
  public virtual bool realCannotAddForce { get { return m_buffController.isCannotAddForce; } }
  public virtual bool realCannotChangeAnim { get { return m_buffController.isCannotChangeAnim; } }
  public virtual bool realStopAnimation { get { return m_buffController.isStopAnimation; } }
  /// <summary>
  /// Immunity is the same as steel body unless a subclass overrides it.
  /// </summary>
  public virtual bool realImmune { get { return realSteelBody; } }
  public virtual bool realSilence { get { return m_buffController.isSilence; } }
  public virtual bool realRidicule { get { return m_buffController.isRidicule; } }
  /// <summary>
  /// With no data the role may lock the camera.
  /// </summary>
  public virtual bool canLockCameraAfterStart { get { return _data == null || _data.canLockInCamera; } }
  /// <summary>
  /// While a skill overrides root motion its own setting wins; otherwise the Animator's
  /// applyRootMotion is used, and false when there is no Animator.
  /// </summary>
  protected bool ApplyRootMotion
  {
    get { return skillRootMotionChange ? skillApplyRootMotion : animator != null && animator.applyRootMotion; }
  }
  protected Vector3 AnimatorDeltaPositionScale
  {
    get { return skillRootMotionChange ? skillAnimatorDeltaPositionScale : Vector3.one; }
  }
  #endregion

  protected override void Awake()
  {
    base.Awake();
    // Component lookups come first so that the later steps find animator, body and collider
    // already assigned.
    animator = gameObject.GetComponentInChildren<Animator>();
    defaultHitParticle = GetComponentInChildren<DefaultHitParticle>();
    animatorController = gameObject.GetComponentInChildren<RoleAnimatorContrl>();
    body = GetComponentInChildren<BodyPart>();
    ProcessApplyRootMotion();
    _collider = gameObject.GetComponent<Collider2D>();
    // fight and cameraManager stay null when there is no main camera; initCallPos checks
    // cameraManager before using it.
    if (Camera.main != null)
    {
      fight = Camera.main.GetComponent<FightEntrance>();
      cameraManager = Camera.main.GetComponent<CameraManager>();
    }
    if (m_rigidbody2d != null)
    {
      // Gravity is forced to 3 for every role and recorded as the base factor that gravityScale
      // and GetHit's air-time maths use.
      m_rigidbody2d.gravityScale = 3;
      m_rig_gravityScale = m_rigidbody2d.gravityScale;
    }
    // originalInfo keeps the animator and the body and hurt trigger objects; a missing trigger
    // leaves the matching field as it was.
    originalInfo.animator = animator;
    Transform bodyTrigger = transform.FindChild("BodyTrigger");
    if (bodyTrigger != null)
      originalInfo.bodyTrigger = bodyTrigger.gameObject;
    HurtTrigger hurtTrigger = GetComponentInChildren<HurtTrigger>();
    if (hurtTrigger != null)
      originalInfo.hurtTrigger = hurtTrigger.gameObject;

    // AI, target finding and leader setup run last, after every component reference is in place.
    InitAI();
    InitFindArm();
    InitLead();
  }

  /// <summary>
  /// 池中复用前清理
  /// </summary>
  protected virtual void ResetInit()
  {
    curretStuts = "Idle";
    IsHurt = IsHurtFly = IsHitBack = IsRepel = false;
    IsAttack = IsAttackAniIng = IsSkill = IsStartAct = IsCut = false;
    IsASetAttack = false;
    ASetNum = 0;
    JsAttackOnes = Next = NextOne = 0;
    NextCurrent = NextName = tbNmae = string.Empty;
    IsStealth = Pause = false;
    stunTime1 = stunTime2 = 0;
    currentHitAnimation = currentAirAnimation = standUpAnimation = string.Empty;
    doHitAnimation = checkAirAnimation = false;
    airJuggleHits = 0;
    airJuggleHitTime = -1;
    invincible = invincible_camera = invincible_appear = invincible_backUp = invincible_change = false;
    steelBody = steelBody_changeRole = skillInvincible = skillSteelBody = skillArmor = skillArmor2 = false;
    rage = 0;
    moveVelocity = Vector2.zero;
    posArm = Vector3.zero;
    _isAfterStartSelet = false;
    _targetInScene = _targetInCamera = false;
    isInStartAnimation = false;
    hasAppear = false;
    startAnimationState = string.Empty;
    _canSelected = true;
    curAiCvo = null;
    _existStatus.Clear();
    dicCanDo.Clear();
    listRide.Clear();
  }

  #region 出场
  /// <summary>
  /// Subclasses return true here and override AppearHold to make ChooseAppearAnimation wait before
  /// the appear state starts.
  /// </summary>
  protected virtual bool IsAppearHold { get { return false; } }

  protected virtual IEnumerator AppearHold()
  {
    yield break;
  }

  protected virtual void BeforeAppearAction()
  {
  }

  /// <summary>
  /// 是否有出场动作
  /// </summary>
  protected void SetAppearBeforeState()
  {
    hasAppear = _data.isAppear && !string.IsNullOrEmpty(_data.appearState) && IsExistStatus(_data.appearState);
    afterAppearBefore = !hasAppear;
  }

  /// <summary>
  /// Reads hasAppear, so it must run after SetAppearBeforeState; only a boss with an appear
  /// animation is marked for zoom.
  /// </summary>
  protected void SetAppearState()
  {
    startAnimationState = hasAppear ? _data.appearState : string.Empty;
    isZoomBoss = hasAppear && _data.IsBoss;
  }

  /// <summary>
  /// invincible_appear is set before anything else, so GetHit ignores hits for the whole
  /// appearance. After setting the state it waits one frame so the animator has entered it, then
  /// waits until normalizedTime reaches 1 or the animator has left that state, and then calls
  /// AppearEnd. With no appear state it goes to AppearEnd right after any hold.
  /// </summary>
  protected IEnumerator ChooseAppearAnimation()
  {
    isInStartAnimation = true;
    invincible_appear = true;
    BeforeAppearAction();
    if (IsAppearHold)
      yield return StartCoroutine(AppearHold());
    afterAppearBefore = true;
    if (!string.IsNullOrEmpty(startAnimationState))
    {
      if (curretStuts != startAnimationState)
        SetStatusNow(startAnimationState, 0);
      yield return null;
      while (animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName(startAnimationState)
        && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        yield return null;
    }
    AppearEnd();
  }

  /// <summary>
  /// Speed goes to 0 or 1; any other speed set before pausing is not restored.
  /// </summary>
  protected void OnPauseInAppear(bool isPause)
  {
    if (animator != null)
      animator.speed = isPause ? 0 : 1;
  }
  #endregion

  #region 初始化
  /// <summary>
  /// Collects consecutive Attack1, Attack2 and so on, stopping at the first gap: skills Attack1,
  /// Attack2 and Attack4 give only Attack1 and Attack2. CalculateAttack runs after atkState is
  /// filled.
  /// </summary>
  protected void InitAtkState()
  {
    List<string> list = new List<string>();
    for (int i = 1; _data.skills.ContainsKey("Attack" + i); i++)
    {
      list.Add("Attack" + i);
    }
    atkState = list.ToArray();
    CalculateAttack();
  }

  /// <summary>
  /// Reuses an existing FightChangeManage2 or adds one, then hands it the change data; with no
  /// change data nothing is added.
  /// </summary>
  protected void InitChange()
  {
    if (_data.change == null)
      return;
    FightChangeManage2 manage = GetComponent<FightChangeManage2>();
    if (manage == null)
      manage = gameObject.AddComponent<FightChangeManage2>();
    manage.SetData(_data.change);
  }

  protected void CleanEvent()
  {
    onSkill = null;
    onChangeHp = null;
    OnSetStatus = null;
  }

  /// <summary>
  /// Returns the skill's base data, or null when vo has no skill under that name.
  /// </summary>
  public Base_skill NameToSkillData(FightRoleVo vo, string name)
  {
    SkillData skill;
    if (vo.skills.TryGetValue(name, out skill))
      return skill.bs;
    return null;
  }

  /// <summary>
  /// Ignored when dead or for a zero change. Example with MaxRage 100: 90 + 25 gives 100, and 10 -
  /// 30 gives 0.
  /// </summary>
  public void Rage(float num)
  {
    if (IsDie || num == 0)
      return;
    rage = Mathf.Clamp(rage + num, 0, MaxRage);
  }
  #endregion

  /// <summary>
  /// 召唤物出生后落在地面、限制在场景边界内
  /// </summary>
  public void initCallPos()
  {
    // Y is snapped to AppearManager.POS_Y before the border clamp, and xLast takes the x after
    // clamping so later movement starts from the clamped spot.
    Vector3 pos = m_transform.position;
    m_transform.position = new Vector3(pos.x, AppearManager.POS_Y, pos.z);
    if (cameraManager != null)
      cameraManager.SetPosLimitInBorder(m_transform);
    xLast = m_transform.position.x;
  }

  #region 粒子
  protected void ParticleLocalScale(bool isLeft)
  {
    // Uses the absolute x scale and then applies the sign, so repeated calls for the same side
    // never flip it back; inactive particle objects are included.
    ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
    for (int i = 0; i < particles.Length; i++)
    {
      Vector3 s = particles[i].transform.localScale;
      particles[i].transform.localScale = new Vector3(Mathf.Abs(s.x) * (isLeft ? -1 : 1), s.y, s.z);
    }
  }

  protected void ForParticleSystem(bool isShow)
  {
    // Inactive children are included so that hidden particle objects can be shown again.
    ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
    for (int i = 0; i < particles.Length; i++)
    {
      particles[i].gameObject.SetActive(isShow);
    }
  }
  #endregion

  #region 受击
  /// <summary>
  /// The whole role is the target part unless a subclass returns a part for the given attacker.
  /// </summary>
  public virtual GameObject getAtkPart(RoleBase atker)
  {
    return gameObject;
  }

  /// <summary>
  /// 伤害计算
  /// </summary>
  protected HurtVo GetHurt(FightRoleVo from, BuffController fromBuff, Hit hit)
  {
    SkillData skill = null;
    int skillId;
    if (!string.IsNullOrEmpty(hit.id) && int.TryParse(hit.id, out skillId))
      skill = from.GetSkill(skillId);
    float ratio = skill != null ? skill.atk : 1f;
    float ratio2 = skill != null ? skill.atk2 : 0f;
    HurtVo vo = GetHurtBuff(from, fromBuff, ratio, ratio2);
    vo.hitType = hit.hitType;
    if (skill != null)
    {
      vo.name = skill.state;
      if (skill.bs != null)
      {
        vo.anger = skill.bs.anger;
        vo.hitRecover = skill.bs.hitRecover;
      }
    }
    return vo;
  }

  /// <summary>
  /// 攻击力 * 技能系数 + 固定值，减去防御；暴击、闪避按双方属性
  /// 暴击倍数 = 暴击伤害加成(基础 1.5) - 暴击伤害抵抗；破霸体值来自技能 hitRecover
  /// </summary>
  protected HurtVo GetHurtBuff(FightRoleVo from, BuffController fromBuff, float skillHurt, float skillHurt2)
  {
    HurtVo vo = new HurtVo();
    // Both sides' properties pass through a BuffController when one is available, so active buffs
    // already change the figures used below.
    Property atkPro = fromBuff != null ? fromBuff.GetPro(from.property, from.career) : from.property;
    Property defPro = m_buffController.GetPro(_data.property, _data.career);

    // Miss chance is the defender's missRate minus the attacker's hitRate: 0.3 against 0.1 misses
    // 20% of the time, and a hitRate at or above missRate never misses. A miss returns before any
    // damage is set.
    if (UnityEngine.Random.value < defPro.missRate - atkPro.hitRate)
    {
      vo.miss = true;
      return vo;
    }
    // Career 3 attackers are checked against magic defense, all others against physical defense.
    float def = from.career == 3 ? defPro.mDef : defPro.pDef;
    float hurt = atkPro.attack * skillHurt + skillHurt2;
    // Defense can cut damage down to 10% of the raw value and no further.
    hurt = Mathf.Max(hurt - def, hurt * 0.1f);
    // A damageReduction of 1 or more zeroes the damage here; the floor at the end still leaves 1.
    hurt = hurt * (1 + atkPro.additionalDamage) * Mathf.Max(0, 1 - defPro.damageReduction);
    if (UnityEngine.Random.value < atkPro.critRate)
    {
      vo.crit = true;
      // The multiplier never drops below 1, so crit resistance can cancel a crit bonus but never
      // make a crit weaker than a normal hit.
      hurt *= Mathf.Max(1f, atkPro.critDamageRate - defPro.critReductionRate);
    }
    // The cast truncates toward zero, and every hit that does not miss deals at least 1.
    vo.hurt = Mathf.Max(1, (int)hurt);
    return vo;
  }

  /// <summary>
  /// Plays the hit sound at the role's own position; nothing plays when there is no effect or no
  /// sound key.
  /// </summary>
  protected void HitEffectSound(Battle.Commom.HitEffectOptions hitEffect, UnityEngine.Object fromAttack)
  {
    if (hitEffect == null || string.IsNullOrEmpty(hitEffect.hitSoundKey))
      return;
    BaseISingleton<InGameSoundManager>.I.PlaySound3DAtVector3(hitEffect.hitSoundKey, m_transform.position);
  }

  /// <summary>
  /// 受击后添加的buff：hit.buffId 是攻击技能 UserSkillBuffs 的下标；isCertain 时不按几率判定
  /// </summary>
  protected void BuffHandle(Hit hit, BattleStageObject from, bool isCertain)
  {
    if (!string.IsNullOrEmpty(hit.buffId))
    {
      string[] values = hit.buffId.ToArray(',');
      for (int i = 0, max = values.Length; i < max; i++)
      {
        SkillData somesSkill = from.Data.GetSkill(int.Parse(hit.id));
        if (somesSkill != null && int.Parse(values[i]) <= somesSkill.us.UserSkillBuffs.Count - 1)
        {
          User_skill_buff somesAdditionalBuff = somesSkill.us.UserSkillBuffs[int.Parse(values[i])];
          if (isCertain || UnityEngine.Random.value < somesAdditionalBuff.BaseSkillBuff.ratio)
          {
            m_buffController.AddBuff(Data.eid, from, somesAdditionalBuff, null, null);
          }
        }
      }
    }
  }

  /// <summary>
  /// Returns isHit false when the role is invincible, dying or inactive. Otherwise buffs, damage,
  /// effects and reflection are applied; then, unless armored, it works out lift, flight time and
  /// the hit animation, applies the push force, and sets the hit animation and stun only while the
  /// role is alive.
  /// </summary>
  public override GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
  {
    GetHitResult getHitResult = new GetHitResult();
    if (realInvincible || IsInDie || !isActiveAndEnabled)
    {
      return getHitResult;
    }

    bool isArmor = false;

    getHitResult.isHit = true;
    Hit hit = (Hit)data;

    // Test hits report isHit without damage, buffs or reaction.
    if (hit.hitType == HitType.OnlyTestHit)
    {
      return getHitResult;
    }
    BattleStageObject from = (BattleStageObject)fromAttack;

    // Buffs are rolled before the miss check, so they can land even when the damage misses.
    BuffHandle(hit, from, false);

    HurtVo hurtVo = GetHurt(from.Data, from.m_buffController, hit);
    if (hurtVo == null || hurtVo.miss)
    {
      SetUIBloodHurt(0, GameInfo.HurtType.Miss);
      return getHitResult;
    }
    bool isAirHit = false;
    bool isKnockDown = false;
    bool isKnockBack = false;
    bool isInKnockBackHit = false;
    bool isInAirHit = false;
    float pushY = 0;
    string hitAni = string.Empty;
    // Starting animation: a KnockBack hit uses KnockBack1 or KnockBack2 and counts as an air hit
    // even on the ground; on the ground Crumple gives KnockBack2, KnockDown gives KnockDown1 or 2
    // and anything else Hit1 or 2; in the air Crumple gives KnockBack2 and anything else AirHit1
    // or 2. Light picks the 1 variant.
    if (hit.hitAnimation == HitAnimation.KnockBack)
    {
      hitAni = hit.hitStrength == HitStrengh.Light ? "KnockBack1" : "KnockBack2";
      isKnockBack = true;
      isAirHit = true;
    }
    else if (isInGround)
    {
      if (hit.hitStrength == HitStrengh.Crumple)
      {
        hitAni = "KnockBack2";
      }
      else if (hit.hitAnimation == HitAnimation.KnockDown)
      {
        hitAni = hit.hitStrength == HitStrengh.Light ? "KnockDown1" : "KnockDown2";
        isKnockDown = true;
      }
      else
      {
        hitAni = hit.hitStrength == HitStrengh.Light ? "Hit1" : "Hit2";
      }
    }
    else
    {
      if (hit.hitStrength == HitStrengh.Crumple)
        hitAni = "KnockBack2";
      else
        hitAni = hit.hitStrength == HitStrengh.Light ? "AirHit1" : "AirHit2";
      isAirHit = true;
    }
    Battle.Commom.HitEffectOptions hitEffect;
    // The hit's own effect list replaces the role's defaults when overrideHitEffects is set; an
    // empty list gives no effect, which later means the default stun times of 0.6 and 0.8 seconds.
    if (hit.overrideHitEffects)
    {
      hitEffect = hit.hitEffects != null && hit.hitEffects.Length > 0 ? Util.Random.GetRandom(hit.hitEffects) : null;
    }
    else
    {
      hitEffect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
    }

    RoleBase owner = fromAttack as RoleBase;
    // HP before Hurt is kept so reflection works from the HP actually removed, not from
    // hurtVo.hurt.
    float beforeHp = Data.hp;
    Hurt(hurtVo, owner);

    // Only damage to roles of type enemy counts toward the combo.
    if (_data.type == "enemy")
    {
      // 连击数叠加
      if (InGameComboManager.IsValid())
      {
        InGameComboManager.I.SetCombo();
      }
    }

    if (hitEffect != null)
    {
      if (hitEffect.hitParticleVo.hasData)
      {
        BaseISingleton<Effect.EffectManager>.I.RegisterAssetPool(hitEffect.hitParticleVo);
        Vector3 effectPosition = Vector3.zero;
        // Effect base point: Bottom uses the role's position, Center its ActorCenter, and Black
        // the top of the hurt collider when there is one.
        if (hitEffect.effectbasedUpon == EffectBodyBones.Bottom)
        {
          effectPosition = m_transform.position;
        }
        else if (hitEffect.effectbasedUpon == EffectBodyBones.Center)
        {
          effectPosition = ActorCenter;
        }
        else if (hitEffect.effectbasedUpon == EffectBodyBones.Black && HurtCollider2d != null)
        {
          effectPosition = ActorHurtColliderTop;
        }
        // TransformVector applies the role's rotation and scale, so a negative x scale mirrors the
        // offset along with the role.
        effectPosition = effectPosition + m_transform.TransformVector(hitEffect.effectOffset);
        var e = EffManagers.Create2dEffect(hitEffect.hitParticleVo.id, m_transform, effectPosition, m_transform.rotation, true, true);
        if (e != null)
        {
          BaseISingleton<Battle.FixedMirrorManager>.I.CheckFixedOwnerEffect(from.m_gameObject, e.gameObject);
          if (hitEffect.duration > 0)
          {
            e.SetLifeTime(hitEffect.duration);
          }
        }
      }
      HitEffectSound(hitEffect, fromAttack);
    }
    // Example: 200 HP lost with ReflexHurtPercentage 0.1 and ReflexHurtAdd 5 sends 25 back to the
    // attacker; nothing is reflected when the attacker is not a RoleBase.
    if (m_buffController.ReflexHurtPercentage > 0 || m_buffController.ReflexHurtAdd > 0)
    {
      float hurtDp = beforeHp - Data.hp;
      hurtDp *= m_buffController.ReflexHurtPercentage;
      hurtDp += m_buffController.ReflexHurtAdd;
      if (owner != null)
        owner.HpWithoutStatus(hurtDp, this, true);
    }
    // A role killed by this hit loses all buffs; it still gets the push force below but no hit
    // animation is set for it.
    if (IsDie)
    {
      m_buffController.RemoveAllBuff();
    }
    // Any armor flag, a positive hitRecover or steel body stops the reaction: damage, effect and
    // reflection have happened, but no force, stun or animation change follows.
    isArmor = !IsDie && (realArmor || hitRecover > 0 || realSteelBody);
    // 霸体：只掉血，无受击反应
    if (!IsDie && isArmor)
    {
      getHitResult.isArmor = true;
      return getHitResult;
    }

    // Repel direction copies the attacker's facing and keeps its previous value for attackers that
    // are not roles.
    if (owner != null)
      HurtRepelDir = owner.Face;
    HurtShake();
    ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
    // stunTime2 is cleared for every reacting hit and is set again only for air animations further
    // down.
    stunTime2 = 0;
    pushY = hit.pushForce.Value.y;

    // && binds tighter than ||, so this reads as (a hit animation is playing and equals the air
    // animation) or it is AirHit1 or AirHit2.
    if (!string.IsNullOrEmpty(currentHitAnimation) && currentHitAnimation == currentAirAnimation
      || currentHitAnimation == "AirHit1" || currentHitAnimation == "AirHit2")
    {
      isInAirHit = true;
    }
    else if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2")
    {
      isInKnockBackHit = true;
    }
    if (realCannotAddForce)
    {
      pushY = 0;
    }
    // The air branch runs when the new hit is air-type, lifts the role, or lands while a knockback
    // or air hit is still playing.
    if (isAirHit || pushY > 0 || isInKnockBackHit || isInAirHit)
    {
      if (pushY > 0)
      {
        // 空中连击每次升力减 20%，最低 20%
        pushY = hit.pushForce.Value.y - hit.pushForce.Value.y * airJuggleHits * 0.2f;
        pushY = Mathf.Max(hit.pushForce.Value.y * 0.2f, pushY);
        airJuggleHits++;
      }
      // Flight and rise time start at 0 and stay 0 for other force modes; the helpers work from
      // the starting vertical speed (0 when the hit resets Y) and the base gravity factor.
      hitAirTime = 0;
      hitAirUpTime = 0;
      if (hit.pushForce.Type == ForceMode.Force)
      {
        hitAirTime = GetAirTimeByForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushY, Physics2D.gravity.y, hit.pushForce.Duration, m_rig_gravityScale, out hitAirUpTime);
      }
      else if (hit.pushForce.Type == ForceMode.Impulse)
      {
        hitAirTime = GetAirTimeByImpulseForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushY, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
      }
      else if (hit.pushForce.Type == ForceMode.VelocityChange)
      {
        // A velocity change adds the lift straight to the vertical speed, or replaces that speed
        // when Y is reset.
        hitAirTime = GetAirTimeByVelocity(hit.resetPreviousYPush ? pushY : m_rigidbody2d.velocity.y + pushY, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
      }
      // A knockback that would barely rise, 0.1 s or less, gets an extra impulse. time = sqrt(1 /
      // (g·s)) and the impulse gives speed time·g·s, which under gravity g·s rises for exactly
      // time seconds and 0.5 units whatever the gravity; with g 9.81 and s 3, time is about 0.18 s
      // at about 5.4 units/s. Flight time grows by the rise and the fall.
      if (!realCannotAddForce && hitAirUpTime <= 0.1f && isKnockBack)
      {
        Force pushForce = Force.Allocate();
        pushForce.Type = ForceMode.Impulse;
        float gravity2 = Mathf.Abs(Physics2D.gravity.y);
        float time = Mathf.Sqrt(1 / (gravity2 * m_rig_gravityScale));
        pushForce.Value.y = time * gravity2 * m_rig_gravityScale * m_rigidbody2d.mass;
        AddForce(pushForce, false, false, false);
        Force.Release(pushForce);
        hitAirUpTime = time;
        hitAirTime = hitAirTime + hitAirUpTime * 2;
      }
      // A knockback already in progress keeps its animation instead of switching to the new one.
      if (isInKnockBackHit)
      {
        hitAni = currentHitAnimation;
      }
      // With a real rise, horizontal travel over the flight time decides the look: an impulse of 6
      // on mass 2 with X reset over 0.5 s travels 1.5 units, more than 1, so KnockBack1 is chosen.
      if (!realCannotAddForce && hitAirUpTime > 0.1f)
      {
        float pushX = 0;
        if (hit.pushForce.Type == ForceMode.Force)
        {
          pushX = (hit.resetPreviousXPush ? 0 : m_rigidbody2d.velocity.x * hitAirTime) + 0.5f * hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
        }
        else if (hit.pushForce.Type == ForceMode.Impulse)
        {
          pushX = ((hit.resetPreviousXPush ? 0 : m_rigidbody2d.velocity.x) + hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
        }
        else if (hit.pushForce.Type == ForceMode.VelocityChange)
        {
          pushX = ((hit.resetPreviousXPush ? 0 : m_rigidbody2d.velocity.x) + hit.pushForce.Value.x) * hitAirTime;
        }
        if (Mathf.Abs(pushX) > 1)
        {
          hitAni = "KnockBack1";
        }
        // Ground animations, or none, become an air hit: AirHit1 or 2 when no air animation is
        // set, otherwise the current air animation. currentHitAnimationSpeed becomes
        // PositiveInfinity in the cases that begin a new air or knockback fall.
        if (hitAni == "Hit1" || hitAni == "Hit2" || string.IsNullOrEmpty(hitAni))
        {
          if (string.IsNullOrEmpty(currentAirAnimation))
          {
            hitAni = hit.hitStrength == HitStrengh.Light ? "AirHit1" : "AirHit2";
            currentHitAnimationSpeed = float.PositiveInfinity;
          }
          else
          {
            hitAni = currentAirAnimation;
          }
        }
        else if (string.IsNullOrEmpty(currentAirAnimation))
        {
          if (isKnockBack)
          {
            currentHitAnimationSpeed = float.PositiveInfinity;
          }
        }
        else
        {
          hitAni = currentAirAnimation;
        }
      }
      else if (string.IsNullOrEmpty(currentAirAnimation))
      {
        currentHitAnimationSpeed = float.PositiveInfinity;
      }
      else
      {
        hitAni = currentAirAnimation;
      }
      if (!realCannotAddForce)
      {
        // Juggle hop: while airborne in the air animation or a knockback, the first such hit opens
        // a window, and hits within maxAirJuggleHitTime seconds that have isAirForce get the same
        // 0.5-unit hop, passed with the reset-Y flag set.
        if (!string.IsNullOrEmpty(currentAirAnimation) && hitAni == currentAirAnimation || isInKnockBackHit)//在空中连击
        {
          if (!isInGround)
          {
            if (airJuggleHitTime <= 0)
            {
              airJuggleHitTime = Time.fixedTime;
            }
            if (Time.fixedTime - airJuggleHitTime < maxAirJuggleHitTime && hit.isAirForce)
            {
              Force airForce = Force.Allocate();
              airForce.Type = ForceMode.Impulse;
              float gravity = Mathf.Abs(Physics2D.gravity.y);
              float time = Mathf.Sqrt(1 / (gravity * m_rig_gravityScale));
              airForce.Value.y = time * gravity * m_rig_gravityScale * m_rigidbody2d.mass;
              AddForce(airForce, false, true, false);
              Force.Release(airForce);
            }
          }
        }
      }
      // Final sort: a grounded role with no animation falls back to Hit1 at normal speed; air and
      // knockback animations get stunTime2 = flight time + 0.5 s and count as an air hit; any
      // other animation drops the lift.
      if (string.IsNullOrEmpty(hitAni) && isInGround)
      {
        hitAni = "Hit1";
        currentHitAnimationSpeed = 1f;
      }
      else if (hitAni == "AirHit1" || hitAni == "AirHit2" || hitAni == "KnockBack1"
        || hitAni == "KnockBack2" || hitAni == currentAirAnimation)
      {
        stunTime2 = hitAirTime + 0.5f;
        isAirHit = true;
      }
      else
      {
        pushY = 0;
      }
    }
    else
    {
      // Outside the air branch an empty animation falls back to Hit1 and the speed returns to 1.
      if (string.IsNullOrEmpty(hitAni))
      {
        hitAni = "Hit1";
      }
      currentHitAnimationSpeed = 1f;
    }
    if (!realCannotAddForce)
    {
      // The hit's force is cloned so the shared hit data keeps its value while Y is replaced by
      // the computed lift.
      Force pushForce = CloneObject.Clone(hit.pushForce) as Force;
      pushForce.Value = new Vector3(pushForce.Value.x, pushY);
      AddForce(pushForce, hit.resetPreviousXPush, hit.resetPreviousYPush, hit.resetPreviousZPush);
    }

    // Flags are recomputed from the final animation, so a ground Crumple that chose KnockBack2 is
    // handled as a knockback below.
    isKnockDown = hitAni == "KnockDown1" || hitAni == "KnockDown2";
    isKnockBack = hitAni == "KnockBack1" || hitAni == "KnockBack2";

    if (isKnockDown)
    {
      // A knockdown stun has no time limit here.
      currentHitStunTime = float.PositiveInfinity;
    }
    if (!realCannotAddForce)
    {
      // 行走中被击退，去掉自身行走速度
      if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
      {
        Vector2 vel = m_rigidbody2d.velocity;
        if (moveVelocity.x > 0 && vel.x > 0)
        {
          vel.x = moveVelocity.x > vel.x ? 0 : vel.x - moveVelocity.x;
        }
        else if (moveVelocity.x < 0 && vel.x < 0)
        {
          vel.x = moveVelocity.x < vel.x ? 0 : vel.x - moveVelocity.x;
        }
        m_rigidbody2d.velocity = vel;
      }
    }

    if (!IsDie)
    {
      getHitResult.isAirHit = isAirHit;
      // While already in a knockback or air hit, or with animation changes blocked, the stun is
      // only extended, never shortened, and no new animation starts; currentHitAnimation changes
      // only when no hit animation is active.
      if (isInKnockBackHit || isInAirHit || m_buffController.isCannotChangeAnimHit || realCannotChangeAnim)
      {
        stunTime1 = Mathf.Max(hitEffect == null ? 0.6f : hitEffect.freezingTime, stunTime1);
        if (!doHitAnimation)
        {
          currentHitAnimation = hitAni;
        }
      }
      else if (!isKnockBack && !isKnockDown)
      {
        // Light reaction: falls back to Hit1 when the state is missing, stops AI and any attack,
        // skill or combo, and plays the hit animation.
        if (!IsExistStatus(hitAni))
        {
          hitAni = "Hit1";
        }
        CancelAIInvoke();
        if (IsAttackAniIng)
          IsCut = true;
        if (IsASetAttack)
        {
          IsASetAttack = false;
          ASetNum = 0;
        }
        BreakeSkillAndAttack();
        // An animator frozen at speed 0 is restarted before switching to a different state.
        if (animator.speed == 0 && curretStuts != hitAni)
        {
          SetAnimationSpeed(1f);
        }
        SetStutus(hitAni);
        BackLongPress();
        stunTime1 = Mathf.Max(hitEffect == null ? 0.6f : hitEffect.freezingTime, stunTime1);
        IsHurt = true;
        currentHitAnimation = hitAni;
        doHitAnimation = true;
        getHitResult.isPlayAnimation = true;
        // Only a ground hit refills hitRecover, and only after it has run out; while it stays
        // positive the armor check above absorbs later reactions.
        if (!isAirHit && hitRecover <= 0)
        {
          hitRecover = _data.hitRecover;
        }
      }
      else
      {
        // Knockback and knockdown: movement stops, the state is set at once, and stun lasts at
        // least the effect's freezing time or 0.8 s; IsHurtFly marks a knockback.
        CancelAIInvoke();
        moveVelocity = Vector2.zero;
        SetAnimationSpeed(1f);
        if (!IsExistStatus(hitAni))
        {
          hitAni = "Hit1";
        }
        SetStatusNow(hitAni);
        BreakeSkillAndAttack();
        stunTime1 = Mathf.Max(hitEffect == null ? 0.8f : hitEffect.freezingTime, stunTime1);
        IsHurt = true;
        IsHurtFly = isKnockBack;
        currentHitAnimation = hitAni;
        doHitAnimation = true;
        BackLongPress();
        getHitResult.isPlayAnimation = true;
      }
    }
    else
    {
      // A dead role reports the animation as played without any state being set here.
      getHitResult.isPlayAnimation = true;
    }

    return getHitResult;
  }
  #endregion
}
