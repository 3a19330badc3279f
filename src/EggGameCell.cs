/*
 * Drives one egg slot: it shows the slot's main award, splits its possible extra awards over two
 * lists, and switches between a free and a paid button. The key before the colon in cost1 picks
 * the rule: a cooldown that ends at the user's ET, a count of free uses, or a held item amount.
 * cost2 supplies the paid price. Clicks go to the controller singleton, which repeats the same
 * free-or-paid test before sending the request. During a cooldown, a one-second repeating
 * UpdateFreeTime call updates the countdown and turns the slot free when it runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class EggGameCell : UIDataController<EggGameCellVo> {
	[SerializeField]
	private Transform trans_cell;
	/// <summary>
	/// Created on the first UpdateUI, refilled on later ones, and cleared on destroy.
	/// </summary>
	private CommonCell cell;
	[SerializeField]
	private Button btn_cost;
	[SerializeField]
	private Button btn_free;
	[SerializeField]
	private Text txt_cost;
	[SerializeField]
	private Text txt_allFree;
	[SerializeField]
	private Text txt_free;
	[SerializeField]
	private Image img_cost;
	[SerializeField]
	private Image img_free;
	[SerializeField]
	private CellItemList[] listMayGets;
	[SerializeField]
	private Text txt_time;
	[SerializeField]
	private Sprite[] spr_free;
	[SerializeField]
	private GameObject obj_freeCondition;
	[SerializeField]
	private GameObject obj_freeAll;
	public System.Action<EggGameCellVo> OnClickBtn;

	void Awake() {
		// Every cell these lists create must have a child named contTxt, which is hidden so only
		// the award shows.
		foreach (CellItemList list in listMayGets) {
			list.newObjCB = delegate(GameObject _parent,CommonCell comCell,int index) {
				GameObject other=_parent.transform.Find("contTxt").gameObject;
				other.SetActive(false);
			};
		}
	}

	void Start () {
		// The controller's Awake must have set Instance before this Start runs.
		OnClickBtn = EggGameController.Instance.OnClickBtnEgg;
	}
	public override void UpdateUI (){
		base.UpdateUI ();
		CommonCellData cData=new CommonCellData(Data.baseData.award1);
		if(cell==null){
			cell=CommonCell.Create(trans_cell,cData);
		}else{
			cell.Data=cData;
		}
		SetListCells();
		txt_time.gameObject.SetActive(false);
		// cost1 has the form key:value. The key is time, times, or an item key whose part after
		// the underscore is the item id.
		var arrCost1=Data.baseData.cost1.Split(':');
		switch(arrCost1[0]){
		case "time":
			txt_time.gameObject.SetActive(true);
			User_plan_egg userData=DataPort.activityYY.gameEgg.GetUserData(Data.baseData.pid);
			if(userData!=null){
				// The slot is free when no end time is stored or the end time has passed. For
				// example, ET 1000 at server time 1000 gives 0, so it is free.
				if(userData.ET==0||Singleton.Instance.curServerTime-userData.ET>=0){
					btn_cost.gameObject.SetActive(false);
					btn_free.gameObject.SetActive(true);
					obj_freeCondition.SetActive(false);
					obj_freeAll.SetActive(true);
				}else{
					btn_cost.gameObject.SetActive(true);
					btn_free.gameObject.SetActive(false);
					txt_time.gameObject.SetActive(true);
					SetCostImage(Data.baseData.cost2);
					txt_cost.text=Func.NumbStr2String(Data.baseData.cost2.ToArray(':')[1],-1);
					// Ticks from now on, once a second, to refresh the countdown until the
					// cooldown ends.
					InvokeRepeating("UpdateFreeTime",0f,1f);
				}
			}
			break;
		case "times":
			txt_time.gameObject.SetActive(false);
			User_plan_egg userDataTime= DataPort.activityYY.gameEgg.GetUserData(Data.baseData.pid);
			if(userDataTime!=null){
				var egg = DataPort.activityYY.gameEgg.GetGameData(Data.baseData.pid);
				// Free uses left are the configured count minus the uses so far. For example,
				// times:3 with num 1 leaves 2, which the label shows.
				int leastNum=int.Parse(arrCost1[1])-egg.userData.num;
				if(leastNum>0){
					btn_cost.gameObject.SetActive(false);
					btn_free.gameObject.SetActive(true);
					obj_freeCondition.SetActive(false);
					obj_freeAll.SetActive(true);
					txt_allFree.text=Language.Get(48068)+"( "+leastNum+")";
				}else{
					btn_cost.gameObject.SetActive(true);
					btn_free.gameObject.SetActive(false);
					SetCostImage(Data.baseData.cost2);
					txt_cost.text=Func.NumbStr2String(Data.baseData.cost2.ToArray(':')[1],-1);
				}
			}
			break;
		default:
			var itemType=arrCost1[0];
			var itemIndex=arrCost1[0]+":"+arrCost1[1];
			// For example, cost1 x_5:2 gives item id 5, and at least 2 must be held for the free
			// button.
			int itemId=int.Parse(itemType.Split('_')[1]);
			int limitNum=int.Parse(arrCost1[1]);
			User_plan_egg_item itemData=DataPort.activityYY.gameEgg.GetUserEggItem(Data.pid,itemId);
			txt_time.gameObject.SetActive(false);
			bool isCostByItem=false;
			if(itemData!=null){
				isCostByItem=itemData.num>= limitNum; 
			}
			if(isCostByItem){
				btn_free.gameObject.SetActive(true);
				btn_cost.gameObject.SetActive(false);
				obj_freeCondition.SetActive(true);
				obj_freeAll.SetActive(false);
				SetFreeImage(Data.baseData.cost1);
				// Counts of 100 or more are shown as 99+.
				string strNum=itemData.num>=100?"99+":itemData.num.ToString();
				txt_free.text="( "+strNum+ (itemData.num<100?" )":")");
			}else{
				btn_free.gameObject.SetActive(false);
				btn_cost.gameObject.SetActive(true);
				txt_cost.text=Func.NumbStr2String(Data.baseData.cost2.ToArray(':')[1],-1);
				SetCostImage(Data.baseData.cost2);
			}
			break;
		}
	}

	private void CancelTime(){
		if(IsInvoking("UpdateFreeTime")){
			CancelInvoke("UpdateFreeTime");
		}
	}

	private void SetListCells(){
		var tmpAwards=FormatAwards(Data.baseData.award2);
		Dictionary<int,List<string>> dic=new Dictionary<int, List<string>>();
		// For example, five distinct awards put three in the first list and two in the second.
		// Three or fewer awards hide the second list.
		if(tmpAwards.Count>3){
			listMayGets[1].gameObject.SetActive(true);
			dic.Add(0,tmpAwards.GetRange(0,3));
			dic.Add(1,tmpAwards.GetRange(3,tmpAwards.Count-3));
			listMayGets[0].setData(dic[0].ToArray().ToString(","));
			listMayGets[1].setData(dic[1].ToArray().ToString(","));
		}else{
			listMayGets[1].gameObject.SetActive(false);
			dic.Add(0,tmpAwards);
			listMayGets[0].setData(dic[0].ToArray().ToString(","));
		}

	}
	// 将一样的award配置合并
	private List<string> FormatAwards(string award2){
		// Splits award2 on commas and each entry on colons, keeping only the key and amount. An
		// entry is skipped when its key text appears anywhere inside an entry already kept, so the
		// first amount wins.
		var listStr=new List<string>();
		var tmpList=award2.ToArray(',');
		for(int i=0;i<tmpList.Length;i++){
			var tmpArr=tmpList[i].ToArray(':');
			var item=listStr.Find((string d)=>{
				return d.IndexOf(tmpArr[0])!=-1;
			});
			if(item!=null){
				continue;
			}
			listStr.Add(tmpArr[0]+":"+tmpArr[1]);
		}
		return listStr;
	}
	private void SetFreeImage(string data){
		CommonCellData cData=new CommonCellData(data);
		img_free.sprite=LoadManager.GetBundleAsset<Sprite>(cData.urlPicBundle,cData.urlPic);
	}
	private void SetCostImage( string data){

	}
	public override void UpdateUINull (){
		base.UpdateUINull ();
	}
	/// <summary>
	/// Stops the countdown and drops the click hook and the award cell.
	/// </summary>
	void OnDestroy(){
		CancelTime();
		OnClickBtn=null;
		if(cell!=null){
			cell.Clear();
		}
		cell=null;
	}
	/// <summary>
	/// Counts down to ET. For example, ET 1005 at server time 1000 shows 5 seconds. It switches to
	/// free and stops repeating only once the remainder is negative, so zero is shown for one tick
	/// first.
	/// </summary>
	private void UpdateFreeTime(){
		User_plan_egg userData=DataPort.activityYY.gameEgg.GetUserData(Data.baseData.pid);
		int et=userData.ET;
		int leftTime=et-Singleton.Instance.curServerTime;
		if(leftTime<0){
			leftTime=0;
			btn_cost.gameObject.SetActive(false);
			btn_free.gameObject.SetActive(true);
			obj_freeCondition.SetActive(false);
			obj_freeAll.SetActive(true);
			CancelTime();
			return;
		}
		txt_time.text=Language.Get(20003,Func.dateFormat("xx:xx:xx",leftTime));
	}
	/// <summary>
	/// Both buttons send the same data, and the controller decides whether the break is free or
	/// paid.
	/// </summary>
	public void OnClickCostBtnFunc(){
		if(OnClickBtn!=null){
			OnClickBtn(Data);
		}
	}
	public void OnClickFreeBtnFunc(){
		if(OnClickBtn!=null){
			OnClickBtn(Data);
		}
	}
}
/// <summary>
/// Pairs an egg config row with the plan id that item lookups use.
/// </summary>
public class EggGameCellVo{
	public Base_plan_egg baseData;
	public int pid;
}
