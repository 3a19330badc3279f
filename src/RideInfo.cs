/*
 * Shows a ride's icon, description and name with level. If the user owns the ride, the owned
 * ride's base data is shown with "lv/lvMax", or "Max" at the cap. Otherwise the given base data is
 * shown with "0/lvMax".
 */
using UnityEngine;
using UnityEngine.UI;

public class RideInfo : UIDataController<Base_ride>
{
    [SerializeField]
    private RideComCell rideComCell;

    [SerializeField]
    private Text txtRideName;
    [SerializeField]
    private Text txtRideInfo;

    public override void UpdateUI()
    {
        base.UpdateUI();
        User_ride uRide = DataPort.ride.GetUserRideId(data.id);
        if (uRide != null)
        {
            rideComCell.Data = uRide.BaseRide;
            txtRideInfo.text = uRide.BaseRide.info;

            int curLv = uRide.lv;
            int lvMax = uRide.BaseRide.lvMax;
            // Level 3 with lvMax 5 gives "3/5"; level 5 gives "Max".
            string level = curLv < lvMax ? curLv.ToString() + "/" + lvMax : "Max";

            txtRideName.text = Language.Get(30058, new string[] { uRide.BaseRide.name, level });
        }
        else
        {
            rideComCell.Data = Data;
            txtRideInfo.text = Data.info;
            txtRideName.text = Data.name;

            string level = "0/" + Data.lvMax;
            txtRideName.text = Language.Get(30058, new string[] { Data.name, level });
        }
    }
}
