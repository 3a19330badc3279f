/*
 * Buy-back tab: keeps a filtered, sorted copy of the user's buy-back rows and serves it to a
 * TableView whose delegates are set in Awake. Overdue rows and rows without base data are dropped,
 * and the list is rebuilt and the table reloaded in Start and on every buy-back change; the
 * handler is removed in OnDestroy.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class MissionGetBack : MonoBehaviour {

	/// TableView
	[SerializeField]
	private TableView view;
	
	[SerializeField]
	private RectTransform cellRes;
	
	private List<User_buyback> listData;

	void Awake () 
	{
		setView ();
		
		JsonData sendData = new JsonData ();

	}

	void Start () 
	{
		DataPort.bugBack.onValueChanged += onChange;
		updataUI ();
	}

	private void onChange(User_buyback obj)
	{
		updataUI ();
	}

	private void updataUI()
	{
		// The list is cleared and refilled from the shared buy-back data on every change.
		if (listData != null) {
			listData.Clear ();
		} else {
			listData = new List<User_buyback>();
		}

		for (int i = 0; i < DataPort.bugBack.UserBuyback.Count; i++) {
			if(DataPort.bugBack.UserBuyback[i].overdue ())
			{
				continue;
			}
			if(DataPort.bugBack.UserBuyback[i].baseData() == null)
			{
				continue;
			}

			listData.Add(DataPort.bugBack.UserBuyback[i]);
		}		
		
		if (listData.Count > 0) {
			listData.Sort(softGet);
		}
		
		view.ReloadData (); 
	}

	/// <summary>
	/// Unbought rows come first, and within each group fewer Days sorts earlier, e.g. unbought
	/// 1-day, unbought 3-day, then bought rows.
	/// </summary>
	private int softGet(User_buyback a,User_buyback b)
	{
		if (a.isGet == false && b.isGet == true) {
			return -1;
		} else if (a.isGet && b.isGet == false) {
			return 1;
		} else {
			if(a.Days () < b.Days ())
			{
				return -1;
			}else if(a.Days () > b.Days ())
			{
				return 1;		
			}
		}
		return 0;
	}

	void setView()
	{
		view.delegateNumberOfCells =  (TableView t)=>{

			return listData.Count;

		};
		
		view.delegateSizeOfIndex =  (TableView t,int i)=>{
			
			// Every row has a fixed height of 160.
			return 160f;
		};
		
		view.delegateTransformOfIndex = (TableView t, int i)=>{
			
			// A reused cell only gets new data; a new cell also links its award mask's ScrollLock
			// to this view so the two scroll areas do not fight.
			RectTransform trans = t.DequeueReusabelCell(i);
			
			MissionCellBuyBack cell;
            
			if(trans == null)
			{
				trans = (RectTransform)Instantiate(cellRes);

				cell = trans.gameObject.GetComponent<MissionCellBuyBack>();

				trans.FindChild("awardMask").GetComponent<ScrollLock>().ConflictSource = view;
			}else{
				cell = trans.gameObject.GetComponent<MissionCellBuyBack>();
			}				        
			cell.setData(listData[i]);
			
			return trans;
			
		};
	}
	
	void OnDestroy()
	{
		DataPort.bugBack.onValueChanged -= onChange;
	}
}
