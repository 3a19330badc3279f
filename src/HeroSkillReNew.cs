/*
 * Once started, it polls every 2 seconds and asks the server to restore skill counts when
 * skillCount is below maxHeroSkill and the restore time has been reached. Each poll first runs
 * timeAction and OnActionCall, and a non-null restore response runs OnActionCall again.
 * AddCompAction adds the component to the Singleton object unless an instance already exists.
 */
using System;
using LitJson;
using UnityEngine;

public class HeroSkillReNew : MonoBehaviour
{
	public static HeroSkillReNew instance;

	public Action timeAction;

	private float tmpT;

	public Action OnActionCall;

	private int toJavaTime;

	private void Awake ()
	{
		HeroSkillReNew.instance = this;
	}

	// Use this for initialization
	private void Start ()
	{
		this.InvokeRepeating ("UpdateTime", 0f, 2f);
	}
	
	private void UpdateTime ()
	{
		if (null == DataPort.BaseInit || null == DataPort.user) {
			return;
		}
		
		if (null != this.timeAction) {
			this.timeAction();
		}
		
		if (null != this.OnActionCall) {
			this.OnActionCall();
		}
			
		if (DataPort.user.data != null) {
			if (MainController.instance == null) {
				return;
			}
			
			int maxSkillData = DataPort.BaseInit.maxHeroSkill;
			int reSetTime = DataPort.user.data.skillCountET;
			
			if (reSetTime <= 0) {
				return;
			}
			
			if (DataPort.user.data.skillCount < maxSkillData && DataPort.BaseInit.renewSkillTime != -1) {
				int tmpT = Singleton.Instance.curServerTime - reSetTime;

				if (tmpT >= 0) {
					this.toSeverAction ();
				}
			}
		}
	}
	
	private void toSeverAction ()
	{
		// Requests are throttled to one per 60 seconds of server time. For example, after a send
		// at time 1000, every poll up to 1059 returns early.
		if (Singleton.Instance.curServerTime - this.toJavaTime < 60) {
			return;
		}
		
		this.toJavaTime = Singleton.Instance.curServerTime;
		
		JsonData j = new JsonData ();	
		SocketController.api ("Skill.Restroe", j, this.cbSever, false);
	}
	
	private void cbSever (JsonData p)
	{
		if (null == p) {
			return;
		}
		
		if (null != this.OnActionCall) {
			this.OnActionCall ();
		}
	}

	private void OnDestroy ()
	{
		this.timeAction = null;
		HeroSkillReNew.instance = null;
		this.OnActionCall = null;
		
		this.CancelInvoke ();
	}
	
	public static void AddCompAction ()
	{
		if (HeroSkillReNew.instance) {
			return;
		}
		
		Singleton.Instance.gameObject.AddComponent<HeroSkillReNew> ();
	}
}
