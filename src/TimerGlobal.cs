/*
 * A persistent singleton that ticks once per second. Each tick calls onTimerSecond, sends a
 * link-hold request over SocketController when the estimated server time is a multiple of 100, and
 * increments LeaveTimeRun. SEVER_TIME estimates server time from the last value set plus whole
 * seconds elapsed since then. actionFunc and its helpers ask the server for action points and
 * block repeat requests until a reply arrives or 8 seconds pass.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson; 

public class TimerGlobal : MonoBehaviour {
	public delegate void OnTimerEvent(UnityEngine.Object obj=null);
	public OnTimerEvent onTimerSecond;

	private static long _realtimeSinceStartup;

	public static long LeaveTimeRun=0;
	
	/// <summary>
	/// 全局的单例
	/// </summary>
	public static TimerGlobal single;

	private int actionUpdataTime=900;
	private bool toAddAction=false;

	/// <summary>
	/// Stored as a string under "coinLeaveTime" plus the user's uid. Without a user, the getter
	/// returns 0 and the setter does nothing. long.Parse throws if the stored text is not numeric.
	/// </summary>
	public static long COINLEAVE_TIME{
		get {
			if (DataPort.user != null && DataPort.user.data != null) {
				return long.Parse (PlayerPrefs.GetString ("coinLeaveTime" + DataPort.user.data.uid, "0"));
			} else {
				return 0;	
			}

		}
		set {
			if (DataPort.user != null && DataPort.user.data != null) {
				PlayerPrefs.SetString ("coinLeaveTime" + DataPort.user.data.uid, value.ToString ());
			}
		}
	}
	static long _curServerTime = -1;

	/// <summary>
	/// For example, if it is set to 1000 at realtime 50.7, the stored base is 50, and at realtime
	/// 53.2 the getter gives 1000 + 53 - 50 = 1003. Before any set, it returns whole seconds since
	/// startup minus 1.
	/// </summary>
	public static long SEVER_TIME {
		get {
			return _curServerTime + (int)Time.realtimeSinceStartup - _realtimeSinceStartup;
		}
		set {
			
			_realtimeSinceStartup=(int)Time.realtimeSinceStartup;
			_curServerTime=value ;
		}
	}
	
	void Awake()
	{    
		DontDestroyOnLoad(gameObject);
		gameObject.SetActive(true);
		LeaveTimeRun=(int)Time.realtimeSinceStartup;
		single = this;
	}
	
	void  Start () {
		InvokeRepeating("settime",0,1); //每秒循环调用settime
	}

	static bool isFocus=false;
	void OnApplicationFocus(){
		if (isFocus) {
			
		} else {
			if (DataPort.user != null && DataPort.user.data != null) {
			}

		}
		// isFocus flips on every call, and neither branch does anything else.
		isFocus = !isFocus;
	}

	private void settime(){

		if (onTimerSecond != null) {
			onTimerSecond(null);
		}
		// This check depends on whole-second values of SEVER_TIME landing on a multiple of 100
		// during a tick.
		if(SEVER_TIME%100==0){
			JsonData l_data = new JsonData();
			SocketController.api("Main.socket_hold_link",l_data,null,false);
		}
		LeaveTimeRun += 1;
	}
	//检查体力
	private void actionFunc(){
		if(DataPort.user!=null && DataPort.user.data!=null){
			int action=DataPort.user.data.action;
			if(action<10 && !toAddAction){
				long baoshiTime=DataPort.user.data.actionTime;

				if(SEVER_TIME-baoshiTime>0 ){
					// For example, with actionUpdataTime 900, baoshiTime 10000 and server time
					// 10001, the result is (10001 - 9100) / 900 = 1. The quotient is at least 1
					// whenever the outer check passes.
					if((int)((SEVER_TIME-(baoshiTime-actionUpdataTime))/actionUpdataTime)>0){
						
						print("访问后台加体力");
						toAddAction=true;
						// toAddAction blocks new requests. stopDelay clears it after 8 s, and
						// cbSever clears it sooner on a non-null reply.
						StartCoroutine("stopDelay");
						addAction();
					}
				}
			}
		}
	}

	private IEnumerator stopDelay(){
		yield return new WaitForSeconds (8);
		toAddAction=false;
	}
	
	//访问服务器获取体力
	private void addAction(){
		JsonData l_data = new JsonData();
		SocketController.api("ItemBuy.actionAddAuto",l_data,cbSever,false);
	}
	private void cbSever(JsonData p){
		
		// A null reply leaves toAddAction set, so only stopDelay's 8-second wait clears it.
		if(p==null){
			return;
		}
		try{
			StopCoroutine("stopDelay");
		}catch(Exception){

		}
		toAddAction=false;
	}
	
	void OnDestroy(){
	}
}
