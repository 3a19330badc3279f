/*
 * A dress-up cell for a ride: greyed when the ride isn't owned, marked when equipped, and
 * forwarding clicks to onClick after the base handler.
 */
using UnityEngine;
using System;

public class RideComCell: DressUpComCell<Base_ride> {
	public Action<RideComCell> onClick;
	
	public override void UpdateUI () {
		base.UpdateUI();
		
		bool isContain = DataPort.ride.IsContainRideId(data.id);
		SetGrey(!isContain);
		SetMark(RideUpController.Instance.IsRideEquiped(data.id));
	}
	
	protected override void OnClickCommonCell (CommonCell c) {
		base.OnClickCommonCell(c);
		if (onClick != null) onClick(this);
	}
}
