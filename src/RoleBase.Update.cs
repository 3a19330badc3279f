/*
 * Runs a battle role's frame work. Update does debug logging, enemy removal when the fight closes,
 * and ground snapping while paused. FixedUpdate runs root motion, movement, animator-state timing,
 * physics and stun, but only once the fight has started and the role is valid. LateUpdate
 * refreshes the downward ground raycast and places the shadow and selection aperture from its
 * hits. Root motion goes through a RoleBaseOnAnimatorMove helper on the animator's object, which
 * forwards OnAnimatorMove to IOnAnimatorMove. Skill checks read _data, except that "Aoyi" is gated
 * by rage. FightEnd disables the role and clears buffs, riders, coroutines and velocity.
 */
using UnityEngine;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using Battle.SMBehaviour.Common;
using LayerM;


public partial class RoleBase : BattleStageObject, IOnTriggerTest, IAIRole,IUIRole
{
    #region MonoBehaviourInstance
    protected virtual void Update()
    {
        // Invalid roles skip all per-frame work, including the pause handling below.
        if (!_valid)
            return;

        if(isShowState)
            ShowState();

        if (GameInfo.isReadyToCloseFight)
            removeEnemy();

        // While paused, ground contact comes from comparing collider bounds with every
        // Ground-tagged object, not from the raycast used elsewhere.
        if (FightPause.isPause)
        {
            HandleAirGroundOnPause();
        }
    }

    private void HandleAirGroundOnPause()
    {
        if (null == _collider)
        {
            return;
        }
        
        // rolezDif is the bottom edge of the role's collider, and t below is the top edge of each
        // ground collider.
        var b = _collider.bounds;
        var rolezDif = b.center.y - b.extents.y;

        bool hasGround = false;

        // This searches the whole scene on every paused frame.
        var res = GameObject.FindGameObjectsWithTag("Ground");//把Backgraound也设置为地板 等特殊情况 只能用这种方式
        foreach(var r in res)
        {
            // Each Ground-tagged object must carry a Collider2D, since target is read without a
            // check.
            var target = r.GetComponent<Collider2D>();
            var c = target.bounds;
            var t = c.center.y + c.extents.y;
            //背景口较小
            if (rolezDif <= t + 0.2f)
            {
                var trolePos = m_transform.position;
                trolePos.y += t - rolezDif;
                m_transform.position = trolePos;

                hasGround = true;
                // Only the first match, in FindGameObjectsWithTag order, is used.
                break;
            }
        }
        
        // isInGround is rewritten every paused frame and is false when nothing matched.
        // IOnAnimatorMove reads it to cancel downward steps.
        isInGround = hasGround;
    }

    protected override void FixedUpdate()
    {
        // Nothing below runs before the fight starts, not even the base FixedUpdate.
        if(!_valid || !GameInfo.isStartFight)
        {
            return;
        }

        // In networked play the local root motion, the control and pause checks, and the movement
        // and OnUpdate calls are skipped. State info, physics and stun still run.
        if (GameInfo.curProcessType != PROCESSTYPE.NET)//联网对战中不要该处理
        {
            ProcessApplyRootMotion();
            // Clearing Control (FightEnd does) or pausing returns from the whole method. State
            // info, physics, stun and the base FixedUpdate then stop too.
            if (!GetStateType(RoleStateType.Control))
                return;

            if (Pause)
                return;

            // Sprint movement and OnUpdate wait until _isAfterStartSelet is set.
            if (_isAfterStartSelet)
            {
                Sprint_MoveDis();
                OnUpdate();
            }
        }
        ApplyStateInfo();
        ApplyPhysic();
        ApplyStun();

        base.FixedUpdate();
    }

    protected override void LateUpdate()
    {
        ProcessApplyRootMotion();
        if (this.GetStateType(RoleStateType.Control))
        {
            // The raycast must come first, because shadow and aperture placement read
            // raycastHitGroundInfo and raycastHitGroundInfoNum.
            ApplyRayCastHitGroundInfo();
            ApplyShadowTr();
            ApplySelectApTr();
        }
        base.LateUpdate();
    }

    public virtual void OnTriggerTestEnter(OnTriggerTest owner, Collider other)
    {
    }

