/*
 * Ride list. It binds each User_ride to a row and passes the row's ride-on or ride-off clicks up
 * through callBack.
 */
using UnityEngine;
using System;


public class FormationRide : DataListController<User_ride>
{
    public Action<Base_ride, bool> callBack;
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FormationRideCell cellt = cell.GetComponent<FormationRideCell>();
        if (cellt != null)
        {
            // The handler is reassigned on every update, not only on the first one.
            cellt.callBack = OnClickRideUpDown;
        }
        cellt.setData(dataList[i]);
    }

    private void OnClickRideUpDown(Base_ride arg1, bool arg2)
    {
        if (callBack != null)
        {
            callBack(arg1, arg2);
        }
    }

    void OnDestroy()
    {
        callBack = null;
    }
}
