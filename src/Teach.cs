/*
 * Drives the on-screen tutorial overlay: it loads the current list of steps from TeachStepManage,
 * shows one step at a time, and exposes static entry points that reach the single instance held in
 * instances. Game code reports progress with StepNext, and Step checks the reported code against
 * the step's currBefor list. setStepStatus then sets up the highlight indicator, mask, message,
 * sound and raycast blocking. When the index runs past the list, getNewData fetches the list for
 * the current teachID, and a step marked end makes the next advance hide the overlay instead. As a
 * raycast filter, the Graphic swallows touches everywhere except inside the active indicator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class Teach : Graphic, IPointerUpHandler, IPointerDownHandler, ICanvasRaycastFilter
{
    #region UI引用
    [SerializeField] GameObject TeachContainer;
    [SerializeField] GameObject background;
    [SerializeField] RectTransform indicator;
    [SerializeField] RectTransform contentMsg;
    [SerializeField] SLGRectOverlay rectOverlay;
    [SerializeField] Text txtMsg;
    [SerializeField] Transform maskCircleSphere;
    [SerializeField] Transform maskRectSphere;
    [SerializeField] CanvasGroup group;
    [SerializeField] GameObject finger;
    [SerializeField] GameObject circle;
    [SerializeField] GameObject circleBigTip;
    [SerializeField] GameObject jianTouTip;
    #endregion
    #region 事件
    public static int currentStepRun = 0;
    #endregion

    #region 变量
    /// <summary>
    /// Set by a step marked end. The next Step or StepNext then hides the overlay and clears the
    /// flag instead of advancing, unless StepNext is given an explicit index.
    /// </summary>
    bool willEnd;
    /// <summary>
    /// Index of the next step to show. Step increments it once a step is accepted, so it sits one
    /// past the step on screen.
    /// </summary>
    int currentStep;
    SLGTutorialStep step;
    List<SLGTutorialStep> listSteps = new List<SLGTutorialStep>();
    #endregion

	protected override void Awake ()
    {
        jianTouTip.gameObject.SetActive(false);
        base.Awake();
        instances = this;
    }
    protected override void Start()
    {
        base.Start();
        getNewData();
        if (StartCB != null)
        {
            StartCB(); StartCB = null;
        }
    }
    /// <summary>
    /// Returning false inside the indicator rect lets the press fall through to the UI beneath,
    /// while true elsewhere lets this full-screen Graphic absorb it. With the indicator inactive,
    /// the whole screen absorbs presses whenever the CanvasGroup blocks raycasts.
    /// </summary>
    bool ICanvasRaycastFilter.IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if (!this.indicator.gameObject.activeSelf)
        {
            return true;
        }
        Vector2 point;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.indicator, screenPoint, eventCamera, out point);
        if (this.indicator.rect.Contains(point))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// The leftover currentStep is passed as mainAgain. It is 0 on first start, but when StepNext
    /// reloads after a finished list it equals the old list's length. For example, after six steps
    /// getData(6) makes a Teach_Step12 return its shorter second list.
    /// </summary>
    void getNewData()
    {
        var data = TeachStepManage.GetStepData();
        listSteps.Clear();
        if (data != null)
        {
            listSteps = data.getData(currentStep);
        }
        else
        {
            // With no step data the overlay hides. Outside the tutorial its container is also
            // destroyed; otherwise it waits hidden, with the index reset, for a later StepNext.
            this.gameObject.SetActive(false);
            if (!TeachStepManage.IsTeach())
            {
                GameObject.Destroy(TeachContainer.gameObject);
                return;
            }
            currentStep = 0;
            return;
        }
        currentStep = 0;
        // Step(-1) skips the currBefor check, so the first step of a new list always shows.
        Step(-1);
    }
    /// <summary>
    /// nextType is the trigger code checked against currBefor; a _currentStep other than -1 jumps
    /// to that index and cancels a pending end.
    /// </summary>
    public static void StepNext(int nextType = -1,int _currentStep = -1)
    {
        if (instances)
        {
            if (_currentStep != -1)
            {
                instances.willEnd = false;
            }
            if (instances.willEnd && _currentStep == -1)
            {
                instances.gameObject.SetActive(false);
                instances.willEnd = false;
                return;
            }
            instances.gameObject.SetActive(true);
            // Past the end of the list, the list for the current teachID is reloaded and its first
            // step is shown instead of the reported one.
            if (instances.currentStep >= instances.listSteps.Count)
            {
                instances.getNewData();
                return;
            }
            instances.Step(nextType, _currentStep);
        }
    }
    /// <summary>
    /// Callback set by ShowTeach; Start runs it once after the first data load.
    /// </summary>
    Action StartCB = null;
    public static Teach instances = null;
    void Step(int nextType,int _currentStep = -1)
    {
        // Step hides the arrow first, so setStepStatus only ever has to switch it on.
        if (jianTouTip.gameObject.activeSelf)
        {
            jianTouTip.gameObject.SetActive(false);
        }
        if (willEnd)
        {
            this.gameObject.SetActive(false);
            willEnd = false;
            return;
        }
        this.gameObject.SetActive(true);
        if (this.currentStep >= listSteps.Count)
            return;
        if (_currentStep != -1)
        {
            currentStep = _currentStep;
        }
        this.step = listSteps[currentStep];
        print("TeachID:" + DataPort.user.data.teachID + "   currentStep:" + currentStep + "  nextType:" + nextType);
        // A step with a non-empty currBefor accepts only the codes it lists. With currBefor {5},
        // StepNext(1) returns here and leaves currentStep unchanged, while StepNext(5) shows the
        // step.
        if (nextType != -1 && (this.step != null) && this.step.currBefor.Count > 0 && this.step.currBefor.IndexOf(nextType) == -1)
        {
            print("与传入的不相符nextType：" + nextType + "  step.currBefor:" + this.step.currBefor);
            return;
        }
        // For a delayed step the overlay is hidden and the NoTouch settings are applied, so input
        // stays blocked while waiting. currentStep still advances at once below.
        if (this.step.delayShow > 0)
        {
            this.rectOverlay.gameObject.SetActive(false);
            setNoTouch();
            this.StopCoroutine(this.delayStep());
            this.StartCoroutine(this.delayStep());
        }
        else
        {
            this.setStepStatus(this.step);
        }
        currentStep++;
    }
           
    /// <summary>
    /// Fires after delayShow seconds and reads this.step at that moment, so a Step call made before
    /// it fires changes which step gets applied.
    /// </summary>
    IEnumerator delayStep()
    {
        yield return new WaitForSeconds(this.step.delayShow);
        this.rectOverlay.gameObject.SetActive(true);
        this.setStepStatus(this.step);
    }
    /// <summary>
    /// Each visible piece is set explicitly for every step, because the same overlay objects are
    /// reused from step to step.
    /// </summary>
    void setStepStatus(SLGTutorialStep step)
    {
        circleBigTip.gameObject.SetActive(false);
        if (step.hasFollowVect3)
        {
            this.rectOverlay.viewCamera = step.camera;
            this.rectOverlay.step = step;
            this.indicator.gameObject.SetActive(true);
        }
        else
        {
            this.indicator.gameObject.SetActive(false);
        }
        if (!step.soundKey.Equals(string.Empty))
        {
            MainController.StopSound();
            MainController.PlaySound("audio/teach", step.soundKey);
        }
        if (!step.message.Equals(string.Empty))
        {
            this.txtMsg.text = step.message;
            this.contentMsg.anchoredPosition = step.msgConPos;
            this.contentMsg.gameObject.SetActive(true);
        }
        else
        {
            this.contentMsg.gameObject.SetActive(false);
        }
        if (step.mask)
        {
            this.background.SetActive(true);
            this.maskRectSphere.gameObject.SetActive(step.emptyType == EmptyType.Rect);
            this.maskCircleSphere.gameObject.SetActive(step.emptyType == EmptyType.Circle);
            this.maskCircleSphere.localPosition = new Vector3(step.maskOffset.x, step.maskOffset.y, 0);
            // Both mask shapes share one offset and size; emptyType only picks which of them is
            // visible.
            this.maskCircleSphere.localScale = new Vector3(step.maskSize.x, step.maskSize.y);
            this.maskRectSphere.localPosition = new Vector3(step.maskOffset.x, step.maskOffset.y, 0);
            this.maskRectSphere.localScale = new Vector3(step.maskSize.x, step.maskSize.y);
        }
        else
        {
            this.maskRectSphere.gameObject.SetActive(false);
            this.maskCircleSphere.gameObject.SetActive(false);
            this.background.SetActive(false);
        }

        if (step.IsShowJianTou)
        {
            this.jianTouTip.gameObject.SetActive(true);
            this.jianTouTip.transform.localPosition = new Vector3(step.E_Pos.x, step.E_Pos.y, 0);
            Vector3 euari = this.jianTouTip.transform.localEulerAngles;
            euari.x = step.E_Rotation.x;
            euari.y = step.E_Rotation.y;
            euari.z = step.E_Rotation.z;
            this.jianTouTip.transform.localEulerAngles = euari;
            this.jianTouTip.transform.localScale = new Vector3(step.E_Scale.x, step.E_Scale.y, step.E_Scale.z);
        }
        // The finger and circle show only when no arrow is configured for the step.
        finger.gameObject.SetActive(!step.IsShowJianTou);
        circle.gameObject.SetActive(!step.IsShowJianTou);
        // If either component is zero the size falls back to 80 by 80; for example, touchSize
        // (144, 0) gives an 80 by 80 indicator.
        if(step.touchSize.x != 0 && step.touchSize.y != 0)
            this.indicator.sizeDelta = new Vector2(step.touchSize.x, step.touchSize.y);
        else
            this.indicator.sizeDelta = new Vector2(80,80);
        // A pierced step stops the CanvasGroup from blocking raycasts, so touches reach the UI
        // underneath anywhere on screen, not only inside the indicator.
        if (step.touchPierced)
        {
            this.group.interactable = false;
            this.group.blocksRaycasts = false;
        }
        else
        {
            this.group.interactable = true;
            this.group.blocksRaycasts = true;
        }
        if (step.end)
        {
            this.willEnd = true;
        }
    }
    /// <summary>
    /// Filters out non-left buttons; nothing else happens on release.
    /// </summary>
    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
    }
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }
        // Tap feedback. A visible tip gets its hide timer restarted at 0.8 seconds, while a hidden
        // one is switched off and on again and hidden after one second. The tip stays off while
        // its parent is inactive.
        if (!this.circleBigTip.transform.parent.gameObject.activeSelf)
        {
            this.circleBigTip.gameObject.SetActive(false);
        }
        else
        {
            if (this.circleBigTip.gameObject.activeSelf)
            {
                this.CancelInvoke("circleBigHide");
                this.Invoke("circleBigHide", 0.8f);
            }
            else
            {
                this.circleBigTip.gameObject.SetActive(false);
                this.circleBigTip.gameObject.SetActive(true);
                this.CancelInvoke("circleBigHide");
                this.Invoke("circleBigHide", 1);
            }
        }
        EventSystem.current.SetSelectedGameObject(this.gameObject, eventData);
    }

    void circleBigHide()
    {
        this.circleBigTip.gameObject.SetActive(false);
    }

    protected override void OnDisable()
    {
        // Unity's null check covers references already destroyed during teardown. Cancelling the
        // invoke keeps a pending circleBigHide from running on a disabled object.
        if (this.circleBigTip && this.circleBigTip.gameObject)
        {
            this.circleBigTip.gameObject.SetActive(false);
        }
        this.CancelInvoke("circleBigHide");
        base.OnDisable();
    }
    protected override void OnDestroy()
    {
        this.CancelInvoke("circleBigHide");
        base.OnDestroy();
        // Clearing the static reference turns every static entry point into a no-op until a new
        // overlay runs Awake.
        instances = null;
    }
    /// <summary>
    /// Blocks all input while a delayed step waits. The shared NoTouch step has no follow target
    /// and is not pierced, so the indicator hides and the whole screen absorbs presses. Skipped
    /// when the current step is pierced.
    /// </summary>
    public static void setNoTouch()
    {
        if (instances && instances.step != null && !instances.step.touchPierced)
        {
            instances.setStepStatus(TeachStepManage.NoTouch());
        }
    }
    /// <summary>
    /// Inside the tutorial, an existing overlay runs the callback at once; otherwise the prefab is
    /// loaded and instantiated. Awake sets instances during instantiation, so StartCB is in place
    /// before Start runs it. Outside the tutorial, an existing overlay's container is destroyed.
    /// </summary>
    public static void ShowTeach(Action _cb = null)
    {
        if (TeachStepManage.IsTeach())
        {
            if (instances)
            {
                if (_cb != null)
                    _cb();
            }
            else
            {
                AppLoad.LoadAsset("town/ui", "Teach",()=>{
                    GameObject porfab = LoadManager.GetBundleAsset<GameObject>("town/ui", "Teach");
                    porfab = GameObject.Instantiate(porfab);
                    instances.StartCB = _cb;
                });
            }
        }
        else if (instances)
        {
            Destroy(instances.TeachContainer.gameObject);
        }
    }

    /// <summary>
    /// Hiding affects only steps with a follow target, making the overlay pass-through and hiding
    /// the indicator. Showing restores the raycast and indicator settings that setStepStatus
    /// derives from the same step.
    /// </summary>
    public static void ShowHideFinger(bool isShow)
    {
        if (instances == null)
        {
            return;
        }
        if (MainController.instance == null)
        {
            return;
        }
        if (!TeachStepManage.IsTeach())
        {
            return;
        }
        if (instances.step == null)
        {
            return;
        }
        if (isShow)
        {
            if (instances.step.touchPierced)
            {
                instances.group.interactable = false;
                instances.group.blocksRaycasts = false;
            }
            else
            {
                instances.group.interactable = true;
                instances.group.blocksRaycasts = true;
            }
            if (instances.step.hasFollowVect3)
            {
                instances.indicator.gameObject.SetActive(true);
            }
            else
            {
                instances.indicator.gameObject.SetActive(false);
            }
        }
        else
        {
            if (instances.step.hasFollowVect3)
            {
                instances.group.interactable = false;
                instances.group.blocksRaycasts = false;
                instances.indicator.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroys the overlay's container object and does nothing when no overlay exists.
    /// </summary>
    public static void DestroyTeach()
    {
        if (instances)
        {
            GameObject.Destroy(instances.TeachContainer.gameObject);
        }
    }
}
