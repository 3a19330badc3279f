/*
 * Runs the egg-breaking panel. SetData stores the plan and asks the server for Plan.eggInit. The
 * reply goes through InitData, which fills the egg slots from type 0 rows and the exchange area
 * from the type 1 row, then starts a one-second timer. Slot clicks reach OnClickBtnEgg through the
 * static Instance. It checks free use or the spar price and sends Plan.breakEgg, whose reply
 * reloads everything and shows the awards. The timer shows the activity and free-refresh
 * countdowns and requests init again when the refresh time is reached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class EggGameController : UIViewController<EggGameVo> {
	[SerializeField]
	private Text txt_leastTime;
	[SerializeField]
	private Text txt_RefreshTime;
	[SerializeField]
	private Text[] txt_foot;
	[SerializeField]
	private EggGameCell[] eggs;
	[SerializeField]
	private CellItemList listCells;

    private Base_plan bp;
	private System.Action _callBack;
	private GameObject content;
	private int[] itemHammer=new int[]{1301,1302};
	private bool isSetListen;
	private bool isExchangeEnough;
	private Base_plan_egg exchangeBase;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Egg cells bind their click hook to it in their Start.
	/// </summary>
	public static EggGameController Instance;
	[SerializeField]
	private EggGameQuestion question;
	/// <summary>
	/// True while a refresh init request is pending, so the timer does not send another. It is
	/// cleared by InitData or after eight seconds.
	/// </summary>
	private bool isToJava;
	[SerializeField]
	private GameObject[] red;
	/// <summary>
	/// Set once the activity end time passes. After that the timer does nothing, and egg and
	/// exchange clicks show an end notice.
	/// </summary>
	private bool isActivityYYEnd;
	public bool isUserFree=false;

	protected override void Awake () {
		base.Awake ();
		Instance=this;
		// Each award cell in the exchange list must have a child named contTxt, which is hidden.
		listCells.newObjCB = delegate(GameObject _parent,CommonCell comCell,int index) {
			GameObject other=_parent.transform.Find("contTxt").gameObject;
			other.SetActive(false);
		};
	}

	void Update(){

	}

	public override void UpdateUI (){
		base.UpdateUI ();
		SetData(Data.planData, Data.callBack);
	}

	public void SetData (Base_plan basePlan, System.Action callBack) {
		_callBack = callBack;
		bp = basePlan;
		JsonData jdata=new JsonData();
		jdata["pid"] =basePlan.id;
		// InitData runs only when the server replies, and it reads bp, so bp is set before the
		// call.
		SocketController.api("Plan.eggInit", jdata, InitData, true);
	}

	void OnChanged(EggGameData egg){
		if(egg.pid==bp.id){
			InitData();
		}
	}
	/// <summary>
	/// 砸蛋初始化数据
	/// </summary>
	/// <param name="obj">JsonData.</param>
	private void InitData(JsonData obj=null){
		isToJava=false;
		var eggGame = DataPort.activityYY.gameEgg.GetGameData(bp.id);
		List<Base_plan_egg> ListEggData=eggGame.ListBaseData.FindAll((Base_plan_egg d)=>{return d.type==0;});
		SetEggData(ListEggData);
		SetTime();
		SetCatNum();
	}
	//兑换区域
	private void SetCatNum(){
		isExchangeEnough=true;
		EggGameData egg=DataPort.activityYY.gameEgg.GetGameData(bp.id);
		exchangeBase =egg.ListBaseData.Find((Base_plan_egg d)=>{return d.type==1;});
		listCells.setData(exchangeBase.award1,',',true,true,true);
		Dictionary<int,int>needItem=new Dictionary<int, int>();
		// cost1 lists the needed items as key_id:count pairs. For example, a_3:10,a_4:5 becomes
		// {3:10, 4:5}. A repeated id would make Dictionary.Add throw.
		List<string> listStr=new List<string>(exchangeBase.cost1.ToArray(','));
		for (int i = 0; i < listStr.Count; i++) {
			var _tmp = listStr[i].ToArray(':');
			int id=int.Parse(_tmp[0].ToArray('_')[1]);
			int num=int.Parse(_tmp[1]);
			needItem.Add(id,num);
		}
		var alls =DataPort.activityYY.gameEgg.GetGameData(bp.id).costDic;
		// txt_foot is indexed in step with these rows, ordered by id, so it needs one entry per
		// row.
		var ListBase=Singleton.Instance.DBH.SelectDB<Base_plan_egg_item>("base_plan_egg_item","type==1","id");
		for (int i = 0; i < ListBase.Count; i++) {
			var itemData=DataPort.activityYY.gameEgg.GetUserEggItem(bp.id,ListBase[i].id);
			// Items that cost1 does not ask for need 0.
			int needAll=0;
			if(needItem.ContainsKey(ListBase[i].id)){
				needAll=needItem[ListBase[i].id];
			}
			// A missing user record counts as 0 held and blocks the exchange even when 0 are
			// needed. A shortfall also blocks it: holding 7 of 10 shows 7/10.
			if(itemData==null){
				txt_foot[i].text=0+"/"+needAll;
				isExchangeEnough=false;
			}else{
				if(itemData.num<needAll){
					isExchangeEnough=false;
				}
				txt_foot[i].text=itemData.num+"/"+needAll;
			}
		}
		red[0].SetActive(isExchangeEnough);
	}

	private void SetTime(){
		// The guard stops repeated InitData calls from stacking more repeating timers.
		if(!IsInvoking("refreshTime")){
			InvokeRepeating("refreshTime",0f,1f);
		}
	}

	private void refreshTime(){
		if(isActivityYYEnd){
			return;
		}
		// time_e is parsed as an int on the same scale as the server time.
		int leftTime=int.Parse(bp.time_e)-Singleton.Instance.curServerTime;
		// Once the activity is over, the text shows zero this once. The timer keeps firing but
		// returns at the top.
		if(leftTime<0){
			leftTime=0;
			isActivityYYEnd=true;
			txt_leastTime.text=Language.Get(48039,Func.dateFormat("d h:m:s",leftTime));
			return;
		}
		txt_leastTime.text=Language.Get(48039,Func.dateFormat("d h:m:s",leftTime));
		int curFreeTme=DataPort.activityYY.gameEgg.refreshTime- Singleton.Instance.curServerTime;
		if(curFreeTme<0){
			curFreeTme=0;
		}
		txt_RefreshTime.text=Language.Get(48040,Func.dateFormat("d h:m:s",curFreeTme));
		// At the refresh moment one Plan.eggInit is sent. The flag blocks resending until the
		// reply or the eight-second coroutine clears it. If the refresh time is still zero after
		// that, another request goes out on the next tick.
		if(curFreeTme==0&&!isToJava){
			JsonData jData=new JsonData();
			jData["pid"]=bp.id;
			SocketController.api("Plan.eggInit",jData,TimeEndCallBack,true);
			isToJava=true;
			StartCoroutine(DeleayRepeat());
		}
	}

	private void TimeEndCallBack(JsonData jd){
		isToJava=false;
		InitData();
	}

	IEnumerator DeleayRepeat(){
		yield return new WaitForSeconds(8f);
		isToJava=false;
	}

	/// <summary>
	/// 设置砸蛋列表区域，取数据库base_plan_egg type是0的砸蛋配置
	/// </summary>
	private void SetEggData(List<Base_plan_egg> list){
		// Sorts by ascending quality, so slot 0 gets the lowest. Rows beyond the slot count are
		// dropped, and slots past the row count keep their previous data.
		list.Sort((x,y)=>x.quality.CompareTo(y.quality));//按照蛋的稀有程度排序
		for (int i = 0; i < list.Count; i++) {
			if(i<eggs.Length){
				EggGameCellVo _user=new EggGameCellVo();
				_user.pid=bp.id;
				_user.baseData=list[i];
				eggs[i].Data=_user;
			}
		}
	}
	/// <summary>
	/// 点击砸蛋按钮回调
	/// </summary>
	/// <param name="vo">Vo.</param>
	public void OnClickBtnEgg(EggGameCellVo vo){
		if(isActivityYYEnd){
			DataPort.tip.ViewSys( Language.Get(48041),false);
			return;
		}
		// Repeats the slot's own free-or-paid test on the clicked row. Both branches send the same
		// Plan.breakEgg request. Paid breaks first compare spar with the number after the colon in
		// cost2, so y:50 needs 50.
		var arrCost1=vo.baseData.cost1.Split(':');
		switch(arrCost1[0]){
		case "time":
			User_plan_egg User_palnEgg=DataPort.activityYY.gameEgg.GetUserData(vo.baseData.pid);
			// With no user record for the plan, nothing is sent.
			if(User_palnEgg!=null){
				if(User_palnEgg.ET==0||User_palnEgg.ET-Singleton.Instance.curServerTime<=0){
					CallAPI(vo.baseData.id,vo.baseData.pid);
				}else{
					int price=int.Parse(vo.baseData.cost2.ToArray(':')[1]);
					if(DataPort.user.data.spar<price){
						OpenTipGetSpar();
					}else{
						CallAPI(vo.baseData.id,vo.baseData.pid);
					}
				}
			}
			break;
		case "times":
			User_plan_egg userData = DataPort.activityYY.gameEgg.GetUserData(vo.baseData.pid);
			if(userData!=null){
				var egg = DataPort.activityYY.gameEgg.GetGameData(vo.baseData.pid);
				int leastNum=int.Parse(arrCost1[1])-egg.userData.num;
				// The break is free while the configured count exceeds the uses so far.
				if(leastNum>0){
					CallAPI(vo.baseData.id,vo.baseData.pid);
				}else{
					int price=int.Parse(vo.baseData.cost2.ToArray(':')[1]);
					if(DataPort.user.data.spar<price){
						OpenTipGetSpar();
					}else{
						CallAPI(vo.baseData.id,vo.baseData.pid);
					}
				}
			}
			break;
		default:
			var itemType=arrCost1[0];
			var itemIndex=arrCost1[0]+":"+arrCost1[1];
			int itemId=int.Parse(itemType.Split('_')[1]);
			int limitNum=int.Parse(arrCost1[1]);
			User_plan_egg_item itemData=DataPort.activityYY.gameEgg.GetUserEggItem(vo.pid,itemId);
			bool isCostByItem=false;
			if(itemData!=null){
				isCostByItem=itemData.num>= limitNum; 
			}
			// When enough of the cost1 item is held, the request is sent directly, with the same
			// content as CallAPI.
			if(isCostByItem){
				JsonData eggData=new JsonData();
				eggData["id"]=vo.baseData.id;
				eggData["pid"]=vo.baseData.pid;
				SocketController.api("Plan.breakEgg",eggData,OnClickBreakEgg,true);
			}else{
				int price=int.Parse(vo.baseData.cost2.ToArray(':')[1]);
				if(DataPort.user.data.spar<price){
					OpenTipGetSpar();
				}else{
					CallAPI(vo.baseData.id,vo.baseData.pid);
				}
			}
			break;
		}

	}

	/// <summary>
	/// Only the row id and plan id are sent. Nothing in the request marks the break as free or
	/// paid.
	/// </summary>
	private void CallAPI(int id,int pid){
		JsonData eggData=new JsonData();
		eggData["id"]=id;
		eggData["pid"]=pid;
		SocketController.api("Plan.breakEgg",eggData,OnClickBreakEgg,true);
	}

	private void OnClickBreakEgg(JsonData jd){
		// Reloads first so the slots and exchange counts reflect the result. An addWards string in
		// the reply opens the awards popup with it.
		InitData();
		if(((IDictionary)jd).Contains("addWards")){
			string strAwards=(string)jd["addWards"];
			MainController.OpenUI("TipEggAwards", UIController.instance.canvasFront.gameObject, strAwards, true, false, delegate(GameObject o) {
				UIView view=o.GetComponent<UIView>();
				view.stateTransform[(int)UIView.state.open].callBeforeEnterState.AddListener(delegate {

				});
			});
		}
	}
	//勾玉不够处理
	private void OpenTipGetSpar(){
		// Confirming opens the VIP view and reloads this panel's data just before that view enters
		// its open state.
		TipDialogVo tipVo = new TipDialogVo();
		tipVo.isAnswer = true;
		tipVo.content = Language.Get(8);
		tipVo.enterBtnName = Language.Get(48042);
		tipVo.onEnter = delegate() {
			MainController.OpenUI("VIP", null, null, true, false, delegate(GameObject o) {
				UIView view=o.GetComponent<UIView>();
				view.stateTransform[(int)UIView.state.open].callBeforeEnterState.AddListener(delegate {
					InitData();
				});
			});
		};
		DataPort.tip.ViewDialog(tipVo);
	}
	/// <summary>
	/// 金蛋不足兑换处理
	/// </summary>
	public void OnClickExChange(){
		if(isActivityYYEnd){
			DataPort.tip.ViewSys( Language.Get(48041),false);
			return;
		}
		// Uses isExchangeEnough as computed by the last InitData.
		if(isExchangeEnough){
			JsonData jData=new JsonData();
			jData["id"]=exchangeBase.id;
			jData["pid"]=exchangeBase.pid;
			SocketController.api( "Plan.breakEgg",jData,OnClickBreakEgg,true);
		}else{
			DataPort.tip.ViewDialog(Language.Get(48043));
		}
	}
	//关闭
	public void OnClickClose(){
		// Stops the eight-second guard coroutine before closing. The caller's callback runs after
		// the close request.
		StopAllCoroutines();
		MainController.CloseUI("ActivityYYEggGame", false);
		if (_callBack != null) {
            _callBack();
        }
	}
	/// <summary>
	/// 展开兑换砸蛋换物
	/// </summary>
	public void OnClickOpenQuesition(){
		var eggGame = DataPort.activityYY.gameEgg.GetGameData(bp.id);
		// Type 2 and 3 rows, in id order, become exchange entries. The panel appends cells, so
		// OnClickCloseQuestion must run before it is opened again.
		var ListGameData=eggGame.ListBaseData.FindAll((Base_plan_egg d)=>{return d.type==3||d.type==2;});
		ListGameData.Sort((x,y)=>x.id.CompareTo(y.id));
		question.gameObject.SetActive(true);
		question.SetData(ListGameData);
	}
	//关闭兑换砸蛋换物
	public void OnClickCloseQuestion(){
		question.Close();
		question.gameObject.SetActive(false);
	}
	void OnDestroy () {
		// Cancels the one-second timer and clears the static Instance.
		if(IsInvoking("refreshTime")){
			CancelInvoke("refreshTime");
		}
		Instance=null;
		bp=null;
	}
}
/// <summary>
/// Holds the plan to show and an optional callback that runs when the panel closes.
/// </summary>
public class EggGameVo{
	public System.Action callBack;
	public Base_plan planData;
}
