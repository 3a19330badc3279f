/*
 * Frames a battle camera around a set of tracked role transforms. Each frame it finds the leftmost
 * and rightmost targets, centres on them, clamps the centre to the scene borders and an optional
 * limit target, and widens or narrows the view to fit them within a per-phase min/max field.
 * SetCamera switches phases by resetting the target list, the field range, the position lock and
 * flags. Two CameraData records are kept: one holds the value applied this frame, the other the
 * unsmoothed goal. A scripted boss-intro animator, a layer overlay for teaching highlights and
 * parallax background updates sit beside the follow loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UniRx;
using LitJson;
using Battle;

/// <summary>
/// Singleton driving the main camera and mirroring its projection onto the child cameras in
/// _cameras.
/// </summary>
public class CameraManager : BaseISingleton<CameraManager> {
	// 横向参考点
	private const float FIELD_MIN = 10.5f;
	private const float FIELD_MIN_BOSS = 12f;
	private const float BORDER_DIS = 0.05f;
	public const float RATIO_L_BORDER_TOWER = 1.05f;
	public const float RATIO_R_BORDER_TOWER = 0.87f;
	public const float RATIO_R_BORDER_MORE_FIGHT = 2f;
	// 边界
	private Transform borderLeft,borderRight;

	// 不同远近的物体的比率
	private float ratioFront = 1f,
	ratioFar0 = 0.4f,
	ratioFar1 = 0.65f,
	ratioFar2 = 0.85f,
	ratioFar3 = 0.95f;
	[NonSerialized]
	public SceneDepth[] bgFar;

	[HideInInspector]
	public bool isLimitBorder = false;

	[NonSerialized]
	public bool isTween = true;

	[SerializeField]
	private Camera cameraTeach;

	// 演出场景片段显示的最左侧、最右侧节点
	private Transform _showLeft, _showRight;

	private List<Transform> listNeedShow = new List<Transform>();

	// 速度比例
	private float ratioX = 0.1f;
	// 视野缩放比例
	private float ratioField = 0.1f;

	private Vector3 posEnd;
	private float fieldEnd;
	private bool lockAddRole;
	private float defaultY;
	private CameraType curType;

	/// <summary>
	/// Field setters recompute widths with the orthographic formula whatever the projection. For
	/// example, field 13 on a 16:9 screen gives width 13*2*16/9 ≈ 46.2. The border properties use
	/// widthMax, not the current width.
	/// </summary>
	private class CameraData{
		// y 可以忽略
		public Vector3 pos;

		private float _field, _fieldMin, _fieldMax;

		// default value
		public float leftXScene = float.NegativeInfinity;
		public float rightXScene = float.PositiveInfinity;

		public float field {
			get { return _field; }
			set { 
				_field = value;
				width = Field2WidthInOrthographic(value);
			}
		}
		public float fieldMin {
			get { return _fieldMin; }
			set {
				_fieldMin = value;
				widthMin = Field2WidthInOrthographic(value);
			} 
		}
		public float fieldMax {
			get { return _fieldMax; }
			set {
				_fieldMax = value;
				widthMax = Field2WidthInOrthographic(value);
			} 
		}

		public float width { get; private set; }
		public float widthMin { get; private set; }
		public float widthMax { get; private set; }
		
		public float leftXBorder{get{
			return pos.x - widthMax / 2.0f;
		}}
		public float rightXBorder{get{
			return pos.x + widthMax / 2.0f;
		}}
	}

	/// <summary>
	/// Parses a role's camera-limit JSON. If the key "leftLimit" is absent, leftLimit stays 0.
	/// </summary>
	class TargetLimit {
		public float leftLimit;
		public Transform tf;
		public TargetLimit(Transform _tf,string json){
			JsonData jd = JsonMapper.ToObject(json);
			tf = _tf;
			if(((IDictionary)jd).Contains("leftLimit")){
				leftLimit = float.Parse(jd["leftLimit"].ToString());
			}
		}
	}

	private CameraData curCameraData = new CameraData(), endCameraData = new CameraData();
	/// <summary>
	/// Positive infinity means unlocked, so the camera follows its targets; any finite value pins
	/// the camera x.
	/// </summary>
	private float posLock = float.PositiveInfinity;
	private TargetLimit targetLimit = null;

	// 摄像机
	[SerializeField]
	private Camera[]_cameras;
	private Camera camera;
	private Transform tf;

	private Dictionary<int,int> teachTargetData = new Dictionary<int, int>();
	/* 接口 */

	public static bool RoleCanLockInCamera(bool isMySide, bool isMyControlRole) {
		bool b = true;
		if(GameInfo.fightSType.isTowerDefense && !isMyControlRole){
			b = false;
		}
		if(!GameInfo.isCameraLockEnemy && !isMySide){
			b = false;
		}
		return b;
	}

	/// <summary>
	/// curType is read later by SetCameraPos, which skips border clamping in FightResult.
	/// </summary>
	private void CameraConfig(CameraType type,params object[] ps){
		curType = type;
		switch (type) {
			case CameraType.BefortStartFight:
			posLock = float.PositiveInfinity;
			float cameraMin = FIELD_MIN;
			float cameraMax = 13f;

			if(GameInfo.fightSType.isTowerDefense){
				// 塔防初始视野比较大
				cameraMin = 16.8f;
				cameraMax = 16.8f;
			}
			else if(GameInfo.fightSType.isSiege){
				cameraMin = 16.6f;
				cameraMax = 16.6f;
			}
			else if(GameInfo.fightSType.isCopy){
				FightStartCommon fightCommon = GameInfo.fightSType.fightStartCommon;
				if(fightCommon.curFight.bossId == 70030 || fightCommon.curFight.bossId == 70045){
					cameraMin = 13f;
					cameraMax = 13f;
				}
			}

			SetCameraSize(cameraMin,cameraMax);

			// minWidth reads the range SetCameraSize has just written, so borders must be placed
			// after it. For tower defense at 16:9, minWidth = 16.8*2*16/9 ≈ 59.7, which puts the
			// left border at ≈ -62.7 and the right border at ≈ 52.0.
			bool isShow = false;
			if(GameInfo.fightSType.isTowerDefense){
				isShow = true;

				Vector3 pos = borderLeft.position;
				pos.x = -(minWidth * RATIO_L_BORDER_TOWER);
				borderLeft.position = pos;

				pos = borderRight.position;
				pos.x = minWidth * RATIO_R_BORDER_TOWER;
				borderRight.position = pos;
			}
			else if(GameInfo.fightSType.isSiege){
				isShow = true;

				Vector3 pos = borderLeft.position;
				pos.x = -minWidth * 0.52f;
				borderLeft.position = pos;

				pos = borderRight.position;
				pos.x = minWidth * 0.78f;
				borderRight.position = pos;
			}else if(GameInfo.fightSType.isMoreFight){
				isShow = true;
				Vector3 pos = borderRight.position;
				// The right border is placed two minimum view widths to the right of the left
				// border.
				pos.x = borderLeft.position.x;
				pos.x += minWidth * RATIO_R_BORDER_MORE_FIGHT;
				borderRight.position = pos;
			}

			if(isShow){
				SetBorder(borderLeft, borderRight);
			}

			break;
			case CameraType.FightStart:
			for(int i = 0;i < GameInfo.SelfSideStageObjects.All.Count;i++){
				RoleBase r = GameInfo.SelfSideStageObjects.All[i];
				AddShowTarget((IAIRole)r);
				break;
			}
			// Snaps position and field without smoothing so the fight opens already framed.
			FindLR();
			SetCameraPos(false);
			SetCamerasField(false);
			break;
			case CameraType.BossAppear:
			// Expects the boss role as the first argument.
			RoleBase bossBack = ps[0] as RoleBase;
			// The animator path hands framing to CameraAnimatorInAppear and leaves the target list
			// untouched.
			if(bossBack.Data.cameraAnimator){
				CameraAnimatorInAppear(bossBack.Data.name,bossBack.m_transform.position);
			}else if(bossBack.Data.name == "B_Dragon"){
				SetCameraSize(20f,20f);
			}else if(bossBack.Data.name == "B_Snow_Castle"){
				SetCameraSize(22f,22f);
			}else{
				switch (bossBack.Data.name) {
					case "B_BlackDragon":
					SetCameraSize(15f,15f);
					defaultY = 1f;
					break;
					case "B_King":
					SetCameraSize(15f,15f);
					break;
					case "B_bone_dragon":
					SetCameraSize(15f,15f);
					break;
					case "B_World_Blue":
					case "B_World":
					SetCameraSize(20f,20f);
					break;
					default:
					SetCameraSize(7.5f,7.5f);
					break;
				}
				
				// Frames only the boss. lockAddRole makes every AddShowTarget a no-op until a
				// later phase clears it.
				CleanShowTarget();
				AddShowTarget((IAIRole)bossBack);
				isTween = true;
				isLimitBorder = false;
				lockAddRole = true;
			}
			break;
			case CameraType.BossFight:
			RoleBase boss = ps[0] as RoleBase;

			CleanShowTarget();
			isTween = true;
			// Enables UpdateOnRole, which syncs tracked roles with their flags and pushes them
			// back inside the view edges.
			isLimitBorder = true;
			lockAddRole = false;
			switch (boss.Data.name) {
			case "B_Dragon":
				SetCameraSize(20f,20f);
				break;
			case "B_BlackDragon":
				// Pins the camera x, overriding the midpoint follow in SetCameraPos.
				LockCameraPos(boss.m_transform.position.x - 2f);
				defaultY = 1.4f;
				SetCameraSize(17f,17f);
				break;
			case "B_King":
				LockCameraPos(boss.m_transform.position.x);
				SetCameraSize(15f,15f);
				break;
			case "B_World_Blue":
			case "B_World":
				SetCameraSize(20f,20f);
				break;
			default:
				SetCameraSize(FIELD_MIN_BOSS,13f);
				break;
			}
			for(int i = 0;i < GameInfo.SelfSideStageObjects.All.Count;i++){
				RoleBase r = GameInfo.SelfSideStageObjects.All[i];
				if(r.canLockCameraAfterStart){
					AddShowTarget((IAIRole)r);
				}
			}
			break;
			case CameraType.DieStart:
			RoleBase dieRole = ps[0] as RoleBase;
			
			switch(dieRole.Data.name){
			case "B_zhizhu":
				break;
			default:
				CleanShowTarget();
				AddShowTarget((IAIRole)dieRole);
				// Zooms in to a minimum of 7.5 but keeps the current maximum, except for the
				// listed bosses.
				if(dieRole.Data.name != "B_Dragon" && dieRole.Data.name != "B_BlackDragon" && dieRole.Data.name != "B_King" && dieRole.Data.name != "B_Snow_Castle"){
					SetCameraSize(7.5f,curCameraData.fieldMax);
				}
				lockAddRole = true;
				break;
			}
			break;
			case CameraType.DieEnd:
			CleanShowTarget();
			lockAddRole = false;
			SetCameraSize(FIELD_MIN,13f);
			posLock = float.PositiveInfinity;

			// Re-adds every self-side role after CleanShowTarget and the lock reset, so the follow
			// resumes on the whole team.
			for(int i = 0;i < GameInfo.SelfSideStageObjects.RoleList.Count;i++){
				Role r = GameInfo.SelfSideStageObjects.RoleList[i] as Role;
				AddShowTarget(r);
			}
			break;
			case CameraType.FightResult:
			// Snaps instead of smoothing. Summoned and backup roles are skipped, while dead roles
			// from listRoleDie are still framed.
			isTween = false;
			isLimitBorder = false;
			CleanShowTarget();
			lockAddRole = false;
			SetCameraSize(FIELD_MIN,13f);

			posLock = float.PositiveInfinity;
			for(int i = 0;i < GameInfo.SelfSideStageObjects.RoleList.Count;i++){
				Role r = GameInfo.SelfSideStageObjects.RoleList[i] as Role;
				if(r == null || r.Data.isCall || r.Data.isBackUp){
					continue;
				}
				AddShowTarget(r);
			}
			for(int i = 0;i < GameInfo.listRoleDie.Count;i++){
				Role r = GameInfo.listRoleDie[i] as Role;
				if(r == null || r.Data.isCall || r.Data.isBackUp){
					continue;
				}
				AddShowTarget(r);
			}
			break;
			case CameraType.ArmorBreak:
			RoleBase role = ps[0] as RoleBase;
			// Saves targets, the field range and the lock flag for EndArmorBreak, which must
			// therefore follow this phase.
			listSaveNeedShow = new List<Transform>();
			listSaveNeedShow.AddRange(listNeedShow);

			minSave = endCameraData.fieldMin;
			maxSave = endCameraData.fieldMax;
			lockSave = lockAddRole;

			CleanShowTarget();
			AddShowTarget(role);
			SetCameraSize(7.5f,curCameraData.fieldMax);
			lockAddRole = true;
			break;
		}
	}

	// =============================================================================
	// camera animator
	// =============================================================================
	public bool isTweenToAnimator{get;private set;}
	public bool usingCameraAnimator{get; private set;}
	GameObject layerAnimator;
	Transform originalParent;
	Animator an;
	/// <summary>
	/// Reparents the camera under a new LayerAnimator object and samples the clip's first frame to
	/// read its start pose, then restores the original pose. It then tweens for one second on
	/// unscaled time: the layer moves to point, and the camera's local position and field move to
	/// the clip's start. After that the clip plays and is polled every frame until it finishes.
	/// </summary>
	public void CameraAnimatorInAppear(string animatorName,Vector3 point){
		usingCameraAnimator = true;
		isTweenToAnimator = true;
		Vector3 posOri = tf.position;
		float fieldOri = curField;
		originalParent = tf.parent;
		layerAnimator = new GameObject("LayerAnimator");
		layerAnimator.transform.SetParent(InGameManager.I.transform,false);
		layerAnimator.transform.position = posOri;
		tf.SetParent(layerAnimator.transform);
		
		an = GetComponent<Animator>();
		if(an == null){
			an = gameObject.AddComponent<Animator>();
		}
		an.runtimeAnimatorController = LoadManager.GetBundleAsset<RuntimeAnimatorController>("fight/appear_an",animatorName);
		an.updateMode = AnimatorUpdateMode.UnscaledTime;
		an.Play("Appear");
		// Evaluating the clip once makes tf.localPosition and curField report its first frame.
		an.Update(0.001f);
		
		Vector3 cameraPosEnd = tf.localPosition;
		float cameraFieldEnd = curField;
		an.enabled = false;
		float te = 1f;

		tf.position = posOri;
		SetField(fieldOri);

		Vector3 endPos = point;
		// Keeps the layer's own z so only x and y travel toward the point.
		endPos.z = layerAnimator.transform.position.z;
		layerAnimator.transform.DOMove(endPos,te).SetUpdate(true).SetEase(Ease.Linear);

		gameObject.transform.DOLocalMove(cameraPosEnd,te).SetUpdate(true).SetEase(Ease.Linear);

		// field
		DOTween.To(()=>{return fieldOri;},x=> fieldOri = x,cameraFieldEnd,te).SetUpdate(true).SetEase(Ease.Linear).OnUpdate(()=>{
			SetField(fieldOri);
		}).OnComplete(()=>{
			an.enabled = true;
			an.PlayInFixedTime("Appear");
			an.Update(0.01f);
			isTweenToAnimator = false;
			// The poll subscription is cleared once normalizedTime reaches 1 and is also bound to
			// this GameObject's lifetime.
			CompositeDisposable disposables = new CompositeDisposable();
			Observable.EveryUpdate().Subscribe(x =>{
				if(an.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1){
					disposables.Clear();
					ResumeCameraAnimator();
				}
			}).AddTo(disposables).AddTo(gameObject);
		}).SetTarget(gameObject);
	}

	/// <summary>
	/// Clearing usingCameraAnimator lets OnUpdate resume following targets.
	/// </summary>
	public void ResumeCameraAnimator(){
		usingCameraAnimator = false;
		Destroy(an);
		DOTween.Kill(gameObject);
		tf.SetParent(originalParent.transform);
	}

	/* 内部逻辑 */

	/**
	 * Armor Break
	 **/ 
	private List<Transform> listSaveNeedShow;
	private float minSave, maxSave;
	private bool lockSave;
	/// <summary>
	/// lockAddRole is cleared first so the saved targets can be re-added, then the saved lock state
	/// is restored.
	/// </summary>
	public void EndArmorBreak(){
		if(GameInfo.isFightEnd)
			return;
		CleanShowTarget();
		lockAddRole = false;
		foreach (Transform r in listSaveNeedShow) {
			AddShowTarget(r);
		}
		SetCameraSize(minSave,maxSave);
		lockAddRole = lockSave;
	}

	/// <summary>
	/// With no targets yet, SetCamerasField falls back to fieldMin, which is 10.5. defaultY is read
	/// afterwards and becomes the fixed camera height.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		camera = GetComponent<Camera>();
		tf = camera.transform;

		SetCameraSize(FIELD_MIN,13f);
		SetCamerasField(false);

		defaultY = tf.localPosition.y;

		gameObject.AddComponent<SkillZoom>();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		DOTween.Kill(gameObject);
	}

	/// <summary>
	/// Null entries are skipped. With a single target, both ends are that target.
	/// </summary>
	private void FindLR(){
		_showLeft = null;
		_showRight = null;
		listNeedShow.ForEach((gobj)=>{
			if(gobj == null){
				return;
			}
			if(_showLeft == null){
				_showLeft = gobj;
			}
			if(_showRight == null){
				_showRight = gobj;
			}
			if(_showLeft.position.x > gobj.position.x){
				_showLeft = gobj;
			}
			if(_showRight.position.x < gobj.position.x){
				_showRight = gobj;
			}
		});
	}

	/// <summary>
	/// Ignored while lockAddRole is set, and duplicates are ignored. Only a newly added role can
	/// become the limit target.
	/// </summary>
	public void AddShowTarget(IAIRole r){
		if(lockAddRole){
			return;
		}
		var gobj = r.gameObject.transform;
		if(!listNeedShow.Contains(gobj)){
			listNeedShow.Add(gobj);

			JudgeAndAddLimitTarget(r);
		}
	}

	public void AddShowTarget(Transform tf){
		if(lockAddRole){
			return;
		}
		// May be null if the transform has no IAIRole, which JudgeAndAddLimitTarget tolerates.
		IAIRole r = tf.GetComponent<IAIRole>();
		if(!listNeedShow.Contains(tf)){
			listNeedShow.Add(tf);

			JudgeAndAddLimitTarget(r);
		}
	}

	/// <summary>
	/// Moves the border markers to the given x values, then reuses the transform overload.
	/// </summary>
	public void SetBorder(float l,float r){
		Vector3 pos = borderLeft.position;
		pos.x = l;
		borderLeft.position = pos;
		
		pos = borderRight.position;
		pos.x = r;
		borderRight.position = pos;
		
		SetBorder(borderLeft,borderRight);
	}

	/// <summary>
	/// Copies border x into both CameraData records and hides the markers. leftXScene and
	/// rightXScene still read the hidden transforms.
	/// </summary>
	public void SetBorder(Transform l, Transform r){
		borderLeft = l;
		borderRight = r;
		
		curCameraData.leftXScene = l.position.x;
		curCameraData.rightXScene = r.position.x;
		endCameraData.leftXScene = l.position.x;
		endCameraData.rightXScene = r.position.x;

		borderLeft.gameObject.SetActive(false);
		borderRight.gameObject.SetActive(false);
	}

	public void BorderIgnore(Transform trf, bool isIgnore = false){
	}

	/// <summary>
	/// Dropping the limit target also removes the cap it put on camera x.
	/// </summary>
	public void SubShowTarget(Transform trf){
		if(listNeedShow.Contains(trf)){
			listNeedShow.Remove(trf);
			if(targetLimit != null && trf == targetLimit.tf){
				targetLimit = null;
			}
		}
	}

	public void CleanShowTarget(){
		listNeedShow.RemoveRange(0,listNeedShow.Count);
		targetLimit = null;
	}

	public void SetCamera(CameraType type,params object[] ps){
		CameraConfig(type,ps);
	}

	/**
	 * 设置摄像机基本视角
	 * @description 放大缩小是在这个基础上的
	 */
	private void SetCameraSize(float min,float max){
		curCameraData.fieldMin = min;
		curCameraData.fieldMax = max;

		endCameraData.fieldMin = min;
		endCameraData.fieldMax = max;
	}

	public void LockCameraPos(float x){
		posLock = x;
	}

	/// <summary>
	/// Locks at the goal x computed by the last SetCameraPos.
	/// </summary>
	public void LockCameraPos(){
		posLock = endCameraData.pos.x;
	}

	public void UnLockCameraPos(){
		posLock = float.PositiveInfinity;
	}

	/// <summary>
	/// Takes the midpoint of the outer targets or the lock x, sets y to defaultY, caps x with the
	/// limit target and clamps so half the minimum width fits inside the borders. For example, with
	/// borders at ±30 and minWidth 37.3, x stays in [-11.3, 11.3]. Smoothing then moves 10% of the
	/// gap per call.
	/// </summary>
	private void SetCameraPos(bool isTween){
		if(_showLeft == null) return;

		Vector3 newPos;
		// 跟随角色
		if(float.IsPositiveInfinity(posLock)){
			if(_showLeft == _showRight){
				newPos = _showLeft.position;
			}else{
				newPos = (_showRight.position + _showLeft.position) / 2;
			}
			float x = newPos.x;
			newPos = tf.position;
			newPos.x = x;
		}else{
			newPos = tf.position;
			newPos.x = posLock;
		}
		newPos.y = defaultY;

		// 限制
		if(targetLimit != null){
			// Min means the limit target only stops the camera moving further right.
			newPos.x = Mathf.Min(CameraPosInTargetLimit(targetLimit),newPos.x);
		}
		
		if(curType != CameraType.FightResult)
		{
			// 平移
			newPos.x = Mathf.Max(borderLeft.position.x + minWidth / 2, newPos.x);
			newPos.x = Mathf.Min(borderRight.position.x - minWidth / 2, newPos.x);
		}

		if(isTween){
			curCameraData.pos = Vector3.Lerp(tf.position,newPos,ratioX);
		}else{
			curCameraData.pos = newPos;
		}
		endCameraData.pos = newPos;

		tf.position = curCameraData.pos;
	}
	
	/// <summary>
	/// Takes twice the larger distance from the camera x to an outer target, adds 10% and converts
	/// that width to a field clamped to the range. For example, with the camera at 0 and targets at
	/// -8 and 12: 24*1.1 = 26.4 width → orthographic field ≈ 7.4 at 16:9, which is raised to 10.5.
	/// </summary>
	private void SetCamerasField(bool isTween = true){
		if(_cameras == null){
			// GetComponentsInChildren also returns this object's own camera.
			_cameras = gameObject.GetComponentsInChildren<Camera>();
		}
		// 获取当前视野,ortho（正交）是比camera.fieldOfView（透视）少一个量
		float r;
		float originalField;

		if(camera.orthographic){
			r = originalField = camera.orthographicSize;
		}else{
			r = originalField = camera.fieldOfView;
		}
		
		// 获取需求视野
		
		if(listNeedShow.Count > 0 && _showLeft != null && _showRight != null){
				
			float maxField = Mathf.Max(tf.position.x - _showLeft.position.x,_showRight.position.x - tf.position.x) * 2;
			
			maxField *= 1.1f;
			
			r = Width2Field(maxField);
			r = Mathf.Max(r, curCameraData.fieldMin);
			r = Mathf.Min(r, curCameraData.fieldMax);
		}
		else{
			r = curCameraData.fieldMin;
		}

		// The goal record gets the unsmoothed field and the current record gets the smoothed one.
		endCameraData.field = r;
		if(isTween){
			r = Mathf.Lerp(originalField,r, ratioField);
		}
		
		curCameraData.field = r;
		SetField(r);
	}

	private void SetField(float field){
		if(camera.orthographic){
			camera.orthographicSize = field;
		}else{
			camera.fieldOfView = field;
		}
		SetCamerasFieldOthers();
	}

	private float curField{get{
		float currentFiled;
		if(camera.orthographic){
			currentFiled = camera.orthographicSize;
		}else{
			currentFiled = camera.fieldOfView;
		}
		return currentFiled;
	}}

	/// <summary>
	/// Copies projection mode and size from the main camera.
	/// </summary>
	private void SetCamerasFieldOthers(){
		for(int i = 0; i < _cameras.Length; i++){
			if(_cameras[i] == null){
				continue;
			}
			_cameras[i].orthographic = camera.orthographic;
			if(camera.orthographic){
				_cameras[i].orthographicSize = curField;
			}else{
				_cameras[i].fieldOfView = curField;
			}
		}
	}

	/// <summary>
	/// Centres the camera so the target sits at fraction leftLimit of the view from its left edge.
	/// For example, leftLimit 0.25 and width 40 give target x + 10.
	/// </summary>
	private float CameraPosInTargetLimit(TargetLimit limit){
		return limit.tf.position.x - endCameraData.width * (limit.leftLimit - 0.5f);
	}

	/// <summary>
	/// Passes camera x to every parallax layer.
	/// </summary>
	private void ViewOtherBg()
	{
		if(bgFar == null)
			return;

		float cameraX = tf.position.x;
		for (int i = 0,max = bgFar.Length; i < max; ++i) {
			bgFar[i].OnUpdate(cameraX);
		}
	}

	/* 安全性相关 */

	// 【规划场景】关卡文件决定的边界
	public float leftXScene { get { return borderLeft.position.x; } }
	public float rightXScene { get { return borderRight.position.x; } }
	
	public float leftXBorderCur { get { return curCameraData.leftXBorder; } }
	public float rightXBorderCur { get { return curCameraData.rightXBorder; } }

	/// <summary>
	/// Returns 0 until Awake has assigned tf.
	/// </summary>
	public float leftXBorder { get { return tf == null ? 0 : endCameraData.leftXBorder; } }
	public float rightXBorder { get { return tf == null ? 0 : endCameraData.rightXBorder; } }
	
	// width存在遮蔽 ， min，max才是重点
	public float minWidth { get { return curCameraData.widthMin; } }
	public float endCameraField {get { return endCameraData.field; }}
	public float curCameraField {get { return curCameraData.field; }}

	/// <summary>
	/// The perspective branch takes the half angle in radians, multiplies its tangent by the camera
	/// z for the half height, scales by aspect and projects onto x.
	/// </summary>
	private float Field2Width(float _field){
		float width;
		if(camera.orthographic){
			width = Field2WidthInOrthographic(_field);
		}else{
			float _angle = _field * 0.5f;
			float _radian = _angle * 0.017453292f;
			float _aspect = camera.aspect;
			float _depth = tf.position.z;
			float _h = _depth * Mathf.Tan(_radian);
			float _w = _h * _aspect;
			width = Mathf.Abs((tf.right * _w * 2).x);
		}
		return width;
	}

	public static float Field2WidthInOrthographic(float _field){
		return _field * 2f * Screen.width / Screen.height;
	}

	private float Width2Field(float width){
		float field;
		if(camera.orthographic){
			field = Width2FieldInOrthographic(width);
		}else{
			float angle, field_angle;
			float _h = width / Mathf.Abs(tf.right.x) / 2;
			float _aspect = camera.aspect;
			field_angle = _h / _aspect;
			angle = field_angle / tf.position.z;
			field = angle / 0.5f / 0.017453292f;
		}
		return field;
	}

	/// <summary>
	/// Example: width 37.3 at 16:9 gives 37.3*9/16/2 ≈ 10.5.
	/// </summary>
	public static float Width2FieldInOrthographic(float width){
		return width * Screen.height / Screen.width / 2f;
	}

	public bool IsLimitInCamera2(Transform trf){
		return listNeedShow.Contains(trf);
	}

	/// <summary>
	/// Only counts as limited while isLimitBorder is set.
	/// </summary>
	public bool IsLimitInCamera(Transform trf){
		if(!isLimitBorder){
			return false;
		}
		return IsLimitInCamera2(trf);
	}

	/// <summary>
	/// Uses the goal record's widthMax-based edges, not the visible width.
	/// </summary>
	public bool IsInCamera(Transform trf){
		float x = trf.position.x;
		return x >= endCameraData.leftXBorder && x <= endCameraData.rightXBorder; 
	}

	// 是否在场景边界内
	public bool IsInScene(Transform trf){
		float x = trf.position.x;
		return x >= leftXScene && x <= rightXScene;
	}

	/// <summary>
	/// Runs only in limit mode. A limit target at or past a view edge is dropped. Tracking is
	/// synced with canLockCameraAfterStart, and a role is added only while inside the view. Tracked
	/// roles are then pushed back to the edge.
	/// </summary>
	public void UpdateOnRole(RoleBase r){
		if(!isLimitBorder)
			return;

		Transform trans = r.m_transform;
		bool isIn = IsInCamera(trans);
		bool isLimit = IsLimitInCamera(trans);
		if(targetLimit != null && trans == targetLimit.tf && isLimit){
			if(trans.position.x <= endCameraData.leftXBorder || trans.position.x >= endCameraData.rightXBorder){
				SubShowTarget(trans);
				return;
			}
		}
		if(r.canLockCameraAfterStart != isLimit){
			// in list
			if(r.canLockCameraAfterStart){
				// call leftOrRight
				if(isIn){
					AddShowTarget(r);
				}
			}else{
				// not call leftOrRight
				SubShowTarget(trans);
			}
		}
		if(isLimit){
			SetPosLimitInCamera(trans);
		}
	}

	private void SetPosLimitInCamera(Transform trf){
		if(IsLimitInCamera(trf)){
			if(trf.position.x < endCameraData.leftXBorder){
				Vector3 pos = trf.position;
				pos.x = endCameraData.leftXBorder;
				trf.position = pos;
			}else if(trf.position.x > endCameraData.rightXBorder){
				Vector3 pos = trf.position;
				pos.x = endCameraData.rightXBorder;
				trf.position = pos;
			}
		}
	}

	/// <summary>
	/// Clamps a transform's x to the scene borders.
	/// </summary>
	public void SetPosLimitInBorder(Transform trf){
		if(!IsInScene(trf)){
			if(trf.position.x < leftXScene){
				Vector3 pos = trf.position;
				pos.x = leftXScene;
				trf.position = pos;
			}else if(trf.position.x > rightXScene){
				Vector3 pos = trf.position;
				pos.x = rightXScene;
				trf.position = pos;
			}
		}
	}

	/// <summary>
	/// With no targets or during the animator, only child cameras and parallax update. The order
	/// matters because SetCamerasField measures from the position SetCameraPos has just set.
	/// </summary>
	private void OnUpdate(){
		if(listNeedShow.Count == 0 || usingCameraAnimator){
			SetCamerasFieldOthers();
			ViewOtherBg();
			return;
		}

		FindLR();
		SetCameraPos(isTween);
		SetCamerasField(isTween);
		ViewOtherBg();

		// While SkillZoom is handling, its size overrides the computed field.
		if(BaseISingleton<SkillZoom>.I.isHandling){
			SetField(SkillZoom.I.curCameraSize);
		}
	}

	private void LateUpdate()
	{
		// Paused or pre-fight frames update here, while a running fight updates in FixedUpdate, so
		// exactly one path runs.
		if(FightPause.isPause || !GameInfo.isStartFight){
			OnUpdate();
		}
	}

	private void FixedUpdate()
	{
		if(!FightPause.isPause && GameInfo.isStartFight){
			OnUpdate();
		}
	}

	/// <summary>
	/// Keyed by GetHashCode. Moves the object's hierarchy to the FightTeach layer, stores the
	/// original layers and shows the teach camera once any layer is stored.
	/// </summary>
	public void AddTeachTarget(GameObject gobj){
		int id = gobj.GetHashCode();
		if(teachTargetData.ContainsKey(id)){
			return;
		}
		ChangeLayer(gobj,LayerMask.NameToLayer("FightTeach"));
		if(teachTargetData.Count > 0){
			cameraTeach.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Recurses through children, recording each original layer before overwriting it.
	/// </summary>
	void ChangeLayer(GameObject go, int layer){
		int id = go.GetHashCode();
		teachTargetData[id] = go.layer;
		go.layer = layer;
		foreach(Transform t in go.transform){
			ChangeLayer(t.gameObject,layer);
		}
	}

	/// <summary>
	/// Stops at any object with no stored layer, so its children are not restored.
	/// </summary>
	void RestoredLayer(GameObject go){
		int id = go.GetHashCode();
		if(!teachTargetData.ContainsKey(id)){
			return;
		}
		go.layer = teachTargetData[id];
		teachTargetData.Remove(id);
		foreach(Transform t in go.transform){
			RestoredLayer(t.gameObject);
		}
	}

	public void RemoveTeachTarget(GameObject gobj){
		int id = gobj.GetHashCode();
		if(!teachTargetData.ContainsKey(id)){
			return;
		}
		RestoredLayer(gobj);
		// Hides the teach camera once no stored layers remain.
		if(teachTargetData.Count == 0){
			cameraTeach.gameObject.SetActive(false);
		}
	}

	// 只设置不同条件下的属性
	private void JudgeAndAddLimitTarget(IAIRole r){
		if(r == null){
			return;
		}
		if(targetLimit != null){
			Debug.LogError("不能同时存在两只限制对象");
			return;
		}
		if(string.IsNullOrEmpty(r.Data.cameraLimit)){
			return;
		}
		targetLimit = new TargetLimit(r.gameObject.transform,r.Data.cameraLimit);
	}
}
