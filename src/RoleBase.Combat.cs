/*
 * Runs a battle role's combat life. Normal attacks, queued skill taps, button skills and the mount
 * summon all reach SetStutus, which refuses changes while an attack, skill, death, knock-up,
 * sprint or start animation is running, and then SetStatusNow, which switches the Animator and
 * raises OnSetStatus. Hurt lowers hit-recovery and hp, raises damage once hit-recovery is used up,
 * grants rage, and calls HpZero. HpZero starts the OnDie coroutine, and removal goes on through
 * remove and removeEnemy back to the pool. The rest covers win movement, blood-bar visibility,
 * tinting of sprites and the Spine skeleton, and hurt shake or repel, mostly keyed on the shared
 * curretStuts string and the IsDie, _valid and _hideOrappear flags.
 */
using System.Collections;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using Battle.Enum;
using DG.Tweening;
using Effect;
using Spine;
using Spine.Unity;
using UnityEngine;
using Event = Spine.Event;
using Math = System.Math;

/// <summary>
/// 角色基类，角色相关的处理都依托于本逻辑
/// </summary>
public partial class RoleBase : BattleStageObject, IOnTriggerTest, IAIRole, IUIRole
{
  #region 攻击相关的逻辑处理
  /// <summary>
  /// 普通攻击入口
  /// </summary>
  public void NormalAttack(bool isCD = false)
  {
    // Attacks only when the cooldown counter is zero or the caller forces it with isCD. The
    // counter is then reset from curAtk.cd, so an attack whose cd is zero allows back-to-back
    // calls.
    if (cd == 0 || isCD)
    {
      // Needs a living role and a non-null pAarm. Otherwise nothing happens and cd is left as it
      // was.
      if (!IsDie && pAarm)
      {
        //客户端暂时不处理攻击方向，若处理需要转方向 
        ControllerNormalAttack(0, 0);
        cd = curAtk.cd;
      }
    }
  }

  /// <summary>
  /// Queues a skill tap that arrives while an attack, skill or sprint animation is playing, for the
  /// combo logic to use later. Taps made in any other state are ignored here.
  /// </summary>
  public void ClickNotesSkill(string name)
  {
    if (IsAttackAniIng || IsSkill || IsSprint)
    {
      // Only skills whose cooldown is exactly zero are queued.
      if (GetCd(name) == 0f)
      {
        //点击技能的时候走技能逻辑
        if (name == "Aoyi")
        {
          // Aoyi maps to 500. Skill20 and Skill30 take the digit at index 5 times 100, so Skill20
          // gives 200. Any other name takes that digit times 10, so Skill2 gives 20. A name
          // shorter than six characters makes Substring throw, and a non-digit there makes
          // int.Parse throw.
          ClickSkillId = 500;
        }
        else if (name == "Skill20" || name == "Skill30")
        {
          ClickSkillId = int.Parse(name.Substring(5, 1)) * 100;
        }
        else
        {
          ClickSkillId = int.Parse(name.Substring(5, 1)) * 10;
        }

        // In third mode, a second pending skill (NextOne) is stored only if none is pending yet
        // and the role is still in the state recorded by the earlier tap (NextCurrent). Clearing
        // NextCurrent afterwards keeps a later tap from overwriting it.
        if (IsThird)
        {
          if (!IsNextOneAttack && curretStuts == NextCurrent)
          {
            NextOne = ClickSkillId;
            IsNextOneAttack = true;
            NextCurrent = string.Empty;
          }
        }
        else
        {
          IsNextOneAttack = false;
        }

        // Records the tap as the next skill, together with the state and the name it was queued
        // in.
        if (!IsNextAttack || Isteach || IsNextAttack)
        {
          Next = ClickSkillId;
          IsNextAttack = true;
          NextCurrent = curretStuts;
          NextName = name;
        }
      }
    }
  }

  /// <summary>
  /// 点击按键释放技能调用
  /// </summary>
  /// <param name="key">具体的技能key</param>
  public virtual void ClickButtonSkill(string key)
  {
    // Button skills are refused while the buff controller's isChangeAnimal flag is set or the role
    // is off the ground.
    if (m_buffController.isChangeAnimal || !IsInGround())
      return;
    // Cooldown tips appear only for the main player. Whether the skill is cast is still decided by
    // GetCanSkill below.
    if (FightEntrance.MainPlayer == this)
    {
      //判断是不是cd类技能,播放CD提示
      if (GetCd(key) > 0)
      {
        if (key == "Aoyi")
        {
          DataPort.tip.ViewSys(Language.Get(44050), true);
        }
        else if (Data.GetCdMax(key) - Data.GetCd(key) > 2)
        {
          DataPort.tip.ViewSys(Language.Get(44051), true);
        }
      }
    }

    if (GetCanSkill(key))
    {
      // When the shared public cooldown manager exists, it records this cast.
      if (PublicCdManager.IsValid())
      {
        PublicCdManager.I.UseSkill(this);
      }

      // pAarm's IHit becomes the lock target first. The non-mount branch below then replaces
      // lockTargets with the AI manager's current target, or with an empty array if there is none.
      if (pAarm)
      {
        IHit tiger = pAarm.GetComponent<IHit>();
        if (tiger != null)
        {
          lockTargets = new IHit[] { tiger };
        }
      }

      // Mount summons a separate ride object instead of playing an animation on this role.
      if (key == "Mount")
      {
        PlayRideSkill();
      }
      else
      {
        IHit target = aiManager.curArm as IHit;
        if (target != null)
        {
          IHit[] targets = new IHit[] { target };
          lockTargets = targets;
        }
        else
        {
          IHit[] targets = new IHit[0];
          lockTargets = targets;
        }

        // Aoyi empties rage at once, but the state change and release wait for the Aoyi effect
        // callback. If the fight has ended by then, nothing plays. The callback uses SetStatusNow,
        // which skips the busy-state guards in SetStutus.
        if (key == "Aoyi")
        {
          rage = 0;
          InGameManager.I.ShowAoYiSkillEffect(Data.name, () =>
          {
            //设置动画暂停后，不再设置动画播放的状态
            if (GameInfo.isFightEnd)
              return;
            WalkDir = 0;
            m_rigidbody2d.velocity = Vector3.zero;
            moveVelocity = Vector2.zero;
            SetStatusNow(key);
            ReleaseSkills(key);
          });
        }
        else
        {
          // Ordinary skills stop movement and go through SetStutus, which may refuse the change
          // while another action runs. ReleaseSkills runs whether or not SetStutus accepted the
          // change.
          WalkDir = 0;
          m_rigidbody2d.velocity = Vector3.zero;
          moveVelocity = Vector2.zero;
          SetStutus(key);
          ReleaseSkills(key);
        }

        // Cancels any pending AtkValidTimeEnd call so it does not fire after the skill has
        // started.
        base.CancelInvoke("AtkValidTimeEnd");
      }
    }
  }

