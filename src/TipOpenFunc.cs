/*
 * Shows newly opened functions one at a time. UpdateUI takes the data as a list of Base_openFunc,
 * and showBtn moves the first entry into a fresh BtnFuncCell. animPlayComp allows clicking, and
 * OnClickClose then calls moveToEnd. moveToEnd shows the next entry or, once the list is empty,
 * hides the view and runs follow-up prompts. If UpdateUI throws, it reports the step reached and
 * hides the view.
 */
using System;
using UnityEngine;
using System.Collections;using System.Collections.Generic;
using Common;

public class TipOpenFunc : UIViewController<object>
{

	[SerializeField]
	private GameObject funcBtnRes = null;
	[SerializeField]
	private GameObject BtnParent = null;
	[SerializeField]
	private LayoutMiddle layoutMiddle = null;
	[SerializeField]
	private GameObject Eff;
	[SerializeField]
	private AudioClip soundEff;

	private List<Base_openFunc> list = null;
	private BtnFuncCell currFuncBtn = null;
	private Base_openFunc currVo;
	private bool isCanClick = false;

	/// <summary>
	/// Static, so it outlives instances; moveToEnd reads it before resuming TipPowerUpV2. OnDestroy
	/// sets it back to true.
	/// </summary>
	public static bool isShowPower = true;

	public static TipOpenFunc instance = null;

	protected override void Awake()
	{
		instance = this;
		base.Awake();
	}

	void Start()
	{	
	}
	/// <summary>
	/// Progress marker, so the error report says which stage of UpdateUI or showBtn failed.
	/// </summary>
	int step;
	public override void UpdateUI()
	{		
		try{
			base.UpdateUI();
			
			if(data != null){
				step = 0;
				// If data is not a List<Base_openFunc>, list is null, so showBtn returns early and
				// only the layout runs.
				list = data as List<Base_openFunc>;
				step = 1;
				showBtn();
				step = 12;
				layoutMiddle.setLayVH();
				step = 13;
			}
		}catch(System.Exception)
		{
			Server.SocketServer.ReportErr("功能开启又出问题了:lv"+DataPort.user.data.lv+" step:"+step);
			UIViewSwitcher.LoadToState(null,"TipOpenFunc",ViewState.Hide,null,false,false,false,null,false);
		}
	}

	private void showBtn()
	{	
		if(list==null || (list !=null && list.Count == 0))
			return;
		step = 2;

		if (currFuncBtn != null) {
			Destroy(currFuncBtn.gameObject);
		}
				step = 3;
				// Turning the effect off and then on makes its enable logic run again for each new
				// button.
				Eff.gameObject.SetActive (false);
			step = 4;
				Eff.gameObject.SetActive (true);
				step = 5;
		currFuncBtn = (GameObject.Instantiate (funcBtnRes) as GameObject).gameObject.GetComponent<BtnFuncCell> ();
			step = 6;
		currFuncBtn.transform.SetParent (BtnParent.transform, false);
			step = 7;
		currFuncBtn.gameObject.SetActive (true);
			step = 8;
		currFuncBtn.setIco (list [0]);
			step = 9;
		currVo=list[0];
			step = 10;
		// Removes the shown entry from the list passed in as data, so later calls go through it
		// front to back.
		list.RemoveAt (0);
			step = 11;
		
		BaseISingleton<SoundManager>.I.PlayKeySound2D(soundEff);
	}


	public void animPlayComp()
	{
		if (currFuncBtn == null)
			return;
		// Clicks stay ignored until this runs after a button has been shown.
		isCanClick = true;
	}

	private void moveToEnd()
	{
		currFuncBtn.gameObject.SetActive (false);

		if (list.Count > 0) {
			isCanClick = false;
			showBtn ();
		} else {
			DataPort.redMessage.UpdateAll();
			UIViewSwitcher.LoadToState(null,"TipOpenFunc",ViewState.Hide,null,false,false,false,null,false);

			// The power-up tip appears only if fight power rose above the recorded old value.
			if(UpDatePower.powerOld < User_pet.UserFightPower)
			{
				DataPort.tip.ViewPowerUp(null, null);
			}
			if(Tip_TeamLvUp.lvUpCallBack != null)
			{
				Tip_TeamLvUp.lvUpCallBack();
				// Cleared after the call so the level-up callback runs only once.
				Tip_TeamLvUp.lvUpCallBack = null;
			}
			if(isShowPower && TipPowerUpV2.instance)
			{
				TipPowerUpV2.instance.goOnPlay();
			}
			DataPort.redMessage.UpdateMessageByName("all");
			WeakTip.onClickBtnNext(this.gameObject,"TipOpenFunc");
			Teach.ShowHideFinger(true);
		}
	}

	public void OnClickClose()
	{
		if(isCanClick == false)
			return;
		moveToEnd();
	}
	
	void OnDestroy()
	{
		isShowPower = true;
		instance = null;
	}
}
