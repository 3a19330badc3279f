/*
 * Moves a tutorial overlay each frame onto the target of the current tutorial step. A step with a
 * findContTrans name makes the overlay follow a GameObject, found through the step's findContFunc
 * callback or by GameObject.Find. A step without a name uses its fixed followTagPos when
 * hasFollowVect3 is set. With isMainCamera the target is projected from viewCamera into the UI
 * camera's world space; otherwise it becomes a local position on the main UI canvas. The z is
 * always taken from the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class SLGRectOverlay : MonoBehaviour {
    /// <summary>
    /// 当前任务
    /// </summary>
    public SLGTutorialStep step = null;
    /// <summary>
    /// 是否mainCamera
    /// </summary>
    public bool isMainCamera = false;
    /// <summary>
    /// 渲染RectMask的相机
    /// </summary>
    public Camera viewCamera;
    /// <summary>
    /// 教学界面相机
    /// </summary>
    public Camera teachCamera = null;
    /// <summary>
    /// 跟随的物体
    /// </summary>
    public GameObject followObj;
    /// <summary>
    /// 位置偏移
    /// </summary>
    public Vector3 posTargetOff = Vector3.zero;
    /// <summary>
    /// 遮罩偏移
    /// </summary>
    public Vector3 posRectOff = Vector3.zero;
    private Transform thisT = null;
    private void Awake()
    {
        thisT = transform;
        // Falls back to the main camera when none is assigned in the inspector.
        if (viewCamera == null) { viewCamera = Camera.main; }
    }

    private void OnEnable()
    {
        
    }

    /// <summary>
    /// 每帧update  设置教学步骤中的界面
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (step == null || gameObject.activeSelf==false) { return; }
        if (step.findContTrans != string.Empty)
        {
            if (step.findContFunc != null) {
                if (followObj == null)
                {
                    // The callback may deliver the object later. Until it does, followObj stays
                    // null and the lookup is requested again each frame.
                    step.findContFunc((tGo)=> {
                        followObj = tGo;
                    });
                }
            }
            else if (followObj == null) {
                followObj = GameObject.Find(step.findContTrans);
            }
            if (followObj) {
                Vector2 tempValue;
                // Converts the target's UI-camera screen point into a local point on the main
                // canvas. Only the non-main-camera branch uses this point.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(
                    UIController.instance.canvasMain.transform as RectTransform,
                    UIController.instance.cameraUI.WorldToScreenPoint(followObj.transform.position),
                    UIController.instance.canvasMain.worldCamera, out tempValue);
                if (isMainCamera)
                    thisT.position = setPos(followObj.transform.position, posTargetOff, posRectOff);
                else
                    thisT.localPosition = setPos(tempValue, posTargetOff, posRectOff);
            }
            
        }
        else
        {
            // Clearing followObj makes a later step that has a name search for its object again.
            followObj = null;
            if (!step.hasFollowVect3)
                return;
            if (isMainCamera)
                thisT.position = GetRectPosition(posTargetOff, posRectOff);
            else
                thisT.localPosition = GetRectPosition(posTargetOff, posRectOff);
        }
    }
    private Vector3 setPos(Vector3 _followTagPos, Vector3 targetOff, Vector3 rectOff){
        Vector3 pos = _followTagPos + targetOff + rectOff;
        if (isMainCamera) {
            // Projects the offset target through viewCamera's viewport into the UI camera's world
            // space, then adds rectOff in that space.
            pos = UIController.instance.cameraUI.ViewportToWorldPoint(viewCamera.WorldToViewportPoint(_followTagPos + targetOff)) + rectOff;
        }
        pos.z = thisT.parent.position.z;
        return pos;
    }
    protected Vector3 GetRectPosition(Vector3 targetOff, Vector3 rectOff)
    {
        Vector3 pos = step.followTagPos + targetOff + rectOff;
        if (isMainCamera) {
            pos = UIController.instance.cameraUI.ViewportToWorldPoint(viewCamera.WorldToViewportPoint(step.followTagPos + targetOff)) + rectOff;
        }
        pos.z = thisT.parent.position.z;
        return pos;
    }
}