    public virtual void OnTriggerTestStay(OnTriggerTest owner, Collider other)
    {
    }

    public virtual void OnTriggerTestExit(OnTriggerTest owner, Collider other)
    {
    }

    public virtual void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other)
    {
        // A hit on a child collider is reported as the object holding its Rigidbody2D, so a body
        // built from several colliders reaches OnTrigger as one object.
        if(other.attachedRigidbody != null)
        {
            OnTrigger(other.attachedRigidbody.gameObject);
        }
        else
        {
            OnTrigger(other.gameObject);
        }
        
    }

    public virtual void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other)
    {
        // This resolves the object the same way as on enter, once for every frame the overlap
        // lasts.
        if (other.attachedRigidbody != null)
        {
            OnTrigger(other.attachedRigidbody.gameObject);
        }
        else
        {
            OnTrigger(other.gameObject);
        }
    }

    public virtual void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other)
    {

    }
    #endregion

    #region Public_Functions
    public void CameraShake(float time = 0.3f, float _y = 0.3f)
    {
        if (InGameManager.IsValid())
            InGameManager.I.CameraShake(time, _y);
    }
    
    /// <summary>
    /// Returns the remaining cooldown, or 0 without data. For Aoyi it is the rage still missing:
    /// MaxRage 100 with rage 70 gives 30, and it stays 0 once rage reaches or exceeds the max.
    /// </summary>
    public float GetCd(string id)
    {
        if (_data == null)
            return 0;
        
        if (id == "Aoyi")
            return Mathf.Max(MaxRage - rage, 0);

        return _data.GetCd(id);
    }
    
    public float GetCdMax(string id)
    {
        if (_data == null)
            return 0;
        
        // Aoyi's full cooldown is MaxRage, so GetCd divided by GetCdMax gives the fraction of rage
        // still missing.
        if (id == "Aoyi")
            return MaxRage;
        
        return _data.GetCdMax(id);
    }

    /// <summary>
    /// Checks in order: the skill exists, the role is free to act, the cooldown or rage is ready,
    /// the animator has a state named after the id, and every SpellCard buff of the skill is
    /// accepted by CallBuff.
    /// </summary>
    public bool GetCanSkill(string id)
    {
        // Unlike GetCd, this expects _data to be set.
        if (!_data.skills.ContainsKey(id))
            return false;

        var useTurnState = true;
        if(id == "Mount")//骑乘用回合状态不重要
            useTurnState = false;

        // Pause and silence block every skill. The attack, skill, death, hurt, sprint, freeze and
        // fall states block every skill except Mount.
        if (Pause || realSilence || (useTurnState && (IsAttackAniIng || IsSkill || IsDie || IsHurtFly || IsSprint || realIsFreeze || isFall || isStandUp || isFallDown)))
            return false;

        // Aoyi needs rage at least MaxRage. Other skills defer to _data's own check.
        if (id == "Aoyi")
        {
            if (MaxRage > rage)
                return false;
        }
        else if(!_data.IsCanUseSkill(id))
            return false;
        
        // Every skill except Mount must have a layer-0 animator state of the same name.
        if(id != "Mount")
        {
            if (!IsExistStatus(id))
                return false;
        }
        //出场
        var userSkillBuffs = _data.skills[id].us.UserSkillBuffs;
        for (int i = 0, iMax = userSkillBuffs.Count; i < iMax; ++i)
        {
            var usb = userSkillBuffs[i];
            // Only SpellCard buffs consult CallBuff, and they pass when the role has no CallBuff
            // component.
            if (usb.BaseSkillBuff.type == (int)BuffType.SpellCard)
            {
                var callBuff = GetComponent<CallBuff>();
                if(callBuff != null)
                {
                    if(!callBuff.IsCanSkill(usb.BaseSkillBuff))
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }
    
    private void SetFirstCd()
    {
        foreach (KeyValuePair<string, SkillData> p in Data.skills)
        {
            // Calls Reset on each skill with its own cdRestFirst value.
            p.Value.Reset(p.Value.cdRestFirst);
        }
    }

    private void ProChangeHandle()
    {
        if (Data == null || Data.changePro == null)
            return;
        // Schedules ChangePro to repeat every interval seconds, with the first call after one
        // interval. Calling this twice schedules it twice.
        InvokeRepeating("ChangePro", Data.changePro.interval, Data.changePro.interval);
    }
        
    private void ChangePro()    
    {
        if (Data == null || Data.changePro == null)
        {
            // The repeat cancels itself once the data or changePro is gone.
            CancelInvoke("ChangePro");
            return;
        }
        // Attack compounds on each tick. With atkR 0.1, an attack of 100 becomes 110, then 121,
        // then 133.1.
        Data.property.attack *= Data.changePro.atkR + 1f;
    }
    
    public bool IsExistStatus(string s)
    {
        // Caches whether "Base Layer.<id>" exists on layer 0, so the animator is asked once per
        // id. The first answer is kept for the life of the role.
        if(!_existStatus.ContainsKey(s))
        {
            var b = animator.HasState(0, Animator.StringToHash("Base Layer." + s));
            _existStatus.Add(s, b);
        }
        return _existStatus[s];
    }
    
    public virtual void FightEnd()
    {
        
        // Detaches the role so it sits at the scene root.
        if (m_transform.parent != null)
        {
            m_transform.SetParent(null);
        }
        
        Valid(false);

        // Riders are removed before listRide is cleared below.
        for(int i = 0,max = listRide.Count; i < max;++i)
        {
            if (listRide[i] != null)
                listRide[i].removeEnemy();
        }

        if (IsStealth)
        {
            SetHideAndAppear(true, false);
        }

        listRide.Clear();
        CheckBloodTerack(false);
        m_buffController.RemoveAllBuff();
        // Clearing Control makes FixedUpdate return early and makes LateUpdate skip ground, shadow
        // and aperture work from now on.
        SetStateType(RoleStateType.Control, false);
        StopAllCoroutines();

        // Both the stored move velocity and the rigidbody velocity are zeroed.
        this.moveVelocity = Vector2.zero;
        m_rigidbody2d.velocity = Vector2.zero;

        ReleaseAppliedForces();
        
        WhiteBody(1);

        SetFace("right");

        if(selectApertureTr)
            selectApertureTr.localPosition = new Vector3(0,0,999);

        // Disabling the component stops Unity's Update, FixedUpdate and LateUpdate calls on it.
        enabled = false;
        CleanEvent();
    }

    public virtual void AddExp()
    {
    }
    #endregion


    #region Property_2
    private void SetStateType(RoleStateType type, bool state)
    {
        dicCanDo[type] = state;
    }
    protected bool GetStateType(RoleStateType type)
    {
        // A state type never set counts as allowed, so control holds until SetStateType stores
        // false.
        if (!dicCanDo.ContainsKey(type))
            return true;
        return dicCanDo[type];
    }
    
    public override bool canSelected
    {
        get
        {
            // Requires the flag, validity, being alive, being inside the camera view (when a
            // camera manager exists) and not being in the start animation.
            return _canSelected && _valid && !IsDie && (cameraManager == null || cameraManager.IsInScene(m_transform)) && !isInStartAnimation;
        }
    }

    public virtual float viewDis
    {
        get
        {
            // Effectively unlimited. Subclasses override it to narrow GetViewOpposition.
            return 99999;
        }
    }

    public float focusDis
    {
        get
        {
            return _data.focusDis;
        }
    }
    #endregion

    
    protected virtual void DorpItem(string _str)
    {
        // Counts the award for Data.awardsId, then spawns the goods named by _str at the role's
        // position.
        GameInfo.AddAwardNum(Data.awardsId);
        DorpGoods.DorpGoodsInIt(_str, m_transform.position);
    }
    
    public void AddBuffIcon(GameObject obj)
    {
        if (buffUIController != null)
            buffUIController.AddBuffIcon(obj);
    }
    
    public void RemoveBuffIcon(GameObject obj)
    {
        if (buffUIController != null)
            buffUIController.RemoveBuffIcon(obj);
    }
    //这个有animator在声明时会调用
    public virtual void IOnAnimatorMove()
    {
        //补Animator Scale的坑
        if(_animatorScale == Vector3.zero)
            _animatorScale = animator.transform.localScale;
        
        // With root motion off, the animator is told to stop applying it too, and no movement is
        // taken from it.
        if (!ApplyRootMotion)
        {
            if(animator.applyRootMotion)
                animator.applyRootMotion = false;
            return;
        }

        if (animator == null)
        {
            return;
        }
        
        if(!animator.applyRootMotion)
            animator.applyRootMotion = true;

        // Converts the animator's frame delta into role movement: it is divided by the animator's
        // recorded local scale, then x is multiplied by AnimatorDeltaPositionScale.x. Delta x 0.2
        // with scale x 2 and factor 1.5 gives 0.15.
        Vector3 newPosition = animator.deltaPosition;

        newPosition.x /= _animatorScale.x;
        newPosition.y /= _animatorScale.y;
        newPosition.z /= _animatorScale.z;
        newPosition.x *= AnimatorDeltaPositionScale.x;

        // Refreshes the ground raycast so the clamp below uses this frame's ground point.
        ApplyRayCastHitGroundInfo();

        // If the step would end below the first ground hit, y is set to reach that point exactly,
        // measured from the rigidbody position.
        if (raycastHitGroundInfo.Length > 0 && m_transform.position.y + newPosition.y < raycastHitGroundInfo[0].point.y)
        {
            newPosition.y = raycastHitGroundInfo[0].point.y - m_rigidbody2d.position.y;
        }
        // On ground, any downward step cancels the whole delta, x included. In the air, the
        // vertical part is scaled by AnimatorDeltaPositionScale.y.
        if (isInGround)
        {
            if(newPosition.y < 0)
                newPosition = Vector3.zero;
        }
        else
        {
            newPosition.y *= AnimatorDeltaPositionScale.y;
        }
        
        m_transform.position += newPosition;
        m_transform.rotation *= animator.deltaRotation;

    }
    //在FixedUpdate、LateUpdate中要调用此方法。无法响应动画播放变化生成动画中的数据，通过大量测试与实验此方法最好
    public void ProcessApplyRootMotion()
    {
        // Keeps the forwarding helper present exactly while ApplyRootMotion is true. The helper's
        // OnAnimatorMove is what calls IOnAnimatorMove.
        if (ApplyRootMotion)
        {
            if (roleBaseOnAnimatorMove == null)
            {
                if(animator == null)
                {
                    return;
                }
                roleBaseOnAnimatorMove = animator.gameObject.AddComponent<RoleBaseOnAnimatorMove>();
                // Zeroes a child animator's local position and rotation so only the role's own
                // transform carries the motion.
                if (animator.gameObject != gameObject)
                {
                    animator.transform.localPosition = Vector3.zero;
                    animator.transform.localRotation = Quaternion.identity;
                }
            }
        }
        else if (roleBaseOnAnimatorMove != null)
        {
            // DestroyImmediate removes the helper at once, so no further OnAnimatorMove reaches
            // IOnAnimatorMove.
            DestroyImmediate(roleBaseOnAnimatorMove);
            roleBaseOnAnimatorMove = null;
        }

    }

    public override void PredictEnter(Battle.Effect.PredictEffect predict)
    {
        base.PredictEnter(predict);
    }

    public override void PredictUpdate(Battle.Effect.PredictEffect predict)
    {
        base.PredictUpdate(predict);
    }

    public override void PredictExit(Battle.Effect.PredictEffect predict)
    {
        base.PredictExit(predict);
    }
    //旧有 与上方一致，获取双方对立阵营角色集合
    public virtual List<RoleBase> GetViewOpposition()
    {
        // Uses viewDis, which is 99999 unless overridden.
        return GetViewOpposition(viewDis);
    }
    //用于战斗场景获取双方对立阵营角色集合
    public virtual List<RoleBase> GetViewOpposition(float viewDis)
    {
        List<RoleBase> list = new List<RoleBase>();
        // Enemy-tagged roles look at self-side roles, and Player or Friend roles look at
        // opponents. Any other tag gets an empty list. Distance is 2D and ignores z.
        if (m_tag == "Enemy")
        {
            for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; ++i)
            {
                {
                    float fdis = Vector2.Distance(m_transform.position, GameInfo.SelfSideStageObjects.RoleList[i].gameObject.transform.position);
                    if (fdis <= viewDis)
                        list.Add(GameInfo.SelfSideStageObjects.RoleList[i]);
                }
            }
        }
        else if (m_tag == "Player" || m_tag == "Friend")
        {
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; ++i)
            {
                {
                    float fdis = Vector2.Distance(m_transform.position, GameInfo.OpponentStageObjects.RoleList[i].gameObject.transform.position);
                    if (fdis <= viewDis)
                        list.Add(GameInfo.OpponentStageObjects.RoleList[i]);
                }
            }
        }
        return list;
    }


    public void ChangeSkillMaxCd()
    {
        // Applies the buff controller's cooldown percentage and flat addition to every skill
        // state, except skills that carry a CDExtend buff.
        float percentage = m_buffController.CDPercentage;
        float addNum = m_buffController.CDAdd;

        foreach (KeyValuePair<string, SkillData> p in Data.skills)
        {
            // States that GameInfo.IsSkill rejects are left alone.
            if (!GameInfo.IsSkill(p.Value.state))
                continue;
            
            bool c = false;
            foreach(var us in p.Value.us.UserSkillBuffs)
            {
                if (us.BaseSkillBuff.type == (int)BuffType.CDExtend)
                {
                    c = true;
                    break;
                }
            }
            
            if(false == c)
                p.Value.AddCd(percentage, addNum);
        }
    }

    public override void IStateCameraCreate(StateTestCamera data)
    {
        // Null data clears the zoom, so ApplyStateInfo stops feeding SkillZoom.
        if (null == data)
        {
            skillZoomVo = null;
            return;
        }
        
        // One SkillZoomVo, keyed by this object's hash code, is reused, and each call overwrites
        // its timing fields.
        if (null == skillZoomVo)
        {
            skillZoomVo = new SkillZoomVo(this.GetHashCode());
        }
        
        skillZoomVo.cameraSize = data.cameraSize;
        skillZoomVo.isAdd = data.isAdd;
        skillZoomVo.timeEndHold = data.timeEndHold;
        skillZoomVo.timeStartHold = data.timeStartHold;
        skillZoomVo.timeStartZoom = data.timeStartZoom;
    }
    //测试开关状态机调试工具
    private void ShowState()
    {
        // Builds one warning log with the AI and targeting state, the leader's log, then the
        // original and current attack, defenses and hp.
        string s = name + "\n";
        s += "curAiCvo:" + (curAiCvo != null ? curAiCvo.type.ToString() : "null") + "\n";
        s += "pAarm:" + (pAarm != null ? pAarm.name : "null") + "\n";
        s += "curFindType:" + (findAtkArm != null ? findAtkArm.curFindType.ToString() : "null") + "\n";
        if (leader != null)
            s += leader.Log(false) + "\n";

        s += Language.Get(44052, null, '#');
        s += "atk:" + Data.propertyOrg.attack + "\n";
        s += "pDef:" + Data.propertyOrg.pDef + "\n";
        s += "mDef:" + Data.propertyOrg.mDef + "\n";
        s += "hp:" + Data.propertyOrg.hp + "\n";
        s += Language.Get(44053, null, '#') + maxHitRecover + "\n";
        s += Language.Get(44054, null, '#');
        s += "atk:" + Data.property.attack + "\n";
        s += "pDef:" + Data.property.pDef + "\n";
        s += "mDef:" + Data.property.mDef + "\n";
        s += "hp:" + Data.property.hp + "\n";
        s += Language.Get(44055, null, '#') + maxHitRecover + "\n";

        Debug.LogWarning(s);
    }


    /// <summary>
    /// Explicit interface members give IAIRole the role's own gameObject and tag.
    /// </summary>
    GameObject IAIRole.gameObject
    {
        get
        {
            return this.gameObject;
        }
    }
    string IAIRole.m_tag
    {
        get
        {
            return this.m_tag;

        }
    }

    /// <summary>
    /// Bundles a role's trigger objects, animator, shadow transform and scale, mass and scale as
    /// one value.
    /// </summary>
    public struct OriginalInfo
    {
        public GameObject hurtTrigger;
        public GameObject bodyTrigger;
        public Animator animator;
        public Transform shadowTr;
        public Vector3 shadowScale;
        public float mass;
        public Vector3 scale;
    }
}
#region 派生类
/// <summary>
/// Lives on the animator's GameObject, because Unity sends OnAnimatorMove only to scripts on that
/// object, and forwards the call to the owning RoleBase.
/// </summary>
public class RoleBaseOnAnimatorMove : MonoBehaviour
{
    public RoleBase roleBase;
    void Start()
    {
        // When added without a reference, it finds its owner upward and registers itself so
        // ProcessApplyRootMotion does not add a second helper.
        if (roleBase == null)
            roleBase = base.GetComponentInParent<RoleBase>();
        if (roleBase != null)
        {
            roleBase.roleBaseOnAnimatorMove = this;
            if (roleBase.gameObject != gameObject)
            {
                transform.localPosition = Vector3.zero;
                transform.localRotation = Quaternion.identity;
            }
        }
    }
    protected void OnAnimatorMove()
    {
        if (roleBase != null)
            roleBase.IOnAnimatorMove();
    }
}
#endregion

