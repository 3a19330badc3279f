/*
 * Holds the UI canvases, cameras and raycasters of the current UI scene and answers whether the
 * pointer is over UI. A static instance points at the most recently awakened controller and is
 * cleared only when the live-instance count drops to zero. The raycast checks try raycasters in a
 * fixed order, main layer before front layer, and stop at the first hit that qualifies.
 */
using Battle;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public struct UISceneLoadConfig
{
    public string scene;
    public bool bundle;
    public float progress;

    /// <summary>
    /// The third argument is stored in progress and defaults to 40.
    /// </summary>
    public UISceneLoadConfig(string scene, bool bundle = true, float textFadeOutDuration = 40f)
    {
        this.scene = scene;
        this.bundle = bundle;
        this.progress = textFadeOutDuration;
    }
}

/// <summary>
/// UI控制器
/// </summary>
public class UIController : MonoBehaviour
{
    public Canvas canvasMain;
    public Canvas canvasFront;

    //正常效果层
    public Camera cameraUIFront;
    public Camera cameraUI;

    //背景层
    public Camera cameraUIBack;

    public EventSystem eventSystem;
    public GraphicRaycaster graphicRaycaster;
    //正常交互逻辑
    public GraphicRaycaster graphicRaycasterFront;

    /// <summary>
    /// Counts controllers that have run Awake and not yet OnDestroy.
    /// </summary>
    public static int innum = 0;

    void Awake()
    {
        innum++;
        instance = this;
    }

    void OnDestroy()
    {
        innum--;
        // Destroying one controller while another still lives leaves instance set to the last one
        // awakened.
        if (innum <= 0)
        {
            innum = 0;
            instance = null;
        }
    }

    //这个类会不断的创建销毁，代码的话会有一点点复杂，可能引用会有改变，目前临时处理改为static
    public static UIController instance = null;

    public void SetUICameraActive(bool isShow)
    {
        // Toggles only the Camera components, so the camera GameObjects stay active, and
        // MainController is told the same state when it exists.
        cameraUI.gameObject.GetComponent<Camera>().enabled = isShow;
        cameraUIFront.gameObject.GetComponent<Camera>().enabled = isShow;
        if (MainController.instance)
        {
            MainController.instance.setShowCont(isShow);
        }
    }

    public void setCameraUIBackActive(bool isShow)
    {
        // Unlike the other cameras, the back camera's GameObject is also activated or deactivated.
        cameraUIBack.gameObject.SetActive(isShow);
        cameraUIBack.gameObject.GetComponent<Camera>().enabled = isShow;
    }

    private PointerEventData _eventData;
    private List<RaycastResult> _listCheck;

    /// <summary>
    /// 射线检测，判断鼠标点击位置是否是UI元素时需
    /// </summary>
    /// <param name="excludeTag">例外Tag,Tag为此字符串的对象不会被UI元素响应</param>
    /// <returns></returns>
    public bool CheckGuiRaycastObjects(string excludeTag = null)
    {
        // The event data and hit list are created once and reused, so repeated checks do not
        // allocate them again.
        if (_eventData == null)
        {
            _eventData = new PointerEventData(eventSystem);
        }

        _eventData.pressPosition = Input.mousePosition;
        _eventData.position = Input.mousePosition;
        if (_listCheck == null)
        {
            _listCheck = new List<RaycastResult>();
        }

        _listCheck.Clear();
        graphicRaycaster.Raycast(_eventData, _listCheck);
        // Hits tagged excludeTag are removed in place, with --i so that the element shifted into
        // slot i is checked next.
        if (excludeTag != null)
        {
            for (var i = 0; i < _listCheck.Count; i++)
            {
                if (_listCheck[i].gameObject.tag.Equals(excludeTag))
                {
                    _listCheck.RemoveAt(i);
                    --i;
                    continue;
                }
            }
        }

        if (_listCheck.Count > 0)
        {
            return true;
        }
        // This line is reached only with an empty list, so front-layer hits fill it directly, and
        // those hits are not filtered by excludeTag.
        graphicRaycasterFront.Raycast(_eventData, _listCheck);

        return _listCheck.Count > 0;
    }

    /// <summary>
    /// 射线检测，判断鼠标点击位置是否是指定 GameObject 下的 UI元素时需
    /// </summary>
    public bool CheckGuiRaycastByObject(GameObject gobj)
    {
        // These locals shadow the cached fields and are allocated on every call.
        var _eventData = new PointerEventData(eventSystem);
        _eventData.pressPosition = Input.mousePosition;
        _eventData.position = Input.mousePosition;
        List<RaycastResult> _listCheck = new List<RaycastResult>();
        graphicRaycasterBtn.Raycast(_eventData, _listCheck);
        var result = rayList(_listCheck, gobj);
        if (result == false)
        {
            _listCheck.Clear();
            graphicRaycasterFrontBtn.Raycast(_eventData, _listCheck);
            result = rayList(_listCheck, gobj);
        }

        // The fight UI raycasters are tried only while InGameManager is valid, graRay before
        // graRayOption.
        if (result == false && BaseISingleton<InGameManager>.IsValid())
        {
            _listCheck.Clear();
            InGameManager.I.fightEntrance.fightUI.graRay.Raycast(_eventData, _listCheck);
            result = rayList(_listCheck, gobj);

            if (result == false)
            {
                _listCheck.Clear();
                InGameManager.I.fightEntrance.fightUI.graRayOption.Raycast(_eventData, _listCheck);
                result = rayList(_listCheck, gobj);
            }
        }

        // When nothing has hit, an object that is inactive itself or through a parent still
        // returns true.
        if (result == false)
        {
            //看是不是这玩意没激活
            if (gobj.activeSelf == false || gobj.activeInHierarchy == false)
                return true;
        }
        return result;
    }

    private bool rayList(List<RaycastResult> list, GameObject gobj)
    {
        var len = list.Count;
        if (len > 0)
        {
            // GetComponentsInChildren includes gobj's own RectTransform and skips inactive
            // children by default, so hits on inactive descendants never match; the lookup is
            // skipped when the hit list is empty.
            var listCheck = gobj.GetComponentsInChildren<RectTransform>();
            var lenCheck = listCheck.Length;
            for (int i = 0; i < len; i++)
            {
                if (list[i].gameObject == gobj)
                {
                    return true;
                }

                if (lenCheck > 0)
                {
                    for (int j = 0; j < lenCheck; j++)
                    {
                        if (listCheck[j].gameObject == list[i].gameObject)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 改为都可点击, 所以 graphicRaycaster == graphicRaycasterBtn, graphicRaycasterFront == graphicRaycasterFrontBtn
    /// </summary>
    public GraphicRaycaster graphicRaycasterBtn
    {
        get
        {
            // Unity's object truth test is false for a destroyed CardAnimManager, so its raycaster
            // is used only while that instance is alive; otherwise the controller's own field is
            // returned.
            if (CardAnimManager.instance)
            {
                return CardAnimManager.instance.graphicRaycaster;
            }

            return graphicRaycaster;
        }
    }

    /// <summary>
    /// 改为都可点击, 所以 graphicRaycaster == graphicRaycasterBtn, graphicRaycasterFront == graphicRaycasterFrontBtn
    /// </summary>
    public GraphicRaycaster graphicRaycasterFrontBtn
    {
        get
        {
            if (CardAnimManager.instance)
            {
                return CardAnimManager.instance.graphicRaycasterFront;
            }

            return graphicRaycasterFront;
        }
    }
}
