/*
 * Runs a battle role's lifecycle, movement and attack combos. InitData registers the role with its
 * side's list and sets facing, hit recovery and the start animation from its data. StartSelet then
 * starts AI and cooldowns once the appear phase is over. Movement writes a target x or a
 * horizontal moveVelocity, and clicks and sprints add an impulse through ApplyForce, kept inside
 * the camera borders. KeyAttackEnd and CancelSprint fill a queue of fields (Next, NextOne,
 * NextCurrent, NextName, IsNextAttack, IsNextOneAttack) while an animation plays, and AttackRecord
 * drains it. A coroutine from JugeAnimatorEnd waits for the current state to finish and then lets
 * EndAnimation pick the handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Battle;
using com.ootii.Physics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LayerM;
public partial class RoleBase : BattleStageObject , IOnTriggerTest ,IAIRole,IUIRole{
  /// <summary>
  /// Acts only while isInStartAnimation is set and clears that flag, so a second call does nothing.
  /// It unhooks the zoom-boss pause handler, clears the start state, reopens AI and drops appear
  /// invincibility. It passes false to StartSelet so the start is not sent back to the appear
  /// animation.
  /// </summary>
  protected virtual void AppearEnd(){
    //出生结束
    if(isInStartAnimation){
      if(isZoomBoss && Data.isZoomAppear){
        FightPause.onPauseHandle -= OnPauseInAppear;
        AppearManager.BossAppearEnd(this);
      }
      startAnimationState = string.Empty;
      isInStartAnimation = false;
      if(aiManager != null){
        aiManager.isOpen = true;
      }
      invincible_appear = false;
      StartSelet(false);
    }
  }
  /// <summary>
  /// Gives 2 seconds of backup invincibility. _layer stores the current layer before the blinking
  /// starts, so InvincibleEff has a layer to toggle back to.
  /// </summary>
  public void AppearBackUp(){//出生回退
    invincible_backUp = true;
    Invoke("AppearBackUpEnd",2f);
    _layer = animator.gameObject.layer;
    InvincibleEff();
  }

  /// <summary>
  /// Blinks the model. It swaps the animator object and all its descendants, inactive ones
  /// included, between the "Teach" layer and the saved _layer.
  /// </summary>
  void InvincibleEff(){
    Transform[] allchild = animator.gameObject.GetComponentsInChildren<Transform>(true);
    var curLayer = animator.gameObject.layer;
    if(curLayer == LayerMask.NameToLayer("Teach")){
      curLayer = _layer;
    }else{
      curLayer = LayerMask.NameToLayer("Teach");
    }
    animator.gameObject.layer = curLayer;
    for(int i=0,max = allchild.Length;i<max;i++){
      allchild[i].gameObject.layer = curLayer;
    }

    // Reschedules itself every 0.15 seconds, so the blinking only stops through
    // CancelInvoke("InvincibleEff").
    Invoke("InvincibleEff", 0.15f);
  }

  /// <summary>
  /// If the blinking stopped while on "Teach", one more toggle restores _layer. The CancelInvoke
  /// after it removes the reschedule that this extra toggle queued.
  /// </summary>
  void AppearBackUpEnd(){
    invincible_backUp = false;
    CancelInvoke("InvincibleEff");
    if(_layer != animator.gameObject.layer){
      InvincibleEff();
      CancelInvoke("InvincibleEff");
    }
  }



  /// <summary>
  /// Resets first, then returns without storing roleVo when the prefab has no animator. The setup
  /// steps run in order: layer, animator binding, normal attack, faction registration, appear
  /// states, hit recovery, then per-role setup. A role whose hp is 0 is marked dead and made
  /// invalid instead of getting attack states, facing, a blood bar and replacements.
  /// </summary>
  public virtual void InitData(FightRoleVo roleVo) {
    ResetInit();
    //1，如果你的预制体没有设置好，在这里做判断,防止报错
    if (!animator) {
      return;
    }
    _data = roleVo;

    

    //2，更换底层图层
    if (LayerM.LayerManager.valid) {
      LayerM.LayerManager.I.SetLayer(this);
    }
    //动画随物理更新
    animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
    //7，如果动画控制器存在则注入
    if (animatorController) {
      animatorController._baseRole = this;
    }
    //3，这边设置普通攻击
    curAtk = _data.career == 11 ? null:(_data.skills.ContainsKey("Attack1") ? _data.skills["Attack1"]:null);
    //4，按阵营登记
    
    if (_data.type == "enemy") {
      // A dead enemy is only flagged and never enters OpponentStageObjects. A dead own-side role
      // goes to GameInfo.listRoleDie instead of SelfSideStageObjects.
      if(Data.hp == 0f){
        IsDie = true;
      }else{
        GameInfo.OpponentStageObjects.AddRole(this);
      }
      
      SetFace("left");
      // bodyWide is 0.5 for enemies and 1 for every other type.
      bodyWide = 0.5f;
    } else {
      
      if(Data.hp == 0f){
        IsDie = true;
        GameInfo.listRoleDie.Add(this);
      }else{
        GameInfo.SelfSideStageObjects.AddRole(this);
      }
      bodyWide = 1f;
    }
    
    SetAppearBeforeState();
    SetAppearState();

    // A boss with hitRecoverMax 0 takes ValueBar.valueMaxHitRecoverInit, and 1500 if that is also
    // 0. Non-bosses keep their configured value, 0 included.
    if (_data.IsBoss && _data.hitRecoverMax == 0) {
      _data.hitRecoverMax = ValueBar.valueMaxHitRecoverInit;
    }
    if (_data.IsBoss && _data.hitRecoverMax == 0) {
      _data.hitRecoverMax = 1500;
    }
    hitRecover =  maxHitRecover = _data.hitRecoverMax;
    // hitRecoverT is 0.1 for normal roles and 5 for bosses.
    _data.hitRecoverT = 0.1f;
    if (_data.IsBoss) {
      _data.hitRecoverT = 5;
    }

    curretStuts = "Idle";

    if (!IsDie) {
      //7，初始化参数，动作
      InitAtkState();
      //8，设置朝向
      InItFace(roleVo);
      //9，初始化数据面板
      InitBlood();
      //10，替换
      InitChange();
    }
    else {
      Invalid(true);
    }

    //11，替换宠物皮肤
    if (body != null && _data.userPet != null) {
      body.changeDressFight(_data.userPet);
    }

    //12，获取质量，和缩放大小
    if (m_rigidbody2d != null) {
      // originalInfo records the rigidbody mass, when there is one, and the world scale as they
      // stand after the setup steps above.
      originalInfo.mass = m_rigidbody2d.mass;
    }
    originalInfo.scale = m_transform.lossyScale;
    //13, 设置起始动作
    if (!string.IsNullOrEmpty(startAnimationState)) {
      // When a start animation state was set during setup, it starts immediately through
      // SetStatusNow.
      SetStatusNow(startAnimationState,0);
    }

    //14，检查是否隐藏血条
    CheckBloodTerack(false);
    //15,检查是否为空的Sprite
    CheckNullSprite();
    //16，被动技能初始化
    PassiveInfo.InItPassiveSkill(this);

    checkRoleAnimation = new CheckRoleAnimation(this);
  }

  /// <summary>
  /// 检查是否有空sprite
  /// </summary>
  void CheckNullSprite(){
    // Hides each bodySprite object that has no sprite assigned. Nothing here turns it back on
    // later.
    for(int i=0,max = bodySprite.Length;i < max;i++){
      if(bodySprite[i].sprite == null){
        bodySprite[i].gameObject.SetActive(false);
      }
    }
  }
  /// <summary>
  /// 绑定动作
  /// </summary>
  public virtual void InitCustomSMBs() {
    // Hands the role's GameObject to every CustomSMB state behaviour on the animator.
    var customSMBs = animator.GetBehaviours<CustomSMB>();
    for (int i=0;i < customSMBs.Length;i++) {
      customSMBs[i].Init(m_gameObject);
    }
  }
  /// <summary>
  /// 初始化朝向
  /// </summary>
  /// <param name="roleVo"></param>
  public virtual void InItFace(FightRoleVo roleVo) {
    // Only enemies turn here: posId 1 faces right and any other posId faces left. Other types keep
    // their current facing. If the animator has a "Start" state, it plays and IsStartAct stays set
    // until EndAnimation sees it finish.
    if (roleVo.type == "enemy") {
      if (roleVo.posId == 1) {
        SetFace("right");
      }
      else {
        SetFace("left");
      }
    }
    if (IsExistStatus("Start")) {
      SetStutus("Start",0f);
      IsStartAct = true;
    }

    getHrutHight();
    }


  /// <summary>
  /// 获得3d 的模型的长宽
  /// </summary>
  /// <returns></returns>
  public float getHrutHight(){
    // With a hurt collider, the height is the collider's top world y and the width its size.x.
    // BloodHight sits 0.5 above that height, so a top at 2.3 gives 2.8. Without a collider the
    // earlier bodyPont values are used.
    if(HurtCollider2d){
      bodyPont.hight = HurtCollider2d.bounds.max.y;
      bodyPont.width = HurtCollider2d.size.x;
    }
    BloodHight = bodyPont.hight + 0.5f;
    return BloodHight;
  }


  public string roleType {
    get { return _data.type; }
  }
  public Dictionary<IHit,OnTriggerTest> hitTargets { get; set; }
  public Dictionary<IHit,OnTriggerTest> blockableTargets { get; set; }

  public bool isAfterStartSelet {get{return _isAfterStartSelet;}}
	
  /// <summary>
  /// Does its full work only once, guarded by _isAfterStartSelet. With the default isOnlyAppear and
  /// hasAppear set, it only starts ChooseAppearAnimation (when the object is active) and returns.
  /// The real start comes later from AppearEnd. That start validates the role, records timeStart
  /// and xLast, resets and starts the AI, stops a main hero and sets the first cooldowns.
  /// </summary>
  public virtual void StartSelet(bool isOnlyAppear = true){
    
    if(_isAfterStartSelet){
      return;
    }
    
    if(isOnlyAppear && hasAppear){
      if(gameObject.activeSelf){
        StartCoroutine(ChooseAppearAnimation());
      }
      return;
    }
    Valid(false);
    timeStart = FightPause.runTime;
    _isAfterStartSelet = true;
    xLast = m_transform.position.x;
    if(findAtkArm != null)findAtkArm.Init();
    if(aiManager != null){
      ResetAI();//为了给英雄用第一技能重置状态，不然播不了右技能
    }
    if(aiManager != null)aiManager.StartAI(_data.startAi);
    FindpAarm();
    //如果是英雄则先站立
    if(_data.type == "Role"){
      MainRun();
    }
    SetFirstCd();

    ProChangeHandle();

    FightTeachManager.OnTarget(FightTeachType.StartPet,this,false);
  }

  /// <summary>
  /// Stops checking once _targetInScene is set. On entering the scene, a role without
  /// canLockInCamera loses camera invincibility and switches AI if the AI is open. Before that, an
  /// open AI makes the role face its target and run forward, logging an error when it has no "Run"
  /// state.
  /// </summary>
  protected virtual void CheckInScene(){
    if(_targetInScene){
      return;
    }
    if(cameraManager.IsInScene(m_transform)){

      _targetInScene = true;
      if(!Data.canLockInCamera){
        invincible_camera = false;
        if(aiM.isOpen){
          ChangeAI();
        }
      }
    }else if(aiM.isOpen){
      if(IsExistStatus("Run")){
        if (curretStuts != "Run") {
          //转向怪物，然后直接冲过去
          FaceArm();
          Forward();
        }
      }else{
        Debug.LogError("该对象没有移动动作");
      }
    }


  }


  /// <summary>
  /// Runs only after CheckInScene has succeeded, and only until the role is first inside the
  /// camera. At that point camera-locked roles lose camera invincibility and the AI switches. Until
  /// then, camera-locked roles with auto AI keep charging at their target.
  /// </summary>
  private void CheckInCamera(){
    if(_targetInCamera || !_targetInScene){
      return;
    }
    if(cameraManager.IsInCamera(m_transform)){
      _targetInCamera = true;
      if(Data.canLockInCamera){
        invincible_camera = false;
      }
      ChangeAI();
    }else if(Data.canLockInCamera && aiM.isAuto && IsExistStatus("Run") && curretStuts != "Run"){
      //转向怪物，然后直接冲过去
      FaceArm();
      Forward();
    }
  }

  /// <summary>
  /// Only the main role is stopped, set to Idle and has its blood bar reordered through
  /// SetSiblingIndex.
  /// </summary>
  private void MainRun(){
    if(IsMainRole){
      IsStopMove = true;
      SetStutus("Idle",0f);
      if(bloodTrack){
        bloodTrack.SetSiblingIndex();
      }
    }
  }

  protected void CalculateAttack(){
    
    // AttackMax is the length of atkState and is the bound every combo index wraps against.
    AttackMax = atkState.Length;
  }
  

  public void FindpAarm()
  {

    if (aiManager == null){
      return;
    }
    var curArm = aiManager.curArm;
    if (curArm == null){
      return;
    }
  }


  public override void SetFace(string face = "right")
  {
    // Returning on an unchanged face avoids flipping the particles again. Any face other than
    // "right" means left, stored as a negative x scale.
    if (Face == face) return;

    if (face == "right")
    {
      gameObject.transform.localScale = new Vector3(Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
      ParticleLocalScale(false);
      Face = "right";
    }
    else
    {
      gameObject.transform.localScale = new Vector3(-Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
      ParticleLocalScale(true);
      Face = "left";
    }
  }

  /// <summary>
  /// 角色接口，向X位置前进
  /// </summary>
  /// <param name="x"></param>
  public virtual void MoveTo(float x)
  {

    // Ignored while stunned. x is clamped to the camera borders: with borders -8 and 8, a request
    // for 10 sets posArm.x to 8. Only posArm is written; nothing moves here.
    if(allStunTime > 0)return;

    //限制范围
    if(cameraManager != null){
      if(cameraManager.leftXBorder > x){
        x = cameraManager.leftXBorder;
      }
      if(cameraManager.rightXBorder < x){
        x = cameraManager.rightXBorder;
      }
    }


    posArm = new Vector3(x,m_transform.position.y,m_transform.position.z);

  }
  public void CancelPosArm(){
    posArm = Vector3.zero;
  }
  public void Stand(bool isForce = false)
  {
    // Without isForce it only acts from Idle or Run, so attacks, hits and sprints are not cut
    // short.
    if(isForce || (curretStuts == "Idle" || curretStuts == "Run")){
      SetStutus("Idle",0f);
      m_rigidbody2d.velocity = Vector2.zero;
    }



  }

  /// <summary>
  /// A hurt role that is not being knocked back, repelled or sprinting loses its moveVelocity
  /// first. Hurt-fly, dead or hurt roles then stop here. With a live target in range, an enemy
  /// stops and attacks. Out of range, a non-main role with IsAttack set runs at speedData.
  /// ControlWalk then applies hero input.
  /// </summary>
  public virtual void Walking(){
    if(IsHurt && !IsHitBack && !IsRepel && !IsSprint){
      moveVelocity = Vector2.zero;
    }
    if(IsHurtFly || IsDie || IsHurt){
      return;
    }
    if(pAarm && this.pAarmBase != null && !this.pAarmBase.IsDie){
      if (FlagAttack(pAarm)){
        //如果是敌人，则向冲进就会触发攻击拉
        if(_data.type == "enemy"){
          SetStutus("Idle",0f);
          this.m_rigidbody2d.velocity = Vector2.zero;
          NormalAttack(false);
        }
      } else if(IsAttack && !IsMainRole){
        //寻找到物体，并且攻击距离还没有到物体，则以正常速度向攻击对象进发
        RunUpdate(speedData);
        SetStutus("Run",0f);
      }
    }
    else{
      FindpAarm();//重启

    }
    ControlWalk();
  }

  /// <summary>
  /// Reapplies speedx as velocity while in Run or Back, keeping the sign chosen by Walk.
  /// </summary>
  public virtual void Walking2(){
    if(curretStuts == "Run" || curretStuts == "Back"){
      SetMoveVelocity(speedx);
    }
  }
  /// <summary>
  /// 根据X轴速度更新持剑移动动作
  /// </summary>
  public void RunUpdate(float _speedX)
  {
    // 如果速度为正数，冲向怪物
    if (_speedX != 0 && this.roleType == "Role"){

      // Only "Role" types with a nonzero speed change animation. Positive speed plays Run;
      // negative speed plays Back, and only when WalkDir is 0. The velocity is set for every
      // caller.
      if (_speedX > 0){
        if (this.curretStuts != "Run"){
          SetStutus("Run",0f);
        }
      }
      //否则移动返回
      else{
        if (WalkDir == 0 && curretStuts != "Back"){
          SetStutus("Back",0f);
        }
      }
    }
    SetMoveVelocity(_speedX);
  }

  private void SetMoveVelocity(float _speedx){
    // moveVelocity carries only an x component.
    moveVelocity = Vector3.right * _speedx;
  }

  /// <summary>
  /// 走动优化后的数据 叠加buff
  /// </summary>
  protected float speedData {get{return _data.speedX * (1 + m_buffController.MoveSpd);}}
  bool reachCameraBorder{
    get{
      return reachCameraBorderL || reachCameraBorderR;
    }
  }
  /// <summary>
  /// 镜头最左边
  /// </summary>
  /// <value><c>true</c> if reach camera border l; otherwise, <c>false</c>.</value>
  bool reachCameraBorderL{
    // True only for camera-limited roles at or left of leftXBorder; reachCameraBorderR mirrors
    // this at rightXBorder.
    get{
      if(!cameraManager.IsLimitInCamera(m_transform)){
        return false;
      }
      return m_transform.position.x <= cameraManager.leftXBorder;
    }
  }
  bool reachCameraBorderR{
    get{
      if(!cameraManager.IsLimitInCamera(m_transform)){
        return false;
      }
      return m_transform.position.x >= cameraManager.rightXBorder;
    }
  }
  /// <summary>
  /// A position beyond either border counts, but one exactly on a border does not. This differs
  /// from reachCameraBorderL and reachCameraBorderR, which include the border.
  /// </summary>
  protected bool ReachbBorder(Vector2 postion){
    if(!cameraManager.IsLimitInCamera(m_transform)){
      return false;
    }

    if(cameraManager != null)
      return postion.x < cameraManager.leftXBorder  || postion.x > cameraManager.rightXBorder;
    return false;
  }
  /// <summary>
  /// Sets a walk target x and IsWinWalk, then runs facing right.
  /// </summary>
  public void SetWalkPosition(float Vector){
    WalkPoint =  Vector;
    IsWinWalk = true;
    SetStutus("Run",0);
    SetFace("right");
  }
  protected bool IsInAtkDis(float atkDis, Vector3 p){
    // Measures x distance only, with a strict compare. Role at x 1 and target at 3.5 gives 2.5,
    // which is in range for atkDis 3 but not for 2.5.
    return atkDis > Vector2.Distance(new Vector2(m_transform.position.x,0), new Vector2(p.x,0));
  }



  /// <summary>
  /// 是否開啟攻擊
  /// </summary>
  /// <param name="_pAarm"></param>
  /// <returns></returns>
  public bool FlagAttack(GameObject _pAarm){
    // Camera-locked roles that move forward at start cannot attack outside the camera limit.
    // Otherwise an attack needs curAtk and a target inside curAtk.distance on x.
    if(!cameraManager.IsLimitInCamera2(m_transform) && Data.canLockInCamera && Data.isForwardInSrart){
      return false;
    }
    if(curAtk == null){
      return false;
    }

    if(!_pAarm) return false;
    if(IsInAtkDis(curAtk.distance,_pAarm.transform.position)) return true;


    return false;
  }


  /// <summary>
  /// 是否已靠近目标到指定距离内（冲刺中不算）
  /// </summary>
  /// <param name="_pAarm"></param>
  /// <param name="distance"></param>
  /// <returns></returns>
  public bool FlagHitMin(GameObject _pAarm, float distance){
    if(!_pAarm)return false;
    // Always false during a sprint. Otherwise it makes the same strict x-distance test as
    // IsInAtkDis.
    if(IsSprint)return false;

    float distanceValue = Vector2.Distance(
                            new Vector2(
                              gameObject.transform.position.x,0),
                            new Vector2(
                              _pAarm.transform.position.x,0));
    if(distanceValue < distance) return true;
    return false;
  }

  /// <summary>
  /// The same x-distance test as FlagHitMin, without the sprint exclusion.
  /// </summary>
  public bool FlaySprintAttack(GameObject _pAarm,float distance){
    if(!_pAarm)return false;
    float distanceValue = Vector2.Distance(
                            new Vector2(
                              gameObject.transform.position.x,0),
                            new Vector2(
                              _pAarm.transform.position.x,0));
    if(distanceValue < distance) return true;
    return false;
  }

  /// <summary>
  /// 直接返回寻找的怪物有没有到达
  /// </summary>
  /// <returns></returns>
  public bool GetFlagAttack(){
    return FlagAttack(pAarm);
  }


  /// <summary>
  /// 重載用於小範圍攻擊判定
  /// </summary>
  /// <returns><c>true</c>, if face was flagd, <c>false</c> otherwise.</returns>
  /// <param name="_pAarm">P aarm.</param>
  public bool FlagFace(GameObject _pAarm){
    return FlagFace(_pAarm.transform.position);
  }

  /// <summary>
  /// 判断是否面向该位置
  /// </summary>
  /// <param name="_pAarm"></param>
  public bool FlagFace(Vector3 _pAarm){
    // Facing is read from the sign of the x scale. A target at the same x counts as faced in both
    // directions, and a zero x scale faces nothing.
    if(gameObject.transform.localScale.x > 0){
      if(_pAarm.x >= gameObject.transform.position.x){
        return true;
      }
    }else if(gameObject.transform.localScale.x < 0){
      if(_pAarm.x <= gameObject.transform.position.x){
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// 面向目标
  /// </summary>
  public virtual void FaceArm(){
    // Flips only when the target is behind the role.
    if(pAarm == null) return;
    if(!FlagFace(pAarm)){
      if(Face == "right"){
        SetFace("left");
      }else{
        SetFace("right");
      }
    }

  }
  /// <summary>
  /// 控制走动
  /// </summary>
  private void ControlWalk(){
    // Applies only to "Role" types and not while stunned. WalkDir 1, set by Walk for leftward
    // input, moves at -1.6 × speedData; WalkDir -1 moves right. With no walk direction and no
    // Rush, the velocity is zeroed.
    if(allStunTime > 0) return;
    if(_data.type == "Role"){

      if(IsHitEnmey == false && WalkDir != 0){
        if(WalkDir > 0){
          RunUpdate(-speedData * 1.6f);
        }else if(WalkDir < 0){
          RunUpdate(speedData * 1.6f);
        }else{
          RunUpdate(0);
        }
        if(IsWalkRun == false){
          SetStutus("Run",0f);
          IsWalkRun = true;
        }

        if(this.curretStuts != "Run"){
          SetStutus("Run",0f);
        }
      }else if(WalkDir == 0  && this.curretStuts != "Rush"){

        // A career 1 role on a sprint push (IsMoveArrow) keeps its velocity, and so does a role in
        // Attack5.
        if(IsMoveArrow == false || this.career != 1){

          if(this.curretStuts != "Attack5"){
            this.RunUpdate(0);
          }

        }

      }
    }
  }
  /// <summary>
  /// 英雄走路
  /// </summary>
  public void Walk(float i = 0){
    // Positive i faces right with speedx positive and WalkDir -1. Negative i faces left with
    // speedx negative and WalkDir 1. An i of 0 changes nothing.
    if(i > 0){

      m_rigidbody2d.velocity = Vector2.zero;
      SetMoveVelocity(speedData * 1.6f);
      speedx = (speedData  * 1.6f);
      WalkDir = -1;
      SetFace("right");
      ParticleLocalScale(false);

    }else if(i <0){
      m_rigidbody2d.velocity = Vector2.zero;
      SetMoveVelocity(speedData * 1.6f);
      speedx = -speedData * 1.6f;
      WalkDir = 1;
      SetFace("left");
      ParticleLocalScale(true);

    }
  }

  /// <summary>
  /// 冲刺后的攻击按键
  /// </summary>
  /// <param name="_force">力度</param>
  /// <param name="IsSprint">是否开启冲刺</param>
  public void ClickNormalAttack(float _force = 2,bool IsSprint = false)
  {
    // Blocked while stunned; during a skill it only queues a follow-up through KeyAttackEnd. A
    // sprint sets MoveMax to 5.5, turns by the sign of the force and marks IsMoveArrow. A plain
    // click sets MoveMax to 0.2, corrects direction, queues a combo step and plays attack
    // JsAttackOnes. Career 1 roles and sprints then get the click impulse.
    if(allStunTime > 0) return;
    if(IsSkill){
      KeyAttackEnd();
      return;
    }
    string _face = Face;

    // currentX is the start x that Sprint_MoveDis measures MoveMax from.
    currentX = gameObject.transform.position.x;

    if(IsSprint){
      MoveMax = 5.5f;

      if (_force > 0){
        SetFace("right");
        ParticleLocalScale(false);
      }else if(_force < 0){
        SetFace("left");
        ParticleLocalScale(true);
      }
      IsMoveArrow = true;//是否冲刺优化

    }else{
      MoveMax = 0.2f;
    }

    if(!IsSprint){
      ClickSetAttackDir();
      //如果当前是技能状态则则按键看功技能结束没
      KeyAttackEnd();
      ControllerNormalAttack(JsAttackOnes,1);
    }

    if(this.career == 1 || IsSprint){
      SetClickMove(_force);
    }
  }
  /// <summary>
  /// Counts enemies to decide facing. Outside Pharaoh mode, only enemies inside the camera count:
  /// those at or right of the role go to iLeft and those left of it to iRight. A role facing right
  /// with iLeft 0 turns left, and a role facing left with iRight 0 turns right.
  /// </summary>
  protected virtual void ClickSetAttackDir(){
    //自动方向适当点击攻击的方条只是方向修正
    int iLeft = 0;
    int iRight = 0;
    if(PharaohKing.IsPharaoh){
      foreach(var item in findAtkArm.listEnemySide.All){
        float curX = m_transform.position.x;
        float itemx = item.transform.position.x;
        if(itemx > curX){
          // In Pharaoh mode, with the role at x 0: enemies at 8 and -4 count in iLeft, and enemies
          // at 3 and -10 count in iRight.
          if(itemx - 6.5f >= curX){
            iLeft ++;
          }else{
            iRight ++;
          }
        }else{
          if(itemx + 6.5f >= curX){
            iLeft++;
          }else{
            iRight ++;
          }
        }
      }
    }else{
      foreach(var item in findAtkArm.listEnemySide.All){

        if(cameraManager == null || item == null || !cameraManager.IsInCamera(item.m_transform)){
          continue;
        }
        if(item.m_transform.position.x >= m_transform.position.x){
          iLeft ++;
        }else{
          iRight ++;
        }
        
      }
    }
    
    // No turn when nothing was counted, a combo step is queued (Next ≥ 1), a skill is active or an
    // attack animation is playing.
    if((iLeft == 0 && iRight == 0) || Next >= 1 || IsSkill || IsAttackAniIng){
      return;
    }

    if(Face == "right" && iLeft == 0){
      SetFace("left");
    }else if(Face == "left" && iRight == 0){
      SetFace("right");
    }
  }

  /// <summary>
  /// 设置点击物理移动
  /// </summary>
  private void SetClickMove(float _force = 10)
  {
    // Skipped while transformed or sprinting. The push direction follows Face, not the sign passed
    // in: -2 while facing right becomes +2. moveVelocity is zeroed afterwards so walking does not
    // add to the push.
    if(m_buffController.isChangeAnimal || IsSprint)return;
    if (m_rigidbody2d) {
      //点击移动的速度大小
      if (Face == "left") {
        _force = -Mathf.Abs(_force);
      } else {
        _force = Mathf.Abs(_force);
      }

      Force _f = new Force {
        //给一个X速度使得能冲击一段距离
        Value = new Vector3(_force,0, 0),
        Type = ForceMode.VelocityChange,
        //力的开始事件
        StartTime = Time.time,
      };
      //记得使用前需要清空速度，不然可能会多了一段前进时间
      _rigidbody2d.velocity = Vector3.zero;
      //添加一个力产生移动达到冲刺
      ApplyForce(_f,false,false,false);
      moveVelocity = Vector3.zero;
    }
  }

  /// <summary>
  /// 控制速度，当移动类型是Sand类以及移动至插排地点，
  /// </summary>
  public void Sprint_MoveDis()
  {
    // Careers 1 to 3 stop after travelling MoveMax from currentX, or when a faced target is within
    // MinHitDistance. With currentX 2 and MoveMax 5.5, that is at x 7.5. Other careers stop only
    // within 1.5 of a faced target. Any role that is back in Idle also stops.
    if(IsMoveArrow){
      //冲刺移动的距离达到指定长度即停止，去掉了Y轴只保留左右方向。
      var b1 = Vector2.Distance(new Vector2(gameObject.transform.position.x,0),new Vector2(currentX,0)) >= MoveMax;
      //是否已贴近面前的目标
      var b2 = FlagHitMin(pAarm,MinHitDistance) && FlagFace(pAarm);
      if(this.career == 1 || this.career == 3 || this.career == 2){
        if(b1 || b2)sprintZero();
      }else{
        b2 = FlagHitMin(pAarm,1.5f) && FlagFace(pAarm);
        if(b2)sprintZero();
      }
      if(this.curretStuts ==  "Idle"){
        sprintZero();
      }

    }

  }

  protected void sprintZero(bool Issprint = false){

    // Does nothing while IsvelocityZero is set. Passing true keeps IsMoveArrow set.
    if(IsvelocityZero)return;
    this.moveVelocity = Vector3.zero;
    this.m_rigidbody2d.velocity = Vector3.zero;
    if(!Issprint)IsMoveArrow = false;
  }
  /// <summary>
  /// Locks onto the AI's current target, if any. It stops horizontal motion but keeps vertical
  /// velocity. A sprinting role with an Attack5 state does the sprint attack instead. Heroes are
  /// blocked by a playing attack animation, and other roles also by being hurt. An index of
  /// AttackMax or more wraps to 0: with AttackMax 3, index 3 plays atkState[0].
  /// </summary>
  public void ControllerNormalAttack(int index = 0,int sun = 0)
  {
    if(m_buffController.isChangeAnimal)return;//变身期间不能攻击

    var armBase = aiManager != null ? aiManager.curArm as IHit : null;
    if(armBase != null) {
      var tars = new []{armBase};
      lockTargets = tars;
    }else{
      lockTargets =  new IHit[0];
    }
    moveVelocity = Vector2.zero;
    m_rigidbody2d.velocity = new Vector2(0, m_rigidbody2d.velocity.y);
    var sprintAttk = IsExistStatus("Attack5");
    if(IsSprint && sprintAttk){
      SprintAttack();
      return;
    }
    if(_data.type == "Role"){
      if(this.IsAttackAniIng){//是否正在播放攻击动作
        return;
      }
    }else{
      if(this.IsAttackAniIng || this.IsHurt){//是否正在播放攻击动作
        return;
      }
    }

    //取得对应的攻击动作
    if(index >= AttackMax) index = 0;
    string atkStateName = "Attack1";
    atkStateName = this.atkState[index];

    SetStutus(atkStateName,0f);

    // Attack speed is 1 + ATKSpeedAdd + ATKSpeedPercentage + property atkSpeed, clamped to
    // 0.3–2.5. An add of 0.2 and a percentage of 0.5 give 1.7; a sum of 3 becomes 2.5.
    float atkSpeed = Mathf.Clamp(1 + m_buffController.ATKSpeedAdd + 1f * (m_buffController.ATKSpeedPercentage + Data.property.atkSpeed),0.3f,2.5f);
    SetAnimationSpeed(atkSpeed);
    IsAttack = false;
    // Adds rage equal to the anger of the skill data whose name matches the attack state.
    Rage(NameToSkillData(Data,atkStateName).anger);
    this.CancelInvoke("AtkValidTimeEnd");
  }

  /// <summary>
  /// Plays attack ASetNum only once, while IsASetAttack is still false.
  /// </summary>
  public void ASetNormalAttack(){
    if(!IsASetAttack){
      isToComb = false;
      IsASetAttack = true;
      ControllerNormalAttack(ASetNum,3);
    }

  }

  /// <summary>
  /// Restarts the end-of-animation watcher, stopping any earlier one so only one coroutine tracks
  /// the state. Clearing endAnimationNow lets IsSprint read true during a new Rush. An inactive
  /// role gets no watcher.
  /// </summary>
  public virtual void JugeAnimatorEnd()
  {
    endAnimationNow = false;
    if(!isActiveAndEnabled){
      coroutine_JugeAnimatorEnd = null;
      return;
    }
    if(coroutine_JugeAnimatorEnd!= null){
      StopCoroutine(coroutine_JugeAnimatorEnd);
    }   
    coroutine_JugeAnimatorEnd = StartCoroutine(NormallAttack());
  }
  protected void StopAnimator(){
    if(coroutine_JugeAnimatorEnd != null){
      StopCoroutine(coroutine_JugeAnimatorEnd);
      coroutine_JugeAnimatorEnd = null;
    }
  }
  protected virtual IEnumerator NormallAttack()
  {
    // Waits 0.2 seconds, then reads layer 0 each frame until normalizedTime reaches 1. A looping
    // state therefore ends after its first pass.
    yield return new WaitForSeconds(0.2f);
    AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
    while (stateInfo.normalizedTime < 1){
      
      yield return null;
      stateInfo = animator.GetCurrentAnimatorStateInfo(0);
    }
    EndAnimation();
  }

  //动作播放结束后，根据当前状态做后续处理
  protected virtual void EndAnimation(){
        // Sets endAnimationNow, which makes IsSprint false, and handles the next AI parameter. It
        // then dispatches on the state. Rush ends the sprint and Attack5 ends the sprint attack.
        // Dead roles finish death after a fall, after a grounded knockback, or after Died. A
        // grounded air hit switches to the matching FallDown. Start goes to Idle, attacks and
        // skills call AttackEnd, and Enter or Exit return to Idle.
        endAnimationNow = true;

        HandleNextAiParam();

            if(curretStuts.Equals("Rush")){
              SprintEnd();
            }else if(curretStuts.Equals("Attack5")){
              SprintAttackEnd();
            }else if(curretStuts.Equals("FallDown1") ||curretStuts.Equals("FallDown2") || curretStuts.Equals("FallDown2")){
              if(IsDie){
                StartCoroutine(EndDeathAction(false));
              }
            }else if(curretStuts.Equals("AirHit1") || curretStuts.Equals("AirHit2") || curretStuts.Equals("AirHit2")){
              if(IsDie && isInGround){

                string animationName = null;
                switch (curretStuts) {
                case "AirHit1":
                  animationName = "FallDown1";
                  break;
                case "AirHit2":
                  animationName = "FallDown2";
                  break;
                default:
                  animationName = string.Empty;
                  break;

                }
                SetStatusNow(animationName, 0f);
              }
             
            }else if(curretStuts.Equals("KnockBack1") || curretStuts.Equals("KnockBack2") || curretStuts.Equals("KnockBack2")){
              if(isInGround && IsDie){
                StartCoroutine(EndDeathAction(false));
              }
            }else if(curretStuts.Equals("Died")){
              StartCoroutine(EndDeathAction(true));
            }else if(curretStuts.Equals("Start")){
              IsStartAct = false;
              SetStutus("Idle",0f);
            }else if(GameInfo.IsSkill(curretStuts) || GameInfo.IsAtkInSkill(curretStuts) || GameInfo.IsAttack(curretStuts) 
              || curretStuts.Equals("Aoyi") || curretStuts.Equals("Attack_Shoot") || curretStuts.Equals("Attack_Shoot1") || curretStuts.Equals("AttackCounter")){
              if(curretStuts.Equals("AttackCounter")){
                // AttackCounter also drops steelBody before AttackEnd.
                steelBody = false;
              }
              AttackEnd();
            }else if(curretStuts.Equals("Enter") || curretStuts.Equals("Exit")){
              SetStatusNow("Idle", 0f);
            }
  }
  #region 连接技测试
  /// <summary>
  /// Queues the next combo step for heroes or skills during an attack other than Attack5, during a
  /// skill, or in Idle with tbNmae set. A second press under IsThird, while the state named in
  /// NextCurrent is playing, becomes the follow-up NextOne. Otherwise an empty queue gets Next =
  /// JsAttackOnes + 1, wrapping at AttackMax (0 in a skill): AttackMax 3 and JsAttackOnes 2 give
  /// Next 0.
  /// </summary>
  public void KeyAttackEnd()
  {

    if(IsMainRole || IsSkill){//IsMainRole表示该对象是否为英雄

      //范围锁定，如果是攻击动作的话，并且也不是Attack5 冲刺攻击状态的时候结束攻击动作
      if(
        (GameInfo.IsAttack(curretStuts) && curretStuts != "Attack5") ||
        (IsSkill || (curretStuts.Contains("Idle") && tbNmae != string.Empty))
      ){

        //表示是否允许三连击                 当前状态处于三连击                         表示查过三连击
        if(IsThird && !IsNextOneAttack == true && curretStuts == NextCurrent){
          //发射三连击
          if(Next > 10){
            NextOne = 0;
          }else{
            NextOne = Next + 1;
            if (NextOne >= AttackMax){
              NextOne = 0;
            }
          }
          IsNextOneAttack = true;
          NextCurrent = string.Empty;

        }
        //没有进去这里则是手抖了，所以要等完了才进去
        if(IsNextAttack == false){
          // A follow-up that wrapped to 0 is dropped, which lets a fresh Next be queued below.
          if(NextOne == 0 && IsNextOneAttack){
            IsNextOneAttack = false;
          }
          if (IsNextOneAttack == false)
          {
            //技能状态不允许发射攻击
            if (IsSkill){
              Next = 0;
            }else{
              Next = JsAttackOnes + 1;
              if (Next >= AttackMax){
                Next = 0;
              }
            }
            NextCurrent = curretStuts;
            NextName = atkState[Next];
            IsNextAttack = true;
          }
        }

      }
    }
    if(tbNmae == string.Empty){
      tbNmae = "next";
    }
  }

  /// <summary>
  /// Queues "Rush" as the next state with Next 0, restarting the combo count.
  /// </summary>
  protected void SprintConnect(){
    Next = JsAttackOnes = 0;
    IsNextAttack = true;
    NextCurrent = curretStuts;
    NextName = "Rush";
  }

  /// <summary>
  /// Empties the whole combo queue and the combo position.
  /// </summary>
  public void CancelRecord(){
    this.IsNextAttack = this.IsNextOneAttack = false;
    Next = NextOne = 0;
    NextCurrent = NextName = string.Empty;
    JsAttackOnes = 0;

  }

  /// <summary>
  /// 将主角设置为示范，禁用键盘控制
  /// </summary>
  public void SetTeach(bool teach= false){
    this.Isteach = teach;
  }

  /// <summary>
  /// 允许在相同状体下进行冲刺 比如正在冲刺的时候可以点击冲刺，就会直接冲刺刷新
  /// </summary>
  /// <param name="_face"></param>
  public void CancelSprint(string _face){

    // Code 15 marks a queued sprint for AttackRecord. A press while NextCurrent is playing becomes
    // the follow-up NextOne, and SprintRecordRL keeps the direction.
    if(!IsNextOneAttack && curretStuts == NextCurrent){
      SprintRecordRL = _face;
      NextOne = 15;
      IsNextOneAttack = true;
      JsAttackOnes = 0;
      NextCurrent = string.Empty;
    }
    //在防御状态下的冲刺，因为IsNextAttack一直为true，导致NextOne的使用时机太晚
    if(!IsNextAttack && !IsNextOneAttack)
    {
      SprintRecordRL = _face;
      Next = 15;
      JsAttackOnes = 0;
      IsNextAttack = true;
      NextCurrent = curretStuts;
      NextName = "Rush";
    }
  }


  /// <summary>
  /// Drains the queue and returns true when it started something. Under IsThird, when NextName is
  /// the state now playing, a pending follow-up is promoted into Next. Without IsThird, a pending
  /// follow-up is dropped and the combo restarts.
  /// </summary>
  public bool AttackRecord(){

    if(this.IsThird){
      if(NextName == this.curretStuts){
        if(IsNextOneAttack){

          Next = NextOne;

          NextOne = 0;
          IsNextOneAttack = false;
          IsNextAttack = true;
        }else{
          // Without a follow-up, both queue flags are cleared when the queued state is the one now
          // playing, so a stale follow-up cannot fire twice.
          this.IsNextAttack = IsNextOneAttack = false;
        }
      }

    }else{
      if(IsNextOneAttack){IsNextOneAttack = false;}//处理在攻击过程中手抖了,这样会让待完成的连招重置为第一招
    }

    if(IsNextAttack){
      IsNextAttack = false;

      SetStutus("Idle",0f);
      // Next below 10 is an attack index, recorded in JsAttackOnes. 15 sprints toward
      // SprintRecordRL and 500 plays "Aoyi". Any other value names a skill by tens: 20 plays
      // "Skill2".
      if(Next < 10){
        ClickSetAttackDir();
        ControllerNormalAttack(Next,2);
        JsAttackOnes = Next;
        if(NextOne >= AttackMax){
          NextOne = 0;
        }
      }else{
        //设置为冲刺
        if(Next == 15){
          Sprint(SprintRecordRL);
        }else if(Next == 500){
          ClickButtonSkill("Aoyi");
        }
        else{
          Next = Next / 10;
          string skillState =  "Skill" + Next;
          ClickButtonSkill(skillState);
        }
        this.Next = 0;
      }
      return true;
    }
    return false;
  }

  #region 冲刺系统
  /// <summary>
  /// 冲刺距离
  /// </summary>
  /// <value>The sprint dis.</value>
  public float sprintDis{
    // The span between the last sprint's start and end x. A span over 10 resets both to 0 and
    // reports 0: start 3 and end 15 gives 0.
    get{
      if(Mathf.Abs(xSprintStart - xSprintEnd) > 10){
        xSprintStart = 0;
        xSprintEnd = 0;
      }
      return Mathf.Abs(xSprintStart - xSprintEnd);
    }
  }
  /// <summary>
  /// 是否在冲刺中
  /// </summary>
  /// <value><c>true</c> if this instance is sprint; otherwise, <c>false</c>.</value>
  protected bool IsSprint{
    get{
      // True only in Rush and before EndAnimation marks the animation finished.
      return !endAnimationNow && curretStuts.Equals("Rush");
    }

  }
  /// <summary>
  /// 允许冲刺，冲刺过程中不允许冲刺
  /// </summary>
  public void Sprint(string _face){
    // Blocked while stunned, transformed, on sprint cooldown (IsCdEnd) or already sprinting. From
    // a skill, or from any state other than Idle, Run or Back, the press is queued through
    // CancelSprint. A _face other than "right" or "left" gives no push.
    if(allStunTime > 0) return;
    if(m_buffController.isChangeAnimal)return;
    if(IsCdEnd || IsSprint) return;//不允许在连续冲刺
    //3种无效的冲刺状态
    if((IsSkill || (curretStuts != "Idle" && curretStuts != "Run" && curretStuts != "Back"))) {
      CancelSprint(_face);
      return;
    }
    
    if(IsAttackAniIng) CancelRecord();
    if (_face == "right"){
      // The push comes before Rush is set, so the IsSprint check in SetClickMove does not block
      // the sprint's own impulse.
      ClickNormalAttack(SprintForce,true);
    }
    if(_face == "left"){
      ClickNormalAttack(-SprintForce,true);
    }
    ignoreCollision = true;
    xSprintStart = m_transform.position.x;
    SetStutus("Rush",0f);
    // The EffEnd is cached in SprintEffEnd. The rush effect is loaded from the "fight/eff" bundle
    // only when SprintEff is missing, otherwise it is reused and deactivated before Init.
    if(SprintEff != null && SprintEffEnd == null){
      SprintEffEnd = SprintEff.GetComponent<EffEnd>();
    }
    if(SprintEff){
      SprintEff.SetActive(false);
      SprintEffEnd.Init(this,gameObject);
    }else{
      var eff = LoadManager.GetBundleAsset<GameObject>("fight/eff","rush");
      SprintEff = (GameObject)Instantiate(eff, m_transform.position, Quaternion.identity);
      SprintEffEnd = SprintEff.GetComponent<EffEnd>();
      SprintEffEnd.Init(this,gameObject);
    }
  }
  /// <summary>
  /// Finishes any appear phase and records the end x for sprintDis. It restores collisions, goes
  /// Idle and switches AI. It then starts a sprintCd cooldown during which IsCdEnd blocks Sprint
  /// until SprintCdEnd clears it.
  /// </summary>
  public void SprintEnd(){
    if(isInStartAnimation){
      AppearEnd();
    }
    AppearEnd();
    xSprintEnd = m_transform.position.x;
    ignoreCollision = false;
    SetStutus("Idle",0f);
    if(!IsSprint){
        ChangeAI();
    }
    IsCdEnd = true;
    BaseISingleton<DelayActionManager>.I.DelayAction(SprintCdEnd,sprintCd);

  }

  void SprintCdEnd(){
    IsCdEnd = false;
  }
  /// <summary>
  /// Plays Attack5 unless an attack animation is already playing. Career 2 also gets a
  /// VelocityChange push of 12 in the Face direction.
  /// </summary>
  public void SprintAttack()
  {

    if(!IsAttackAniIng){
      SetStutus("Attack5",0f);
      //花木兰冲刺攻击特效
      if(career == 2){
        int val = 12;
        Vector2 velocity = new Vector2(Face == "left" ? val * -1: val,0);
        Force _f = new Force {
          //给一个X速度使得能冲击一段距离
          Value = new Vector3(velocity.x,0, 0),
          Type = ForceMode.VelocityChange,
          //力的开始事件
          StartTime = Time.time,
        };
        ApplyForce(_f,false,false,false);
        moveVelocity = Vector3.zero;
      }

    }
  }

  /// <summary>
  /// Goes Idle and stops all velocity. Clearing tbNmae keeps KeyAttackEnd's Idle case from queueing
  /// from this state. Then the AI switches.
  /// </summary>
  public void SprintAttackEnd(){
    SetStutus("Idle",0f);
    tbNmae = string.Empty;
    m_rigidbody2d.velocity = Vector2.zero;
    ChangeAI();
  }
  #endregion
  #endregion
}
