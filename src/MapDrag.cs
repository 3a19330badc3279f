/*
 * Tilts a camera holder around its local x axis from vertical EasyTouch drags, clamps the tilt,
 * and eases it back toward a rest band while no press is held. Drags call SetRotate directly and
 * clear isCanClick, while Update calls SetRotate with a fixed step whenever isDown is false.
 * OnTouch_Down must come before EasyTouch_Up for a release to count, and a release that follows a
 * drag is swallowed instead of being passed to the callback set through setFuncCB.
 */
using UnityEngine;
using System;
using HedgehogTeam.EasyTouch;

public class MapDrag : MonoBehaviour
{


    [SerializeField]
    private Transform cameraCont;
    [SerializeField]
    private float dis = 0.2f;
    /// <summary>
    /// Euler x is read in the 0–360 range, so tilts one way sit just above 0 and tilts the other
    /// way sit just below 360. Drags are clamped to 357..12 through 0, and Update eases back into
    /// 358.5..10.
    /// </summary>
    private float topValue = 10;
    private float topMaxValue = 12;
    private float downValue = 358.5f;
    private float downMaxValue = 357;

    float d_roate;

    bool isDown;

    bool isCanClick = true;



    private Action<GameObject> onClickBack;

    void Start()
    {
        var draf = cameraCont.transform.rotation;
        draf.eulerAngles = new Vector3(downValue, 0, 0);
        cameraCont.transform.rotation = draf;

    }

    void Update()
    {
        if (!isDown)
        {
            // Angles in 300..358.5 step by +dis toward 358.5, and angles in 10..100 step by -dis
            // toward 10. With dis at 0.2, a tilt of 357 takes about 8 frames to pass 358.5.
            if (cameraCont.transform.rotation.eulerAngles.x > 300)
            {
                if (cameraCont.transform.rotation.eulerAngles.x < downValue)
                {
                    SetRotate(dis);
                    return;
                }
            }
            if (cameraCont.transform.rotation.eulerAngles.x > topValue)
            {
                if (cameraCont.transform.rotation.eulerAngles.x < 100)
                {
                    SetRotate(-dis);
                }
            }
        }
    }

    public void setFuncCB(Action<GameObject> act)
    {
        onClickBack = act;
    }

    void OnEnable()
    {
        EasyTouch.On_Drag += EasyTouch_Drag;
    }

    void OnDisable()
    {
        EasyTouch.On_Drag -= EasyTouch_Drag;
    }

    public void OnTouch_Down()
    {
        isDown = true;
    }

    public void EasyTouch_Up(GameObject obj)
    {
        //抛开之后
        if (!isDown)
        {
            return;
        }

        isDown = false;


        // A drag cleared isCanClick, so this release only resets it and fires no callback.
        if (!isCanClick)
        {
            isCanClick = true;
            return;
        }

        if (onClickBack != null)
        {
            onClickBack(obj);
        }
    }


    public void EasyTouch_Drag(Gesture gesture)
    {
        if (TeachStepManage.IsTeach())
        {
            return;
        }
        // Movements under 10 pixels vertically from the start point are ignored, so a slightly
        // shaky tap still reaches EasyTouch_Up as a click.
        if (Math.Abs(gesture.startPosition.y - gesture.position.y) < 10)
        {
            return;
        }
        isCanClick = false;

        // Pixel delta is divided by 19, so a 38-pixel move with positive y gives -2 degrees.
        d_roate = -gesture.deltaPosition.y / 19;

        SetRotate(d_roate);
    }

    void SetRotate(float rotate)
    {
        cameraCont.Rotate(new Vector3(rotate, 0, 0));

        if (cameraCont.transform.rotation.eulerAngles.x < 0)
        {
            var draf1 = cameraCont.transform.rotation;
            draf1.eulerAngles = new Vector3(0, 0, 0);
            cameraCont.transform.rotation = draf1;
        }

        // Anything between 310 and 357 snaps to 357, and anything between 12 and 100 snaps to 12.
        // Angles in 0..12, 357..360 and 100..310 are left as they are.
        if (cameraCont.transform.rotation.eulerAngles.x < downMaxValue)
        {
            if (cameraCont.transform.rotation.eulerAngles.x > 310)
            {
                var draf2 = cameraCont.transform.rotation;
                draf2.eulerAngles = new Vector3(downMaxValue, 0, 0);
                cameraCont.transform.rotation = draf2;
                return;
            }
        }
        if (cameraCont.transform.rotation.eulerAngles.x > topMaxValue)
        {
            if (cameraCont.transform.rotation.eulerAngles.x < 100)
            {
                var draf3 = cameraCont.transform.rotation;
                draf3.eulerAngles = new Vector3(topMaxValue, 0, 0);
                cameraCont.transform.rotation = draf3;
            }
        }
    }

    void OnDestroy()
    {
        onClickBack = null;
    }
}
