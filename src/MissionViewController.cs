/*
 * Drives the mission TableView for two pages: on the Mission page, main missions then branch
 * missions, each group led by a title row; on the other page, plain daily mission rows. init
 * stores which list is live, sets the other to null, finds where the title rows go and reloads the
 * table. The delegates set in Awake map each table index to a title cell or a mission cell, and
 * cell selections are passed to the callback given to init.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public class MissionViewController : UIViewController
{
	/// <summary>
	/// TableView 滚动窗口
	/// </summary>
	public TableView tbView;
	/// <summary>
	/// info type 的 TableView 单元对象格式预制
	/// </summary>
	public RectTransform prefabInfoCell;
	/// <summary>
	/// title type 的 TableView 单元对象格式预制
	/// </summary>
	public RectTransform prefabTitleCell;
	 
	private Action<MissionCellViewPresenter> CB;
	
	private MissionList.pagingType currPage;
	
	/// <summary>
	/// After init exactly one of the two lists is non-null, and every delegate checks lsUserMission
	/// to tell which page is showing.
	/// </summary>
	protected List<User_mission> lsUserMission = new List<User_mission>(); 

	protected List<User_mission_daily> lsUserMissionDaily = new List<User_mission_daily>(); 

	/// <summary>
	/// Index in lsUserMission of the first main and first branch mission, or -1 when that group is
	/// empty.
	/// </summary>
	private int mainID = -1;
	private int normalID = -1;

	bool isAwake = true;

	protected override void Awake()
	{
		// Row count is the missions plus one title row per non-empty group.
		tbView.delegateNumberOfCells = (TableView t) => {
			if(lsUserMission != null)
			{
				int valueR = lsUserMission.Count;
				if(mainID != -1)
				{
					valueR ++;
				}
				if(normalID != -1)
				{
					valueR ++;	
				}
				return valueR;
			}else{
				return lsUserMissionDaily.Count;
			}
		};
		
		tbView.delegateSizeOfIndex = (TableView t, int i) => {
			if(lsUserMission != null)
			{
				// Title rows sit at mainID and at normalID moved down one when a main title comes
				// first; with two main and three branch missions, mainID 0 and normalID 2 put
				// titles at rows 0 and 3.
				if(i == mainID || i == (normalID + (mainID == -1? 0: 1)))
				{
					return 50f;
				}
			}

			return 160f;
		};
		
		tbView.delegateIdentifierOfIndex = (TableView t, int i) => 
		{
			if(lsUserMission != null)
			{
				if(i == mainID)
				{
					return "T_Main";
				}else if(i == (normalID + (mainID == -1? 0: 1)))
				{
					return "T_Branch";
				}
			}
			return "M_Cell";
		};
		
		tbView.delegateTransformOfIndex = (TableView t, int i) => 
		{
			RectTransform trans = t.DequeueReusabelCell(i);
			
			if(lsUserMission !=  null)
			{
				trans = setMain(trans,i);
			}else{

				if(trans == null)
				{
					trans = (RectTransform)Instantiate(prefabInfoCell);
					trans.name = "NormalCell";

					trans.FindChild("awardMask").GetComponent<ScrollLock>().ConflictSource = transform.FindChild("TableViewVertical").GetComponent<TableView>();
				}
			}

			
			MissionCellViewPresenter cell = trans.GetComponent<MissionCellViewPresenter>();
			
			if (cell) {
				// The selection callback is attached once per cell object and stays through reuse.
				if(cell.delegateOnSelected == null)
				{					
					cell.delegateOnSelected = (MissionCellViewPresenter c) => {
						OnSelectedBagTbCell(c);
					};
				}
				
				if(lsUserMission != null)
				{
					if(i == mainID && i == (normalID + (mainID == -1? 0: 1)))
					{
					}else{

						// A table row becomes a mission index by subtracting the title rows above
						// it: in the example above, row 4 has both titles above it and shows
						// lsUserMission[2], row 1 shows lsUserMission[0].
						int isNormal = 0;
						if(mainID != -1)
						{
							isNormal ++;
						}
						if(normalID != -1 && i >= normalID + isNormal)
						{
							isNormal++;
						}				
						cell.UserMission = lsUserMission[i>=isNormal?i-isNormal:i];
						
						cell.UserMissionDaily = null;
					}
				}else{
					
					cell.UserMissionDaily = lsUserMissionDaily [i];
					
					cell.UserMission = null;
				}
			}
			
			return trans;
			
		};        	 
		
	}

	/// <summary>
	/// Builds a cell only when none was dequeued: a title prefab labelled for main or branch at the
	/// title rows, otherwise an info cell whose award mask is linked to the TableViewVertical
	/// child.
	/// </summary>
	RectTransform setMain (RectTransform trans,int i)
	{
		if(trans == null)
		{
			if(i == mainID)
			{
				trans = (RectTransform)Instantiate(prefabTitleCell);
				trans.name = "T_main";
				trans.GetComponentInChildren<LanguageLabel>().text = Language.Get(11016);
				trans.gameObject.SetActive(true);
			}else if(i == (normalID + (mainID == -1? 0: 1)))
			{
				trans = (RectTransform)Instantiate(prefabTitleCell);
				trans.name = "T_normal";
				trans.GetComponentInChildren<LanguageLabel>().text = Language.Get(11007);
				trans.gameObject.SetActive(true);
			}else{
				trans = (RectTransform)Instantiate(prefabInfoCell);
				trans.name = "MainCell";
				trans.FindChild("awardMask").GetComponent<ScrollLock>().ConflictSource = transform.FindChild("TableViewVertical").GetComponent<TableView>();	
			}
		}
		return trans;	  
	}

	// Use this for initialization
	void Start ()
	{		
	}

	public void init(MissionList.pagingType _currPage,List<User_mission> _lsUserMission, List<User_mission_daily> _lsUserMissionDaily, Action<MissionCellViewPresenter> _CB)
	{
		currPage = _currPage;
		
		if (currPage == MissionList.pagingType.Mission) { 			
			// Main missions are moved ahead of branch missions before the title positions are
			// found, which the row mapping relies on.
			lsUserMission = soft( _lsUserMission);
			lsUserMissionDaily = null;
			getNormalID ();
		} else {				
			lsUserMissionDaily = _lsUserMissionDaily;
			lsUserMission = null;
		}
		// The first init calls ReloadData with no arguments; later ones pass -1 and false.
		if (isAwake) {
			isAwake = false;
			tbView.ReloadData ();
		} else {
			tbView.ReloadData (-1, false);		
		}
		CB = _CB;
	}

	/// <summary>
	/// Splits the list into isMain 1 and all other missions, keeping order inside each group and
	/// dropping null entries or entries without BaseMission.
	/// </summary>
	List<User_mission> soft(List<User_mission> _list)
	{
		List<User_mission> listM = new List<User_mission> ();
		List<User_mission> listB = new List<User_mission> ();
		for (int i = 0; i < _list.Count; i++) {
			if(_list[i] == null)
				continue;
			if(_list[i].BaseMission == null)
				continue;
			if(_list[i].BaseMission.isMain == 1)
			{
				listM.Add(_list[i]);
			}else{
				listB.Add(_list[i]);
			}
		}
		if (listB.Count > 0) {
			listM.AddRange(listB.ToArray ());
		}
		return listM;
	}

	void getNormalID ()
	{
		mainID = -1;
		normalID = -1;
		if (lsUserMission == null) {
			return;
		}
		for(int i=0;i<lsUserMission.Count;i++)
		{
			// Stops once both indexes are found; isMain values other than 0 and 1 never set either
			// index.
			if(mainID == -1||normalID == -1)
			{
				if(mainID == -1 && lsUserMission[i].BaseMission.isMain == 1)
				{
					mainID = i;
				}
				if(normalID == -1 && lsUserMission[i].BaseMission.isMain == 0)
				{
					normalID = i;		
				}
			}else{
				return;
			}
		}

	}

	private void OnSelectedBagTbCell(MissionCellViewPresenter c)
	{
		if (CB != null) {
			CB (c);					
		}
		
	}
}