  /// <summary>
  /// 释放技能调用
  /// </summary>
  /// <param name="name">具体的技能名字</param>
  public virtual void ReleaseSkills(string name)
  {
    //加能量
    _data.UseSkill(name);
    // Adds rage equal to the anger value of the named skill entry, then reports the cast to
    // InGameManager.
    Rage(NameToSkillData(Data, name).anger);
    InGameManager.I.OnSkill(this);
  }

  public void PlayRideSkill()
  {
    // In PvP the Mount skill and its stats come from this role's own data. Otherwise they come
    // from the global main role data.
    FightRoleVo vo;
    if (GameInfo.fightSType.isPvp)
      vo = Data;
    else
      vo = GameInfo.mainRoleData;
    vo.UseSkill("Mount");
    FightRoleVo v = new FightRoleVo();
    // AddRide builds the ride's data from this role, the ride UI id and the Mount skill entry.
    v = GameInfo.AddRide(Data, GameInfo.rideUIId, vo.skills["Mount"]);

    Vector3 position;
    // Rides whose names contain Sheep or Redrobot spawn at the rider's x. Others spawn at the left
    // camera border plus 3 when the rider's x scale is positive, and at the right border minus 3
    // otherwise. In every case y is 0.8 and z is the rider's z plus 2.
    if (v.name.Contains("Sheep") || v.name.Contains("Redrobot"))
      position = new Vector3(transform.position.x, 0.8f, m_transform.position.z + 2);
    else
    {
      if (transform.localScale.x > 0)
        position = new Vector3(cameraManager.leftXBorder + 3f, 0.8f, m_transform.position.z + 2);
      else
        position = new Vector3(cameraManager.rightXBorder - 3f, 0.8f,
          m_transform.position.z + 2);
    }

    // The ride shares the summoner's property and casts the Mount skill as its own Skill1.
    v.property = vo.property;
    v.skills["Skill1"] = vo.skills["Mount"];

    // Creates the ride from its bundle asset, initialises it with the built data, copies the
    // rider's scale, adds it to listRide and fires onSkill for Mount.
    GameObject go = Instantiate(LoadManager.GetBundleAsset<GameObject>(v.assetBundle, v.name),
      position,
      Quaternion.identity);
    RoleBase ride = go.GetComponent<RoleBase>();
    ride.InitData(v);
    go.transform.localScale = m_transform.localScale;
    listRide.Add(ride);
    onSkill("Mount", vo);
  }
  #endregion

