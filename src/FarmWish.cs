/*
 * Shows the farm wish panel. A repeating one-second timer refreshes the countdown, the progress
 * bar and the instant-finish cost. setPro shows the wish, finish or collect button based on
 * DataPort.farm.wishData and the server time, and fills the award list. setPro also loads and
 * caches the base_wish row with id 1, which the timer reads for duration and cost. The start,
 * finish and collect actions call the server; their callbacks redraw through setPro, show any
 * addWards drop and list, and play the farm wish effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;
using System;

public class FarmWish : DataListController<object>
{
	[SerializeField]
	private Text needGoldTxt;				//需要金币的文字
	[SerializeField]
	private GameObject progress;			//下方进度组
	[SerializeField]
	private UISliderController progressImg;	//读取图片进度
	[SerializeField]
	private Text progressTimeTxt;			//读取进度文字
	[SerializeField]
	private Text wishFinishTxt;				//一键完成所需的星钻
	[SerializeField]
	private Button wishBtn;					//许愿按钮
	[SerializeField]
	private Button wishFinishBtn;			//一键完成
	[SerializeField]
	private Button wishGetPrizes;			//领取奖品
	[SerializeField]
	private HorizontalLayoutGroup btnCon;	//按钮的父级
	[SerializeField]
	private GameObject initPrizePos;		//传出奖品掉落的位置
	[SerializeField]
	private GameObject endPrizePos;			//落地坐标

	private Base_wish baseWish;
	private string[] needGoldStr;
	private int progressTime;		//多少秒秒内结束
	private Transform thisT;
	private List<FarmItemCell> commonCells = new List<FarmItemCell>();
	
	void Start()
	{
		// Starts at once and repeats every second until OnDestroy cancels it.
		InvokeRepeating("wishShowtime",0,1);		//开启进度条与时间的读取计时
	}

	protected override void Awake()
	{
		base.Awake();
		this.thisT = transform;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		FarmItemCell prefab = cell.GetComponent<FarmItemCell>();
		// Each entry is a CommonCellData or a plain object used as an empty padding cell; cells
		// here cannot be dragged.
		prefab.setCreate(this.dataList[i]);
		prefab.setFarmFollowObjDrag(false);
	}

	/*
	设置许愿的进度 以及初始化界面
	*/
	public void setPro ()
	{
		if (baseWish == null) 
		{
			baseWish = Singleton.Instance.DBH.SelectFirstDB<Base_wish>("base_wish","id = 1");
			needGoldStr = baseWish.need.ToArray(':');
		}
		// Every button and the progress group are hidden first, so each call shows exactly one
		// state.
		wishBtn.gameObject.SetActive(false);
		wishFinishBtn.gameObject.SetActive(false);
		wishGetPrizes.gameObject.SetActive(false);
		progress.gameObject.SetActive(false);
		btnCon.padding.right = 0;

		// No wish id and no end time means no wish is running.
		if (DataPort.farm.wishData.wid == 0 && DataPort.farm.wishData.wishET == 0) 
		{
			wishBtn.gameObject.SetActive (true);
		} 
		else if (DataPort.farm.wishData.wishET != 0 && DataPort.farm.wishData.wishET > Singleton.Instance.curServerTime) 
		{
			// The end time is still in the future, so the wish is running: offer instant finish
			// and show progress.
			wishFinishBtn.gameObject.SetActive (true);
			progress.gameObject.SetActive(true);
			btnCon.padding.right = 0 - 140;
		} 
		else 
		{
			// Otherwise the end time has passed: offer collection with a full bar.
			wishGetPrizes.gameObject.SetActive (true);
			progress.gameObject.SetActive(true);
			progressTimeTxt.text = "可领取";
			progressImg.fillAmount = 1;
			btnCon.padding.right = 0 - 140;
		}

		// Second field of the need value, split on ':'.
		needGoldTxt.text = needGoldStr[1];

		//奖品的初始化
		string screenAward = screeningAward(baseWish.award + ",gold:0,spar:0");
		string[] baseWiashArry = screenAward.ToArray(',');
		//计算当前长度
		int baseWiashArryLen = baseWiashArry.Length;
		// Fewer than 5 awards get two empty cells added: 3 awards give 5 cells, and the last two
		// are placeholder objects. With 5 or more awards, none are added.
		int prefabLen = baseWiashArryLen < 5 ? baseWiashArryLen + 2 : baseWiashArryLen;

		List<object> awardData = new List<object>();
		for (int i = 0; i < prefabLen; i++)
		{
			if (i > baseWiashArryLen - 1)
			{
				awardData.Add(new object());
			}
			else
			{
				awardData.Add(new CommonCellData(baseWiashArry[i], 0));
			}
		}
		dataList = awardData;
		Reload();
	}

	/*
	 * 奖励类型重复时只保留一项，并将其数值记为 1
	 */
	private string screeningAward (string _baseWishAward)
	{
		// Keeps each award type at its first position; a repeated type replaces that entry with
		// type:1. Example: "gold:100,item:5,gold:0,spar:0" becomes "gold:1,item:5,spar:0".
		string[] baseWishNew = _baseWishAward.ToArray(',');
		// Maps each award type to its index in baseStr.
		Dictionary<string,int> wishCtl = new Dictionary<string, int>();
		List<string> baseStr = new List<string>();
		int baseWiashCount = baseWishNew.Length;
		int newStrCount = 0;
		int wishPos = 0;

		for (int h = 0; h < baseWiashCount;h++)
		{
			string[] baseSpeal = baseWishNew[h].ToArray(':');
			if (!wishCtl.ContainsKey(baseSpeal[0]))
			{
				wishCtl.Add(baseSpeal[0],newStrCount);
				baseStr.Add(baseWishNew[h]);

				newStrCount ++;
			}
			else
			{
				wishPos = wishCtl[baseSpeal[0]];
				baseStr[wishPos] = baseSpeal[0] + ":" + 1;
			}
		}
		return String.Join(",", baseStr.ToArray());
	}

	/// <summary>
	/// Runs each second; it updates while the end time is now or later, and redraws once through
	/// setPro when a running wish has passed its end time.
	/// </summary>
	private void wishShowtime ()
	{
		if (DataPort.farm.wishData.wishET >= Singleton.Instance.curServerTime) 
		{
			// Remaining seconds; the bar fill is the elapsed share of baseWish.time.
			progressTime = DataPort.farm.wishData.wishET - Singleton.Instance.curServerTime;
			progressTimeTxt.text = Func.dateFormat ("xx:xx:xx",progressTime);
			progressImg.fillAmount = 1 - float.Parse(progressTime.ToString()) / float.Parse(baseWish.time.ToString());
			// The finish cost is the remaining minutes, rounded up, times speedup: 150 s with
			// speedup 2 gives 3 * 2 = 6.
			wishFinishTxt.text = ((int)(Math.Ceiling (progressTime / float.Parse ("60")) * float.Parse (baseWish.speedup.ToString()))).ToString ();

			// Refreshes the panel at the exact second the wish ends; the else branch below covers
			// ticks that land past wishET.
			if (DataPort.farm.wishData.wishET == Singleton.Instance.curServerTime) 
			{
				setPro();
			}
		}
		else if (wishFinishBtn.gameObject.activeSelf)
		{
			setPro();
		}
	}

	//开始许愿
	public void StartWish ()
	{
		JsonData jd = new JsonData ();
		jd["wishType"] = 1;
		SocketController.api("Farm.Wish", jd, StartWishCB,true);
	}
	private void StartWishCB (JsonData obj)
	{
		// Redraws the panel from wishData once the server replies.
		setPro ();
		DataPort.tip.ViewSys("许愿成功");
		FarmScene.instance.wishEffectController ();
	}

	//星钻许愿完成，直接进入领奖励界面
	public void WishFinish ()
	{
		JsonData jd = new JsonData ();
		SocketController.api("Farm.WishFinish", jd, WishUseSparCB,true);
	}
	private void WishUseSparCB (JsonData obj)
	{
		setPro();
		// The award drop and list appear only when the reply carries addWards.
		if (((IDictionary)obj).Contains ("addWards"))
		{
			TipAwardsDropVO tipAwardVo = new TipAwardsDropVO();
			tipAwardVo.awards = obj["addWards"].ToString();
			tipAwardVo.transSpawn = initPrizePos.transform;
			tipAwardVo.transGround = endPrizePos.transform;
			DataPort.tip.ViewAwardsDrop(tipAwardVo);
			DataPort.tip.ViewAwardList(obj["addWards"].ToString ());
		}
		FarmScene.instance.wishEffectController ();
	}

	//领取奖品
	public void GetPrizes ()
	{
		JsonData jd = new JsonData ();
		SocketController.api("Farm.GetWishAward", jd, GetPrizesCB,true);
	}
	private void GetPrizesCB (JsonData obj)
	{
		setPro();
		
		if (((IDictionary)obj).Contains ("addWards"))
		{
			TipAwardsDropVO tipAwardVo = new TipAwardsDropVO();
			tipAwardVo.awards = obj["addWards"].ToString();
			tipAwardVo.transSpawn = initPrizePos.transform;
			tipAwardVo.transGround = endPrizePos.transform;
			DataPort.tip.ViewAwardsDrop(tipAwardVo);
			DataPort.tip.ViewAwardList(obj["addWards"].ToString ());
		}

		FarmScene.instance.wishEffectController ();
	}

	void OnDestroy()
	{
		// Stops the wishShowtime timer.
		CancelInvoke ();
	}
}
