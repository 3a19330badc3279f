/*
 * TimerClass instances count time down, or up once Max is set. Each one registers itself in the
 * shared Singleton.Instance.globalTimer, keeping HandlerList, KeyList and curNum in step. On every
 * frame, GlobalTimer.Update calls update on each registered timer. Once dValue real seconds have
 * passed, update applies the elapsed time, clamps it to the range 0 to _max and reports it through
 * perHandler. When a bound is reached, it fires TimeEndEvent, unregisters the timer and then fires
 * TimeAfterEndEvent.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using System;
using DG.Tweening;
using UnityEngine.UI;

public class TimerClass
{
	public Action<float>		_perSecondHandler; 
	public Action 				_finishCallBackFunction; 
	private float 				lastTime;
	public float 				_time; 
	private float 				_dValue;
	public float                time;
	public Action<float,string> perHandler;
	private string              key;
	private float 				_max;
	public float dValue=1; 
	/// <summary>
	/// A sign of -1 counts down toward 0. The Max setter switches it to 1, which counts up toward
	/// _max.
	/// </summary>
	public float sign=-1;
	public bool timeEndClear=true;
	
	public TimerClass (float time,float dValue, Action<float> perSecondHandler = null, Action finishCallBackFunction = null)
	{
		this._max = time;
		this._time = time; 
		this.time = time;
		this._dValue = dValue; 
		this._perSecondHandler = perSecondHandler; 
		this._finishCallBackFunction = finishCallBackFunction;
	} 

	public TimerClass (float time,Action<float,string> perHandler)
	{
		this.time=time;
		this._max=time;
		this.perHandler=perHandler;
	} 

	#region 事件
	public event EventHandler TimeEndEvent;
	public event EventHandler TimeAfterEndEvent;
	#endregion
	
	public string Key{
		get{
			return key;
		}
	}

	/// <summary>
	/// Sets the upper clamp and also switches to counting up. For example, with time 0 and Max set
	/// to 30, the timer runs from 0 up to 30.
	/// </summary>
	public float Max{
		set{
			_max=value;
			sign=1;
		}
	}

   /// <summary>
   /// Returns false when it has just registered the timer, and true when the key was already taken,
   /// in which case it does nothing.
   /// </summary>
   public  bool start(string _key){
		bool can=true;
		if(!Singleton.Instance.globalTimer.KeyList.ContainsKey(_key)){
			Start(_key);
			can=false;
		}
		return can;
	}

	/// <summary>
	/// Dictionary.Add throws if _key is already registered. curNum is kept equal to
	/// HandlerList.Count because it bounds GlobalTimer.Update's loop.
	/// </summary>
	public void Start(string _key){
		key=_key;
		lastTime=Time.realtimeSinceStartup;
		Singleton.Instance.globalTimer.HandlerList.Add(this);
		Singleton.Instance.globalTimer.KeyList.Add(_key,this);
		Singleton.Instance.globalTimer.curNum=Singleton.Instance.globalTimer.HandlerList.Count;
	}

	/// <summary>
	/// Replaces whatever timer is registered under _key, even a different instance, with this one.
	/// Only lastTime restarts; time is left as it is.
	/// </summary>
	public void reset(string _key){
		lastTime=Time.realtimeSinceStartup;
		if(Singleton.Instance.globalTimer.KeyList.ContainsKey(_key)){
			Singleton.Instance.globalTimer.HandlerList.Remove(Singleton.Instance.globalTimer.KeyList[_key]);
			Singleton.Instance.globalTimer.KeyList.Remove(_key);
		}
		key=_key;
		Singleton.Instance.globalTimer.HandlerList.Add(this);
		Singleton.Instance.globalTimer.KeyList.Add(key,this);
		Singleton.Instance.globalTimer.curNum=Singleton.Instance.globalTimer.HandlerList.Count;
	}

	public bool cancel(string _key){
		bool can=false;
		if(Singleton.Instance.globalTimer.KeyList.ContainsKey(_key)){
			Cancel(_key);
			can=true;
		}
		return can;
	}

	/// <summary>
	/// Removes this instance from HandlerList even if KeyList maps _key to another timer. It clears
	/// TimeEndEvent subscribers but leaves TimeAfterEndEvent.
	/// </summary>
	public void Cancel(string _key){
		Singleton.Instance.globalTimer.HandlerList.Remove(this);
		Singleton.Instance.globalTimer.KeyList.Remove(_key);
		Singleton.Instance.globalTimer.curNum=Singleton.Instance.globalTimer.HandlerList.Count;
		TimeEndEvent=null;
	}

	public void update(){
		//实际经过时间
		if((Time.realtimeSinceStartup-lastTime)>=dValue){
			
			// For example, with sign -1, time 10 and 1.2 s elapsed, time becomes 8.8. lastTime
			// moves forward only while the timer keeps running.
			time+=(Time.realtimeSinceStartup-lastTime)*sign;
			
			if(time<=0){
				time=0;
			}
			if(time>=_max){
				time=_max;
			}	
			//执行回调函数
			if(perHandler!=null){
				perHandler(time,key);
			}
			if(time==0 ||time==_max){
				if(TimeEndEvent!=null){
					TimeEndEvent(this,EventArgs.Empty);
				}
				// The timer is unregistered before TimeAfterEndEvent runs, so handlers can
				// register it again under the same key.
				cancel(key);
				if(TimeAfterEndEvent!=null){
					TimeAfterEndEvent(this,EventArgs.Empty);
				}
			}else{
				lastTime=Time.realtimeSinceStartup;
			}
		}
	}
}

public  class GlobalTimer:MonoBehaviour{
	public List<TimerClass> HandlerList=new List<TimerClass>();
	public Dictionary<string,TimerClass> KeyList=new Dictionary<string, TimerClass>(); 
	[HideInInspector]
	public int curNum;
	
	/// <summary>
	/// For an existing key it overwrites time and perHandler and returns true, without touching
	/// lastTime or _max. For a new key it registers a fresh timer and returns false.
	/// </summary>
	public bool AddTimer(string key,float time,  Action<float,string> perHandler){
		bool can=false;
		if(KeyList.ContainsKey(key)){
			KeyList[key].time=time;
			KeyList[key].perHandler=perHandler;
			can=true;
		}else{
			TimerClass timerClass = new TimerClass(time, perHandler);
			timerClass.Start(key);
		}
		return can;
	}
	
	public TimerClass GetTimer(string key){
		if (KeyList.ContainsKey(key)) {
			return KeyList[key];
		} else {
			return null;
		}
	}
	
	public void CancelTimer(string key){
		if(KeyList.ContainsKey(key)){
			KeyList[key].Cancel(key);
		}
	}
	
	void Update () {
		if (curNum==0) {
			return;
		}
		// A timer that ends inside update removes itself. The guard on i then stops the loop from
		// reading past the shrunken list, and the timer that shifts into slot i waits until the
		// next frame.
		for(int i=0;i<curNum;i++){
			if (i < HandlerList.Count) {
				HandlerList[i].update();	
			}
		}
	}
	//为了释放内存 在切换界面的时候调用
	void OnDestroy(){
		HandlerList.Clear();
		KeyList.Clear();
		HandlerList=null;
		KeyList=null;
	}
}
