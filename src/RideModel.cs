/*
 * Loads the ride model named by data.urlSwf into modelContainer whenever data is set, and destroys
 * the current model when data becomes null. The load callback places the model at the origin with
 * no rotation, scales it by size, copies this object's layer onto it, then raises LoadComplete.
 */
using UnityEngine;
using System;

/// <summary>
/// 怪物形象。
/// </summary>
public class RideModel : UIDataController<Base_ride>
{
    /// <summary>
    /// 形象容器。
    /// </summary>
    [SerializeField]
    private Transform modelContainer;
    /// <summary>
    /// 装备。
    /// </summary>
    private RidingAPetModel ride;

    /// <summary>
    /// 加载完成回调
    /// </summary>
    public Action LoadComplete;
    public bool isStopAnimation;
    /// <summary>
    /// 坐骑模型缩放大小
    /// </summary>
    public float size = 80f;
    public override void UpdateUINull()
    {
        base.UpdateUINull();
        if(ride!=null)
        {
            Destroy(ride.gameObject);
        }
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (ride != null)
        {
            Destroy(ride.gameObject);
        }
        RidingAPetModel.CreateRidingAPet(data.urlSwf, modelContainer, 
        (m) => 
        {
            // If a different model is held when this one arrives, it is destroyed so only one
            // stays under the container.
            if (ride != null && ride != m)
            {
                Destroy(ride.gameObject);
            }
            ride = m;
            ride.transform.localPosition = new Vector3(0, 0, 0);
            // A size of 80 gives a scale of (80, 80, 80).
            ride.transform.localScale = Vector3.one * size;
            ride.transform.localEulerAngles = Vector3.zero;
            ride.gameObject.SetLayerRecursively(gameObject.layer);
            if (LoadComplete != null)
            {
                LoadComplete();
            }
        }, isStopAnimation);
    }
    public void setGrey(bool _grey)
    {
        // Acts on the model from the latest finished load.
        ride.setGrey(_grey);
    }
}
