/*
 * Shows one ride group's rides in a fixed set of cells. Picking a cell asks RideUpController to
 * switch to that ride and redraws. The detail panel's model stays hidden until close restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RideFantastyController : UIViewController<Base_ride_group>
{
	[SerializeField]
	private RideActiveCell[] rideCell;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		List<Base_ride> rides = Data.Rides;
		// Cell i shows rides[i], so the group needs at least as many rides as there are cells.
		for (int i = 0; i < rideCell.Length; i++)
		{
			rideCell[i].Data = rides[i];
			rideCell[i].OnClickRide = OnClickRide;
		}
		if (RideDetailController.Instance != null)
		{
			RideDetailController.Instance.SetModelRide(false);
		}
	}

	public void OnClickRide(Base_ride br)
	{
		if (RideUpController.Instance != null)
		{
			RideUpController.Instance.ChangeFanst(br);
			UpdateUI();
		}
	}

	public void OnClickClose()
	{
		base.gameObject.SetActive(false);
		for (int i = 0; i < rideCell.Length; i++)
		{
			// Clearing the cells' data on close leaves no stale rides when the panel reopens.
			rideCell[i].Data = null;
		}
		if (RideDetailController.Instance != null)
		{
			RideDetailController.Instance.SetModelRide(true);
		}
	}
}
