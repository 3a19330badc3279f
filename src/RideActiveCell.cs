/*
 * A cell showing one ride model. The model is greyed when the user does not own the ride, and a
 * marker shows the ride chosen for its group. UpdateUI refreshes this state and assigns the model
 * data. The greying is applied 0.1 s after the model finishes loading. Clicks pass the ride to
 * OnClickRide only for owned rides.
 */
using UnityEngine;
using System;

public class RideActiveCell : UIDataController<Base_ride> , UnityEngine.EventSystems.IPointerClickHandler {

	[SerializeField] private RideModel rideModel;
	[SerializeField] private GameObject right;
	[SerializeField] private GameObject active;

	public Action<Base_ride> OnClickRide;

	bool IsNotActive;
	bool CanClick;
	private void MaterialT()
	{
		rideModel.setGrey(IsNotActive);
	}
	public override void UpdateUI()
	{
		if (Data == null) return;

		base.UpdateUI();

		// The load callback is set only when none exists, so an existing one is never replaced.
		if (rideModel.LoadComplete == null)
			rideModel.LoadComplete = () =>
				{
					Invoke("MaterialT", 0.1f);
				};
			
		UpdateData();

		// Model data is set only on the first update; UpdateUINull clears it so the next update
		// can load again.
		if (rideModel.Data == null)
		{
			rideModel.Data = Data;
		}
	}
	
	void UpdateData()
	{
		User_ride ur = DataPort.ride.GetUserRideId(data.id);
		bool isRight = false;

		IsNotActive = false;

		if (ur != null)
		{
			CanClick = true;
			// Marked when the group's entry in tempFantansy holds this ride's id.
			isRight = RideUpController.Instance.tempFantansy[data.groupId] == data.id;
		}
		else
		{
			CanClick = false;
			IsNotActive = true;
		}

		if (right != null)
			right.SetActive(isRight);

		if (active != null)
			active.SetActive(IsNotActive);

	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if ( OnClickRide != null && CanClick)
			OnClickRide(data);
	}

	void OnDestroy () {
	
		OnClickRide = null;

	}

	public override void UpdateUINull ()
	{
		base.UpdateUINull ();
		rideModel.Data = null;
	}
}