  //是否是拖拽角色
  protected virtual bool FlagClickDrag()
  {
    // Dragging is allowed only for a living, grounded main role that is not paused, not stealthed
    // and has no stun time left.
    if (Pause)
    {
      return false;
    }

    if (IsStealth)
    {
      return false;
    }

    if (!IsDie && IsMainRole && isInGround && allStunTime <= 0)
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// True when none of the blocking states is active. It is the same set that SetStutus refuses to
  /// interrupt.
  /// </summary>
  public bool canSetStateInBool
  {
    get { return !(IsAttackAniIng || IsSkill || IsInDie || IsHurtFly || IsSprint || IsStartAct); }
  }
  
  #region 动作相关的逻辑处理
  /// <summary>
  /// 设置动作状态机逻辑
  /// </summary>
  /// <param name="_curent">动作的名字</param>
  /// <param name="time"></param>
  public virtual void SetStutus(string _curent, float time = 0)
  {
    // A dead role can't go back to Back, Run, Died or Idle through this path. DeathAction plays
    // Died through SetStatusNow instead.
    if (IsDie)
    {
      if (_curent == "Back" || _curent == "Run" || _curent == "Died" || _curent == "Idle")
        return;
    }

    // Enter and Exit states are never interrupted from here.
    if (curretStuts == "Enter" || curretStuts == "Exit")
      return;
    if (IsAttackAniIng || IsSkill || IsInDie || IsHurtFly || IsSprint || IsStartAct)
      return;
    // CanSetStutus rejects the state already playing, so repeated calls with the same name don't
    // restart the animation.
    if (CanSetStutus(_curent))
    {
      // Non-skill states drop skill armor, AttackCounter grants steelBody, and every accepted
      // change clears skillLockTargets.
      if (!GameInfo.IsSkill(_curent))
        skillArmor2 = false;
      if (_curent == "AttackCounter")
        steelBody = true;
      skillLockTargets = new IHit[0];

      SetStatusNow(_curent, time);
      // onSkill fires only for states that are also keys in this role's skills table.
      if (GameInfo.IsSkill(curretStuts) || curretStuts.Equals("Aoyi"))
      {
        if (onSkill != null)
        {
          if (_data.skills.ContainsKey(curretStuts))
            onSkill(curretStuts, _data);
        }
      }
      
      if(_curent == "Idle")
        moveVelocity = Vector2.zero;
    }
  }

  /// <summary>
  /// By default the only rule is that the requested state differs from the current one. Overrides
  /// can add more conditions.
  /// </summary>
  public virtual bool CanSetStutus(string _curent)
  {
    return curretStuts != _curent;
  }

  /// <summary>
  /// Spine动画重置
  /// </summary>
  protected virtual void SetStatusNowWithSpine()
  {
    // Resets the skeleton to its setup pose so bone transforms left by the previous animation do
    // not carry into the next one.
    if (_skeletonAn != null)
      _skeletonAn.skeleton.SetToSetupPose();
  }

  /// <summary>
  /// 动作播放的驱动
  /// </summary>
  /// <param name="_curent"></param>
  /// <param name="time"></param>
  public void SetStatusNow(string _curent, float time = 0)
  {
    // A lower-level switch without the busy-state guards, used for death, Aoyi and forced idle.
    // Non-attack states reset animation speed to 1, while attack states keep whatever speed was
    // set for them.
    if (CanSetStutus(_curent))
    {
      if (!GameInfo.IsAttack(_curent) && !GameInfo.IsAtkInSkill(_curent))
        SetAnimationSpeed(1);

      string prevStatus = curretStuts;

      SetStatusNowWithSpine();
      // Clears effects registered under the previous state id. The new id hashes the state name
      // plus real time, so each entry into a state gets its own id.
      EffectManager.I.CleanRoleState(curstatusId);
      curstatusId = (_curent + Time.realtimeSinceStartup).GetHashCode();
      // Switches on layer 0 with zero transition time, starting time seconds into the clip.
      animator.CrossFadeInFixedTime(_curent, 0f, 0, time);
      curretStuts = _curent;
      JugeAnimatorEnd();
      if (GameInfo.IsSkill(curretStuts) || curretStuts.Equals("Aoyi"))
      {
        skillArmor2 = true;
      }
      if (GameInfo.IsSkill(curretStuts))
      {
        FightTeachManager.OnTarget(FightTeachType.Skill, this);
      }
      // Listeners get the previous and new state names after curretStuts has already been updated.
      if (OnSetStatus != null)
        OnSetStatus(this, prevStatus, _curent);
    }
  }

  /// <summary>
  /// 攻击结束的逻辑
  /// </summary>
  public virtual void AttackEnd()
  {
    // AI攻击连击，检测没有就直接结束
    if (AttackRecord())
      return;
    // Once AttackRecord reports no follow-up, skill armor and every combo queue (JsAttackOnes,
    // Next, NextOne, NextCurrent) are cleared before going to Idle, so a stale queued tap can't
    // fire later.
    skillArmor2 = false;
    JsAttackOnes = Next = NextOne = 0;
    NextCurrent = string.Empty;
    SetStutus("Idle");
    AIAttackEnd();
    tbNmae = string.Empty;
  }

  /// <summary>
  /// 给AIManager 做判断 防止动作被打断
  /// </summary>
  public void AIAttackEnd()
  {
    // Each finished attack moves a scripted attack set forward one step. With AttackMax 3, the
    // first end sets ASetNum to 1 and starts attack 1, the second starts attack 2, and the third
    // wraps ASetNum to 0 and ends the set.
    if (IsASetAttack)
    {
      ASetNum++;
      if (ASetNum >= AttackMax)
      {
        ASetNum = 0;
        IsASetAttack = false;
      }
      else
      {
        ControllerNormalAttack(ASetNum, 4);
      }
    }

    // The AI manager hears that the current action is complete only when no set is running and
    // buoyant force is off.
    if (!IsASetAttack && aiManager != null && !useBuoyantForce)
    {
      aiManager.OnCompleteChange(curAiCvo);
    }
  }
  
  /// <summary>
  /// Clears the attack cooldown and cancels any RefreshCd call still scheduled, so an earlier
  /// Invoke does not run again.
  /// </summary>
  public void RefreshCd()
  {
    cd = 0;
    IsAttack = true;
    CancelInvoke("RefreshCd");
  }
  #endregion

  /// <summary>
  /// Healing is ignored for dead roles and after the fight ends, and hp is capped at maxHp. The
  /// number shown is the amount requested: 90 of 100 hp healed by 30 ends at 100 but shows 30.
  /// </summary>
  public void AddHp(float _hp)
  {
    if (!IsDie && !GameInfo.isFightEnd)
    {
      _data.hp += _hp;
      _data.hp = Mathf.Min(_data.hp, _data.maxHp);
      SetUIBloodHurt(_hp, GameInfo.HurtType.AddHp);
      if (onChangeHp != null)
      {
        onChangeHp(_data);
      }
    }
  }
  #region 受击的相关的逻辑(HurtVo传进来的数据需要按照策划所给的公式进行改变)
  /// <summary>
  /// Armor break applies only to bosses without realSteelBody.
  /// </summary>
  protected virtual bool hasArmorBreak { get { return Data.IsBoss && !realSteelBody; } }

  /// <summary>
  /// 方向 伤害 受击buand 受击霸体 受击动画编号 受击类型
  /// 破霸体的时候让技能和攻击中断
  /// 霸体一旦到0 无论什么情况都要中断正在播放的动画
  /// </summary>
  private void OnRecover0()
  {
    if (hasArmorBreak)
    {
      ArmorBreak.OnBreak(this);
      BreakeSkillAndAttack();
    }
  }
  public virtual void Hurt(HurtVo _hurt, RoleBase _role)
  {
    // Invincible roles and ended fights take no damage and get no red flash.
    if (realInvincible || GameInfo.isFightEnd)
      return;
    float hpVal = _hurt.hurt;
    // Boss fight modes may rewrite the raw damage before anything else uses it.
    if (FightTypeBoss.isValid)
      hpVal = FightTypeBoss.I.SpecialHurtHandle(Data, hpVal);

    #region 受击伤害计算
    // Dead or stealthed roles skip all damage handling but still flash red below.
    if (!IsDie && !IsStealth)
    {
      // Keeps the value from before the hit, used at the crossing check further down.
      float currHitRecoverVal = hitRecover;
      //没有恢复中，为第一刀，大于血量的10%的霸体大于等于10%
      if (!_data.IsBoss || (!ValueBar.isRecovering && lastHitRecoverTime == 0f))
      {
        // Non-bosses always lose hit-recovery. Bosses lose it only when their bar is not
        // recovering and lastHitRecoverTime is zero.
        hitRecover -= _hurt.hitRecover;
      }

      // NODamage hits still lower hit-recovery, but they return before hp, rage and UI changes and
      // skip the red flash.
      if (_hurt.hitType == HitType.NODamage)
        return;

      bool BreakShow = false;
      // At zero or less hit-recovery, damage is multiplied by 1.5, so 200 becomes 300. The break
      // marker on the number shows only for bosses.
      BreakShow = (hitRecover <= 0 && _data.IsBoss);
      if (hitRecover <= 0)
        hpVal = hpVal * 1.5f;
      if (_role != null)
      {
        // Attacker passives may add damage before it is applied. The attacker's atkMax keeps the
        // largest single hit it has dealt.
        hpVal += PassiveInfo.PassiveRageNum(_role, hpVal);
        PassiveInfo.PassiveHurt(this, _role, _hurt, hpVal);
        _role.Data.atkMax = _role.Data.atkMax >= hpVal ? _role.Data.atkMax : hpVal;
      }

      // hurtHp counts only what hp could absorb. 300 damage on 120 hp adds 120, while hp drops to
      // -180 until HpZero sets it to 0.
      Data.hurtHp += hpVal > Data.hp ? Data.hp : hpVal;
      _data.hp -= hpVal;

      // OnRecover0 fires only on the hit that takes hit-recovery from positive to zero or below,
      // not on later hits while it stays depleted.
      if (currHitRecoverVal > 0f && (hitRecover <= 0f))
      {
        OnRecover0();
      }
      GameInfo.HurtType hurtType = _hurt.crit ? GameInfo.HurtType.crit : GameInfo.HurtType.Ordinary;
      SetUIBloodHurt(hpVal, hurtType, BreakShow);
      HpZero();

      if (_role != null)
      {
        // The victim gains the hit's anger. On a killing blow, the main role of the opposite type
        // gains RageArray[2] for an Aoyi kill and RageArray[3] otherwise. That role need not be
        // the attacker _role.
        Rage(_hurt.anger);
        // 击杀之后的回能
        if (_data.hp <= 0)
        {
          string str = Data.type == "enemy" ? "Role" : "enemy";
          RoleBase killer = GameInfo.listAllRole.Find(d => d.Data.type == str && d.Data.mainRole);
          if (killer != null)
          {
            if (_hurt.name == "Aoyi")
            {
              killer.Rage(GameConfig.RageArray[2]);
            }
            else
            {
              killer.Rage(GameConfig.RageArray[3]);
            }
          }
        }
      }

      // Hit-recovery is written into the data before onChangeHp listeners read it.
      _data.hitRecover = hitRecover;
      if (onChangeHp != null)
      {
        onChangeHp(_data);
      }

      if (FightTypeBoss.isValid)
        FightTypeBoss.I.HurtSave(Data, hpVal);
    }
    //红屏反馈
    #endregion

    StartCoroutine(RedBody());
  }

  public virtual void BackLongPress()
  {
  }

  /// <summary>
  /// Does nothing and returns false while airborne. On the ground it clears the hurt flags and goes
  /// to Idle.
  /// </summary>
  protected virtual bool HurtStateEnd()
  {
    if (!IsInGround())
    {
      return false;
    }

    IsHurt = false;
    IsHitBack = false;
    SetAnimationSpeed(1);
    SetStutus(("Idle"));

    // A cut attack is closed through AttackEnd so its combo queues are cleared as well.
    if (IsCut)
    {
      AttackEnd();
      IsCut = false;
    }

    return true;
  }

  public bool IsInGround()
  {
    return isInGround;
  }

  protected virtual void OnCollisionEnter2D(Collision2D collision)
  {
    // Both enter and stay set the flag, so a ground contact missed on enter is picked up on the
    // next stay callback.
    if (collision.gameObject.CompareTag("Ground") && !isInGround)
    {
      isInGround = true;
      return;
    }
  }

  protected virtual void OnCollisionStay2D(Collision2D collision)
  {
    if (collision.gameObject.CompareTag("Ground") && !isInGround)
    {
      isInGround = true;
      return;
    }
  }

  protected virtual void OnCollisionExit2D(Collision2D coll)
  {
    // Leaving a Ground-tagged collider clears the flag.
    if (coll.gameObject.CompareTag("Ground") && isInGround)
    {
      isInGround = false;
      return;
    }
  }

  private void OnTrigger(GameObject coll)
  {
  }
  #endregion


  #region 死亡相关的逻辑
  /// <summary>
  /// 生命为0的逻辑
  /// </summary>
  public virtual void HpZero(bool force = false)
  {
    // Runs once per life because of the IsDie guard. force kills at any hp, and hp is set to 0
    // before buffs are removed, the death coroutine starts and passives are removed.
    if (!IsDie)
    {
      if (_data.hp <= 0 || force)
      {
        _data.hp = 0;
        IsDie = true;
        m_buffController.RemoveAllBuff();
        if (bloodTrack)
        {
          bloodTrack.SetEnabled(true);
        }

        StartCoroutine(OnDie());
        PassiveInfo.RemovePassive(PassiveManger);
      }
    }
  }

  protected IEnumerator OnDie()
  {
    // Waits one frame before reporting the death to the fight.
    yield return null;
    fight.JudgeDeath(this);
    // Roles in air-hit, knock-down, knock-back, stand-up or fall states keep their current
    // animation. Any other state plays Died immediately.
    if (curretStuts == "AirHit1" || curretStuts == "AirHit2" || curretStuts == "AirHit2" ||
        curretStuts == "KnockDown1" || curretStuts == "KnockDown2" || curretStuts == "KnockDown2" ||
        curretStuts == "KnockBack1" || curretStuts == "KnockBack2" || curretStuts == "KnockBack2"
        || curretStuts == "StandUp1" || curretStuts == "StandUp2" || curretStuts == "StandUp2" || curretStuts == "Fall1" ||
        curretStuts == "Fall2" || curretStuts == "Fall3"
        || curretStuts == "FallDown1" || curretStuts == "FallDown2" || curretStuts == "FallDown2"
        )
    {
      //浮空死也会先演出被击飞的状态，所以死亡动画需要衔接
    }
    else
    {
      //非浮空状态下的死亡动画只需要播放被击死，一个过渡帧就可以了。
      this.DeathAction(true);
    }
  }

  private IEnumerator EndDeathAction(bool endAction = true)
  {
    // Drops awards, waits 0.25 s and reports to the fight. Roles with dieDisappear then play the
    // death effect and start removal.
    DiedDorp();
    yield return new WaitForSeconds(0.25f);
    fight.OnStarsEnd(this);
    if (Data.dieDisappear)
    {
      Stars();
      remove();
    }
  }

  /// <summary>
  /// IsInDie blocks later SetStutus calls. Applied forces and movement velocity are cleared whether
  /// or not Died plays.
  /// </summary>
  public virtual void DeathAction(bool playAnim = true)
  {
    IsInDie = true;
    if (playAnim)
    {
      SetStatusNow("Died");
    }

    ReleaseAppliedForces();
    moveVelocity = Vector2.zero;
  }

  /// <summary>
  /// 死亡掉落
  /// </summary>
  protected virtual void DiedDorp()
  {
    // Items drop only when the awards string is non-empty.
    if (!string.IsNullOrEmpty(Data.awards))
      DorpItem(Data.awards);
  }

  private bool _valid = false;

  public bool valid
  {
    get { return _valid; }
  }

  public void Invalid(bool all = true)
  {
    _valid = false;
    // Stops all coroutines on this role, including a running red flash or death sequence.
    StopAllCoroutines();
    CheckBloodTerack();
    // A full invalidate sets the animator to Idle and updates it by zero time before hiding the
    // object, so it comes back in Idle. A partial one hides only the animator's object.
    if (all)
    {
      if (animator != null)
      {
        animator.Play("Idle");
        animator.Update(0f);
      }

      gameObject.SetActive(false);
    }
    else
    {
      animator.gameObject.SetActive(false);
    }
  }

  public void Valid(bool force = false)
  {
    // Does nothing if already valid, unless forced. _valid is set before CheckBloodTerack so the
    // bar can show.
    if (_valid && !force)
      return;
    _valid = true;
    CheckBloodTerack();
    // Restores full white tint, shows the object and animator, and reinitialises the custom state
    // machine behaviours.
    WhiteBody();
    gameObject.SetActive(true);
    if (animator != null)
    {
      animator.gameObject.SetActive(true);
      InitCustomSMBs();
    }
  }

  public void ResetForceIdle()
  {
    // Makes the role valid, clears the hurt flags and forces Idle, bypassing the SetStutus guards.
    Valid();
    IsAttack = true;
    IsHurt = false;
    IsHurtFly = false;
    SetStatusNow("Idle");
  }

  public virtual void remove()
  {
    // Hides the bar and drops the reference. For Role types that are not summoned, the animator is
    // then set to Idle.
    if (bloodTrack)
    {
      bloodTrack.SetEnabled(false);
      bloodTrack = null;
    }

    if (_data.type == "Role" && !_data.isCall)
    {
      SetStatusNow("Idle");
      if (bloodTrack)
      {
        Destroy(bloodTrack.gameObject);
        bloodTrack = null;
      }

      animator.Update(0.01f);
    }

    Invalid();
    // Hides the role now and returns it to the pool 3 s later.
    Invoke("removeEnemy", 3f);
  }

  public virtual void removeEnemy()
  {
    // Cancels the scheduled call in case removeEnemy was called directly, then pools the role if
    // RolePool exists and clears its events.
    CancelInvoke("removeEnemy");
    Invalid();
    if (RolePool.IsValid())
    {
      RolePool.I.Push(this);
    }

    CleanEvent();
  }
  #endregion


  #region 胜利的相关逻辑
  protected virtual IEnumerator DiedShine()
  {
    // Waits dtime, hides the shadow, then waits until layer 0's current state reaches normalized
    // time 1. That is the end of its first pass.
    yield return new WaitForSeconds(dtime);
    if (shadowTr)
    {
      shadowTr.gameObject.SetActive(false);
    }

    AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
    while (stateInfo.normalizedTime < 1.0f)
    {
      yield return null;
      stateInfo = animator.GetCurrentAnimatorStateInfo(0);
    }

    // Freezes the animator, then restores the tint, plays the death effect and reports to the
    // fight.
    animator.enabled = false;
    yield return new WaitForSeconds(0.2f);

    WhiteBody();
    Stars();
    fight.OnStarsEnd(this);
    yield return new WaitForSeconds(0.5f);
  }

  private void Stars()
  {
    // Registers the fx_died prefab in the pool under its name hash, then spawns it on this
    // transform at unit scale.
    string assetName = "fx_died";
    GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/eff", assetName);
    EffectManager.I.RegisterAssetPool(assetName.GetHashCode(), prefab);
    EffectController eff = EffManagers.Create2dEffect(assetName.GetHashCode(), transform, true, true);
    eff.SetParticleScale(Vector3.one, 1f);
  }

  protected override void OnDestroy()
  {
    CleanEvent();
    CancelInvoke();
    StopAllCoroutines();
    // Destroys the marker and halo created by addTipe.
    if (roletp != null)
    {
      Destroy(roletp);
    }

    if (roletp1 != null)
    {
      Destroy(roletp1);
    }

    base.OnDestroy();
  }

  public void RunWin()
  {
    // Called repeatedly. Moves right at speedData per second until within 0.1 of _Position.x, then
    // calls Win. A target to the left gives a negative difference, so Win runs at once.
    if (IsRunWin)
    {
      SetStutus("Run");
      if (_Position.x - gameObject.transform.position.x >= .1f)
      {
        gameObject.transform.Translate(Vector3.right * (speedData * Time.deltaTime));
      }
      else
      {
        Win();
      }
    }
  }


  public void Win()
  {
    //去除硬直防止不切状态
    if (!IsDie)
    {
      // Sets curretStuts directly so the win pose is not blocked by the SetStutus guards.
      // Cancelling invokes also drops any pending RefreshCd or removeEnemy.
      animator.CrossFade("win", 0, 0, 0);
      curretStuts = "win";
      TerminationProces();
      m_rigidbody2d.velocity = Vector2.zero;
    }
  }

  public virtual void bomb()
  {
  }

  public void TerminationProces()
  {
    CancelInvoke();
    WhiteBody();
  }
  #endregion

  #region 血条相关的处理
  public virtual void InitBlood()
  {
    string prefabName = "roleblood";
    // Takes a pooled bar for this side from GameInfo. Otherwise it instantiates the enemy or role
    // prefab and adds it to the shared list.
    if (_data.type == "enemy")
      prefabName = "enenyblood";

    bloodTrack = GameInfo.GetBloodTrack(_data.type == "enemy");
    if (bloodTrack == null)
    {
      var asset = LoadManager.GetBundleAsset<GameObject>("fight/ui", prefabName);
      GameObject go = Instantiate(asset);
      bloodTrack = go.GetComponent<BloodTrack>();
      GameInfo._listBloodTrack.Add(bloodTrack);
    }

    if (!_data.IsBoss)
    {
      buffUIController = bloodTrack.gameObject.AddComponent<BuffUIController>();
    }

    bloodTrack.h = BloodHight;
    bloodTrack.RoleObject = gameObject;
    bloodTrack._base = this;
    bloodTrack.SetBlood(_data.hp, _data.maxHp);
    CheckBloodTerack();
    // Adds the marker and halo for the main role, or for Role types in change-play fights.
    if ((GameInfo.fightSType.isChangePlay && _data.type == "Role") || IsMainRole)
      addTipe();
  }

  private void CheckBloodTerack(bool isActive = false)
  {
    // The bar is shown unless the first matching rule hides it. The rules, in order: the role is a
    // boss, the role is hidden, the fight has ended, the role is invalid, the fight has started
    // but the role has not appeared, or the role is still in its start animation and isActive is
    // false.
    bool active = true;
    if (_data != null && _data.IsBoss)
      active = false;
    else if (!_hideOrappear)
      active = false;
    else if (GameInfo.isFightEnd)
      active = false;
    else if (!_valid)
      active = false;
    else if (!afterAppearBefore && GameInfo.isStartFight)
      active = false;
    else if (curretStuts == startAnimationState && !isActive)
      active = false;
    if (bloodTrack != null && bloodTrack.gameObject != null)
      bloodTrack.SetEnabled2(active);
  }

  private void addTipe()
  {
    // The uip marker sits 50 units above the bar. The halo is parented at the role's origin, and
    // its transform and scale are kept as the selection aperture.
    roletp = Instantiate(LoadManager.GetBundleAsset<GameObject>("fight/ui", "uip"));
    roletp.transform.SetParent(bloodTrack.transform, false);
    roletp.transform.localPosition = new Vector3(0, 50, 0);
    roletp1 = Instantiate(LoadManager.GetBundleAsset<GameObject>("fight/ui", "halo"));
    roletp1.transform.SetParent(gameObject.transform);
    roletp1.transform.localPosition = new Vector3(0, 0, 0);
    selectApertureTr = roletp1.transform;
    selectAppeartureLocalScale = roletp1.transform.localScale;
  }

  /// <summary>
  /// 角色受击的UI处理
  /// </summary>
  public virtual void SetUIBloodHurt(float hurt = 0,
    GameInfo.HurtType type = GameInfo.HurtType.Ordinary, bool boomRecover = false)
  {
    // The number is truncated to a whole value, so 123.9 shows 123. It is placed 1.5 above
    // bodyPont.hight, read after getHrutHight runs.
    if (bloodTrack != null)
    {
      bloodTrack.SetBlood(_data.hp, _data.maxHp);
    }

    getHrutHight();
    // 防止伤害性浮动统一向上 高度需要调整
    GameInfo.ShowHurtNum((((long) hurt)).ToString(),
      new Vector3(transform.position.x, bodyPont.hight + 1.5f, m_transform.position.z), type, boomRecover);
  }
  #endregion
  
  public RoleBase GetpAarmBase()
  {
    if (pAarm)
      return pAarm.GetComponent<RoleBase>();
    return null;
  }

  #region 切换角色
  /// <summary>
  /// 角色显示隐藏处理（切换角色时要调用）
  /// </summary>
  /// <param name="hideOrappear">显示还是隐藏</param>
  /// <param name="IsPause">是否刷新pause逻辑（隐藏时）</param>
  public void SetHideAndAppear(bool hideOrappear, bool IsPause = true)
  {
    // Visibility is stored before the bar refresh so the bar follows it. With IsPause set, hidden
    // roles are paused.
    _hideOrappear = hideOrappear;
    CheckBloodTerack();
    if (IsPause)
      Pause = !hideOrappear;
    //显示还是隐藏逻辑
    animator.Update(Time.fixedDeltaTime);
    Hide(hideOrappear);

    ForParticleSystem(hideOrappear);
    //状态逻辑
    if (hideOrappear)
    {
      SetAnimationSpeed(1f);
      if (!animator.enabled)
      {
        animator.enabled = true;
      }
    }
    else
    {
      //不显示的时候确定没有动画了休眠下
      if (curretStuts == "Idle" || curretStuts == "Run")
      {
        animator.enabled = false;
      }
      else
      {
        SetAnimationSpeed(0f);
      }
    }
  }

  /// <summary>
  /// 特殊BOSS技能处理
  /// </summary>
  /// <param name="_role"></param>
  /// <param name="_hurt"></param>
  private void SpecialBoss(RoleBase _role, HurtVo _hurt)
  {
    // A PharaohKing Skill2 hit hides and captures this role while the king's IsStealthHurt is set,
    // recording ToAtkName. A later Skill2 hit after IsStealthHurt clears shows the role again. A
    // BlackDragon Attack2 hit sets IsvelocityZero for 0.7 s.
    if (_role as PharaohKing)
    {
      PharaohKing pharaoh = _role as PharaohKing;
      if (_hurt.name == "Skill2")
      {
        BuffBreakeSkillAndAttack();
        if (ToAtkName == string.Empty)
        {
          if (pharaoh.IsStealthHurt)
          {
            moveVelocity = Vector3.zero;
            m_rigidbody2d.velocity = Vector3.zero;
            SetHideAndAppear(false, false);
            IsStealth = true;
            pharaoh.SetRolePosition(gameObject);
            ToAtkName = "PharaohKing";
          }
        }
        else
        {
          if (!pharaoh.IsStealthHurt)
          {
            SetHideAndAppear(true, false);
            pharaoh.SetRolePosition(gameObject);
            IsStealth = false;
            ToAtkName = string.Empty;
          }
        }
      }
    }
    else if (_role as BlackDragon)
    {
      if (_hurt.name == "Attack2")
      {
        BuffBreakeSkillAndAttack();
        IsvelocityZero = true;
        Invoke("VelocityZero", .7f);
      }
    }
  }

  /// <summary>
  /// 速度归零
  /// </summary>
  private void VelocityZero()
  {
    // Clears the flag and any repeat of this scheduled call.
    IsvelocityZero = false;
    CancelInvoke("VelocityZero");
  }
    #endregion


    #region 角色色块处理
    private SpriteRenderer[] bodySprite
    {
        get
        {
            // Cached on first access, including inactive children. Sprites added later are not in
            // the cache.
            if (_bodySprite == null)
            {
                _bodySprite = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
            }

            return _bodySprite;
        }
    }

    /// <summary>
    /// 受击红屏处理
    /// </summary>
    public virtual IEnumerator RedBody(int attackId = 0)
    {
        // After 0.05 s, enemies stay red for 0.3 s and others for 0.15 s. The skeleton is tinted
        // only while visible. The restore sets opaque white, overriding any alpha set by
        // WhiteBody.
        yield return new WaitForSeconds(0.05f);
        float ft = 0.15f;
        if (_data.type == "enemy")
            ft = 0.3f;
        for (int i = 0; i < bodySprite.Length; i++)
        {
            bodySprite[i].color = Color.red;
        }

        if (_skeletonAn != null && _hideOrappear)
        {
            _skeletonAn.skeleton.SetColor(new Color(1f, 0f, 0f));
        }

        yield return new WaitForSeconds(ft);
        for (int i = 0; i < bodySprite.Length; i++)
        {
            if (bodySprite[i] != null)
            {
                bodySprite[i].color = new Color(1f, 1f, 1f, 1f);
            }
        }

        if (_skeletonAn != null && _hideOrappear)
        {
            _skeletonAn.skeleton.SetColor(new Color(1f, 1f, 1f, 1f));
        }


    }

    protected void WhiteBody(float a = 1)
    {
        // Sets every channel to a, so a = 0.5 gives r = g = b = 0.5 and alpha 0.5. The value is
        // stored in _a.
        _a = a;
        Color It;
        if (_skeletonAn != null)
        {
            It = _skeletonAn.skeleton.GetColor();
            It.a = It.r = It.b = It.g = a;
            _skeletonAn.skeleton.SetColor(It);
        }

        if (bodySprite != null)
        {
            for (int i = 0; i < bodySprite.Length; i++)
            {
                It = bodySprite[i].color;
                It.a = It.r = It.b = It.g = a;
                bodySprite[i].color = It;
            }
        }
    }

    public void WhiteBodyTrue(float white = 1)
    {
        // The white material is loaded and copied the first time a positive value is given.
        if (matWhite == null && white > 0)
        {
            matWhite = LoadManager.GetBundleAsset<Material>("materials/uidefaultwhite", "uidefaultwhite");
            matWhite = Instantiate(matWhite);
        }

        if (white > 0)
        {
            matWhite.SetFloat("White", white);
            matWhite.SetFloat("ImageColor", 0);
            SpriteRenderer spriteBg = gameObject.GetComponentInChildren<SpriteRenderer>(true);
            // Swaps all sprites only when the first sprite is not already on the white material,
            // saving that sprite's material as the default. A value of zero or less restores the
            // saved default.
            if (spriteBg.material != matWhite)
            {
                matDefault = spriteBg.material;
                SpriteRenderer[] bodySprite = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
                if (bodySprite != null)
                {
                    for (int i = 0; i < bodySprite.Length; i++)
                    {
                        bodySprite[i].material = matWhite;
                    }
                }
            }
        }
        else if (matDefault != null)
        {
            SpriteRenderer[] bodySprite = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
            if (bodySprite != null)
            {
                for (int i = 0; i < bodySprite.Length; i++)
                {
                    bodySprite[i].material = matDefault;
                }
            }
        }
    }
    #endregion

    #region 震动反馈
    public void HurtShake(bool IsShake = false)
    {
        // Enemies shake for 0.2 s and others for 0.15 s. Without IsShake, the repel runs instead.
        float time = 0.15f;
        if (_data.type == "enemy")
        {
            time = 0.2f;
        }

        if (!IsShake)
        {
            HurtAttack5();
        }
        else
        {
            Shake(time);
        }
    }

    public void HitBack(float v)
    {
        IsHitBack = true;
        m_rigidbody2d.AddRelativeForce(new Vector2(v, 0f), ForceMode2D.Impulse);
    }

    private void HurtAttack5()
    {
        CancelInvoke("Attack5Repel");
        // Restarts the repel, which ticks every 0.015 s starting now.
        InvokeRepeating("Attack5Repel", 0f, 0.015f);
        attack5Time = 0;
        IsShake = false;
    }

    private void Attack5Repel()
    {
        attack5Time++;

        // Each tick moves enemies that are not at a border 0.05 in HurtRepelDir. It stops after
        // the third tick, 0.15 in total.
        if (!IsBorder && _data.type == "enemy")
        {
            if (HurtRepelDir == "left")
                m_transform.position = new Vector3(transform.position.x - 0.05f, m_transform.position.y,
                    m_transform.position.z);
            else
            {
                m_transform.position = new Vector3(transform.position.x + 0.05f, m_transform.position.y,
                    m_transform.position.z);
            }
        }

        if (attack5Time >= 3)
        {
            CancelInvoke("Attack5Repel");
            attack5Time = 0;
        }
    }

    public virtual void Shake(float time = 1.0f)
    {
        // Skipped at 1 hp or less. The rest position is recorded only when no shake is already
        // running.
        if (_data.hp <= 1f)
            return;
        if (!IsShake)
        {
            shakePos = animator.transform.position;
        }
        IsShake = true;
        DG.Tweening.DOTween.Kill("HurtiTween");
        // Kills the previous tween by id, then shakes x with strength 0.4 and vibrato 60, with no
        // randomness and independent of time scale. onEnd resets the animator's local position.
        animator.gameObject.transform.DOShakePosition(time, new Vector3(-0.4f, 0, 0), 60, 0, false, true).SetUpdate(true).SetId<Tweener>("HurtiTween")
            .OnComplete<Tweener>(() => { onEnd(); }).OnUpdate<Tweener>(() => { IsShake = true; });
    }

    protected virtual void onEnd()
    {
        animator.transform.localPosition = Vector2.zero;
        attack5Time = 0;
        IsShake = false;
    }

    private void Hide(bool hideOrappear)
    {
        // Toggles only the cached sprite renderers. The Spine skeleton is not changed here.
        for (int i = 0; i < bodySprite.Length; i++)
        {
            bodySprite[i].enabled = hideOrappear;
        }
    }

    #endregion
}
