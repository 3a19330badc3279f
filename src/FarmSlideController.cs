/*
 * Turns horizontal drags over the farm into camera nudges, and switches to the seed or wish view
 * once a drag passes 40 pixels. Each direction is blocked while its feature is closed in OpenFunc.
 * isMoveed makes the switch fire once per drag: OnEndDrag returns early if OnDrag already
 * switched, and otherwise it either switches or slides the camera back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FarmSlideController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    private Vector3 beginPos, endPos;
    private float dragX;
    private int dir;
    private bool isMoveed = false;

    private float dragXValueOnDrag = 40f;

    public void OnBeginDrag(PointerEventData eventData)
    {
        beginPos = Input.mousePosition;
        isMoveed = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        endPos = Input.mousePosition;
        // A leftward drag gives a positive dragX and dir 1, which leads to the seed view. For
        // example, a drag from x 300 to 250 gives 50, which is past the threshold.
        dragX = beginPos.x - endPos.x;

        if (dragX > 0)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }

        if (!OpenFunc.IsOpen(BtnFuncCellType.z庄园种植)&&dir > 0)
        {
            return;
        }
        else if (!OpenFunc.IsOpen(BtnFuncCellType.z庄园许愿)&&dir < 0)
        {
            return;
        }


        FarmScene.instance.moveCamera(dir);
        if (isMoveed && Mathf.Abs(dragX) >= dragXValueOnDrag)
        {
            isMoveed = false;
            if (dir < 0)
            {
                MainController.instance.OnClickGotoFarmWish();
            }
            else
            {
                MainController.instance.OnClickGotoFarmSeeds();
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isMoveed)
        {
            return;
        }
        endPos = Input.mousePosition;
        dragX = beginPos.x - endPos.x;
        // The sign is flipped here, so a leftward drag gives dir -1 and still leads to the seed
        // view.
        if (dragX > 0)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }
        if (!OpenFunc.IsOpen(BtnFuncCellType.z庄园种植) && dir < 0)
        {
            return;
        }
        else if (!OpenFunc.IsOpen(BtnFuncCellType.z庄园许愿) && dir > 0)
        {
            return;
        }


        if (Mathf.Abs(dragX) >= dragXValueOnDrag)
        {
            isMoveed = false;
            if (dir > 0)
            {
                MainController.instance.OnClickGotoFarmWish();
            }
            else
            {
                MainController.instance.OnClickGotoFarmSeeds();
            }

            return;
        }
        else
        {
            isMoveed = false;
            FarmScene.instance.moveCameraToInit();
        }
    }
}
