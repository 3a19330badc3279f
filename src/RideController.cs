/*
 * Lists ride groups in a table view and swaps to a detail panel when a group cell is clicked.
 * UpdateDataUI sets the order: the equipped ride's group first, then groups the user has a ride
 * in, then the rest. A group whose ride is still hatching is put at the very top. Each show
 * returns from the detail panel to the list and reloads it from the top.
 */
using System.Collections.Generic;
using System;

using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.UI;

public class RideController : DataListController<Base_ride_group>
{
	[SerializeField]
	private RideDetailController rideDetail;

	static public RideController Instance;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();

		UpdateDataUI();

		if (rideDetail.gameObject.activeSelf)
		{
			tbView.gameObject.SetActive(true);
			rideDetail.gameObject.SetActive(false);
		}

        WeakTip.NextStep("rideTab", false);

		ReloadToTopWithAnimation();
	}

	public void UpdateDataUI()
	{
		// Rows come back ordered by the sort column.
		var groups = Singleton.Instance.DBH.SelectDB<Base_ride_group>("base_ride_group","","sort");				
		var IDs = new List<int>();
		for (int i =0; i < groups.Count;	i++)
		{
			IDs.Add(groups[i].id);
		}
		
		User_ride equipRide = DataPort.ride.GetEquipedUserRide(FormationType.NORMAL);
		if (equipRide != null)
		{
			// Putting the equipped group at index 0 keeps it first among owned groups, since the
			// split below keeps the IDs order.
			var finedIndex = IDs.FindIndex(t => t == equipRide.BaseRide.groupId);
			IDs.RemoveAt(finedIndex);
			IDs.Insert(0,equipRide.BaseRide.groupId);
		}
		
		var curTime = Singleton.Instance.curServerTime;
		// A hatching ride is level 0 with a hatch time still ahead of the server time.
		var user = DataPort.ride.GetUserRides(true).Find(t => (int)t.lv == 0 && t.hatchTime > 0 && t.hatchTime - curTime > 0);

		int hasHatchRide = -1; 
		if (user != null)
		{
			var finedIndex = IDs.FindIndex(t => t == user.BaseRide.groupId);

			// Taken out here and put back at index 0 after the split, so it sits above the
			// equipped group.
			IDs.RemoveAt(finedIndex);

			hasHatchRide = user.BaseRide.groupId;
		}
		
		var urides = DataPort.ride.GetUserRides(true);
		var hasRide = new List<int>();
		var hasNonRide = new List<int>(); 
		for (int i = 0; i < IDs.Count; i++)
		{
			
			// Both lists keep the IDs order; e.g. IDs [3,1,2] with a ride only in group 1 gives
			// [1,3,2].
			var urideL = DataPort.ride.GetLastestUserRide(IDs[i], urides);

			if (urideL != null)
			{
				hasRide.Add(urideL.BaseRide.groupId);
			}
			else
			{
				hasNonRide.Add(IDs[i]);
			}
		}
		var copyGroup = new List<Base_ride_group>();
		for (int i = 0; i < hasRide.Count; i++)
		{
			copyGroup.Add(groups.Find(t=>t.id == hasRide[i]));
		}
		for (int i = 0; i < hasNonRide.Count; i++)
		{
			copyGroup.Add(groups.Find(t => t.id ==hasNonRide[i]));
		}
		if (hasHatchRide != -1)
		copyGroup.Insert(0,groups.Find(t=>t.id ==hasHatchRide));

		dataList = copyGroup;
	}
	
	protected override void OnNewCell(RectTransform cell, int i)
	{
		base.OnNewCell(cell, i);	
		var rideGroupCell = cell.GetComponent<RideGroupListCell>();
		// The detail handler is wired once when the cell is created; data and the draw callback
		// are set again on every update.
		rideGroupCell.onClickRideGroupListCellCall = OnShowDetailFromRideGroupListCell;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		var scell = cell.GetComponent<RideGroupListCell>();
        scell.Data = dataList[i];
		scell.OnClickGoToCardDrawAct = OnClickGoToCardDraw;
	}

	public void OnClickGoToCardDraw(Base_ride br)
	{
		// GoToCardDraw runs only when CommonAPI.IsHas returns false for it.
		if (!CommonAPI.IsHas(GoToCardDraw,null))
			GoToCardDraw(null);
	}

	private void GoToCardDraw(object obj)
	{
		MainController.OpenUI("ChouCardV2",null,DrawHeroCardV2.Type_Card);
	}

	public void OnShowDetailFromRideGroupListCell(RideGroupListCell c)
	{
		tbView.gameObject.SetActive(false);
		rideDetail.OnShowFromRideGroupListCell(c);
	}

	public void OnHideRideDetail()
	{
		tbView.gameObject.SetActive(true);
		tbView.ReloadData(-2, false);
	}
}