#region 类定义
public partial class RoleBase
{
    public bool IsInKnock()
    {
        return currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockDown1" || currentHitAnimation == "KnockDown2" || currentHitAnimation == "KnockDown2";
    }

    public void ApplyStateInfo()
    {
        // PositiveInfinity marks a value still to be measured. Once the animator is in the named
        // state, the clip length is read and the field becomes finite, so each measurement happens
        // once.
        AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        #region hitAnimationSpeed
        if (currentHitAnimationSpeed == float.PositiveInfinity)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentHitAnimation))
            {
                if (hitAirUpTime > 0)
                {
                    // Stretches the hit clip to last hitAirUpTime. A 0.8 s clip at animator speed
                    // 1 with hitAirUpTime 0.4 gives speed 2.
                    currentHitAnimationSpeed = (animatorStateInfo.length * animator.speed) / hitAirUpTime;
                    SetAnimationSpeed(currentHitAnimationSpeed);
                    // Re-reads the state info after the speed change so the sections below use
                    // fresh values.
                    animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                }
                else
                {
                    currentHitAnimationSpeed = 1;
                    SetAnimationSpeed(currentHitAnimationSpeed);
                }
            }
        }
        #endregion
        #region currentHitStunTime
        if (currentHitStunTime == float.PositiveInfinity)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentHitAnimation))
            {
                // Stun is the knock-down clip length plus 0.5, 0.6 or 0.7 s, or a flat 1.5 s for
                // any other hit. A 1.2 s KnockDown2 gives 1.8 s.
                if (currentHitAnimation == "KnockDown1")
                {
                    stunTime2 = animatorStateInfo.length + 0.5f;
                }
                else if (currentHitAnimation == "KnockDown2")
                {
                    stunTime2 = animatorStateInfo.length + 0.6f;
                }
                else if (currentHitAnimation == "KnockDown3")
                {
                    stunTime2 = animatorStateInfo.length + 0.7f;
                }
                else
                {
                    stunTime2 = 1.5f;
                }
                // Any finite value marks the stun as measured.
                currentHitStunTime = 1;
            }

        }
        #endregion

        #region standUp
        if (standUpAnimationSpeed == float.PositiveInfinity)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(standUpAnimation))
            {
                // Fits the stand-up clip into standUpTime, the same way as the hit speed above.
                standUpAnimationSpeed = (animatorStateInfo.length * animator.speed) / standUpTime;
                SetAnimationSpeed(standUpAnimationSpeed);
                animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
            }
        }
        #endregion
        #region checkAirAnimation
        if (checkAirAnimation)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentAirAnimation))
            {
                // Air stun is clip length times state speed, plus 0.5 s and one physics step. A
                // 1.0 s clip at speed 1 with a 0.02 step gives 1.52 s.
                stunTime2 = animatorStateInfo.length * animatorStateInfo.speed + 0.5f + Time.fixedDeltaTime;
                checkAirAnimation = false;
            }
        }
        #endregion

        #region checkHitAnimation
        // Clears the pending-hit flag once the animator has actually entered the hit state.
        if (doHitAnimation && !string.IsNullOrEmpty(currentHitAnimation) && animatorStateInfo.IsName(currentHitAnimation))
        {
            doHitAnimation = false;
        }
        #endregion

        if (skillZoomVo != null)
        {
            // Feeds the current state's progress to SkillZoom on each physics step while a zoom is
            // set.
            SkillZoom.I.OnUpdateSkill(animatorStateInfo.normalizedTime, animatorStateInfo.length, skillZoomVo);
        }
    }

    public void ApplyTargetPush()
    {
        // ++i and --i cancel, so each pass handles index 0 and then removes it, draining the list
        // in order.
        for (int i = 0; i < pushForceTargetOnThisFixedUpdate2.Count; ++i, --i)
        {
            if (pushForceTargetOnThisFixedUpdate2[i] != null)
            {
                RoleBase roleMin = pushForceTargetOnThisFixedUpdate2[i] as RoleBase;
                float dis = Vector2.Distance(roleMin.m_transform.position, this.m_transform.position);
                float disT = dis;
                // Only the sign of the horizontal velocity counts, and zero velocity gives a zero
                // vector and so no push.
                Vector2 dir = new Vector2(this.m_rigidbody2d.velocity.x, 0).normalized;
                LayerMask layerNPC = (LayerMask)(1 << LayerMask.NameToLayer("Enemy"));
                LayerMask layerN1 = (LayerMask)(1 << m_gameObject.layer);
                // One 20-slot buffer is shared by both casts, so only the first 20 hits of each
                // are seen.
                RaycastHit2D[] results = new RaycastHit2D[20];
                // Casts from the target back toward this role to find the gap to this role's solid
                // collider. The second cast goes from this role forward on the Enemy layer to find
                // the gap to the target. Both gaps are taken off the centre distance.
                int numMin = Physics2D.BoxCastNonAlloc(roleMin._collider.bounds.center, new Vector2(0.001f, roleMin._collider.bounds.size.y), 0f, -dir, results, dis, layerN1);
                for (int j = 0; j < numMin; ++j)
                {
                    if (results[j].collider.isTrigger == false && results[j].transform == m_transform)
                    {
                        disT -= results[j].distance;
                        break;
                    }
                }
                int num  = Physics2D.BoxCastNonAlloc(_collider.bounds.center, new Vector2(0.001f, _collider.bounds.size.y), 0f, dir  , results, dis, layerNPC);
                for (int j = 0; j < num; ++j)
                {
                    if (results[j].collider.isTrigger == false && results[j].transform == roleMin.m_transform)
                    {
                        disT -= results[j].distance;
                        break;
                    }
                }
                // Moves the target by disT times 5 per second. disT 0.4 with a 0.02 step moves it
                // 0.04.
                roleMin.m_rigidbody2d.MovePosition(roleMin.m_rigidbody2d.position + dir * disT * Time.fixedDeltaTime * 5);
            }
            pushForceTargetOnThisFixedUpdate2.RemoveAt(i);

        }
    }

    #region Character_Effect

    /// <summary>
    /// 每次调用碰撞到的所有格挡数量
    /// </summary>
    //Vector.down不能变，F2当前逻辑位置往下扔信息
    public void ApplyRayCastHitGroundInfo()
    {
        if (_collider != null)
        {
            LayerMask layers = (LayerMask)(1 << LayerMask.NameToLayer("Ground"));
            // Casts straight down from the collider's bottom centre against the Ground layer with
            // no range limit. The raycastHitGroundInfo buffer is filled up to its length, and the
            // count is kept. Without a collider, the previous results stay.
            raycastHitGroundInfoNum = Physics2D.RaycastNonAlloc(_collider.bounds.center + Vector3.down * (_collider.bounds.size.y / 2), Vector2.down, raycastHitGroundInfo, float.PositiveInfinity, layers);
        }
    }

    public RaycastHit2D RayCastHitGroundInfo(Vector2 origin)
    {
        RaycastHit2D[] results = new RaycastHit2D[1];//依据碰撞格挡的Layer筛选出来了所有碰撞到的格挡信息
        LayerMask layers = (LayerMask)(1 << LayerMask.NameToLayer("Ground"));
        // With no hit, results[0] stays default and its collider is null.
        Physics2D.RaycastNonAlloc(origin, Vector2.down, results, float.PositiveInfinity, layers);
        return results[0];
    }

    //阴影
    public void ApplyShadowTr()
    {
        //需要判断阴影
        if (shadowTr == null)
        {
            // Dropping the cached renderer forces a fresh lookup when a shadow is assigned again.
            lastShaderTr = null;
            shaderSpriteRender = null;
            return;
        }
        //有碰撞的格挡
        for (int i = 0; i < raycastHitGroundInfoNum; i++)
        {
            // Every hit overwrites the position, so the last hit in the buffer decides where the
            // shadow sits.
            shadowTr.position = new Vector3(m_rigidbody2d.position.x, raycastHitGroundInfo[i].point.y, m_transform.position.z);
            // Size and alpha fade with height, using f = (10 - distance) / 10 kept within 0.005 to
            // 1. At 3 units up, the scale is 0.7 and alpha 0.77. At 10 or more, f is 0.01.
            float f = Mathf.Clamp(Mathf.Max(0.01f, (10f - raycastHitGroundInfo[i].distance) / 10f), 0.005f, 1.0f);//需要跳跃，需要包含abs
            //修改阴影大小
            shadowTr.localScale = shadowLocalScale * f;
            if (lastShaderTr != shadowTr)
            {
                // The renderer is looked up again whenever shadowTr differs from lastShaderTr.
                shaderSpriteRender = shadowTr.GetComponentInChildren<SpriteRenderer>();
            }
            Color color = shaderSpriteRender.color;
            color.a = f * 1.1f;
            shaderSpriteRender.color = color;
        }

        if (LayerManager.valid)
        {
            if (selectApertureTr != null)
            {
                LayerManager.I.UpdateShadow(selectApertureTr, -10f);
            }
            if (shadowTr != null)
            {
                LayerManager.I.UpdateShadow(shadowTr, 0.0f);
            }
        }
    }

    public void ApplySelectApTr()
    {
        if (selectApertureTr == null)
        {
            lastselectApertureTr = null;
            selectApertureRender = null;
            return;
        }

        for (int i = 0; i < raycastHitGroundInfoNum; i++)
        {
            // Uses the same placement and fade as the shadow, but keeps the aperture's own z.
            selectApertureTr.position = new Vector3(m_rigidbody2d.position.x, raycastHitGroundInfo[i].point.y, selectApertureTr.position.z);
            float f = Mathf.Clamp(Mathf.Max(0.01f, (10f - raycastHitGroundInfo[i].distance) / 10f), 0.005f, 1.0f);//需要跳跃，需要包含abs
            selectApertureTr.localScale = selectAppeartureLocalScale * f;
            if (lastselectApertureTr != selectApertureTr)
            {
                selectApertureRender = selectApertureTr.GetComponentInChildren<SpriteRenderer>();
            }
            Color color = selectApertureRender.color;
            color.a = f * 1.1f;
            selectApertureRender.color = color;

        }
    }

    #endregion

    public bool IsInSkillAndAttack()
    {
        return IsInAttack() || IsInSkill();
    }

    public bool IsInAttack()
    {
        // Attack means the states Attack1 to Attack5 by name.
        return curretStuts == "Attack1" || curretStuts == "Attack2" || curretStuts == "Attack3" || curretStuts == "Attack4" || curretStuts == "Attack5";
    }

    public bool IsInSkill()
    {
        // Skill covers Skill1 to Skill10, Aoyi and both Attack_Shoot states.
        return curretStuts == "Skill1" || curretStuts == "Skill2" || curretStuts == "Skill3" || curretStuts == "Skill4" || curretStuts == "Skill5" || curretStuts == "Skill6" || curretStuts == "Skill7" || curretStuts == "Skill8" || curretStuts == "Skill9" || curretStuts == "Skill10" || curretStuts == "Aoyi" || curretStuts == "Attack_Shoot" || curretStuts == "Attack_Shoot1";
    }
}
#endregion
