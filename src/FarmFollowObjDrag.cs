/*
 * Lets an inventory item be dragged onto a farm plot. On drag start it spawns a FarmDragItemCell
 * copy under the main canvas that follows the pointer through the UI camera. On drag end it
 * destroys the copy and raycasts from the farm camera. The name of the hit collider's object goes
 * to FarmScene.setFarmLand together with the item, and FarmLand.Awake names each plot object after
 * its `landName`. Drag events are also forwarded to `objNotBlock`, so an object behind this one,
 * such as a scroll view, still gets them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class FarmFollowObjDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    private Camera m_camera
    {
        get
        {
            if (UIController.instance == null)
            {
                return null;
            }
            return UIController.instance.cameraUI;
        }
    }

    private Canvas m_canvas
    {
        get
        {
            if (UIController.instance == null)
            {
                return null;
            }
            return UIController.instance.canvasMain;
        }
    }

    [SerializeField]
    private FarmDragItemCell newObjResources;

    [SerializeField]
    private FarmItemCell farmItemCell;

    private FarmDragItemCell newObj;

    private Vector3 _vec3TargetScreenSpace;

    private Vector3 _vec3TargetWorldSpace;

    private Transform _trans;

    private Vector3 _vec3MouseScreenSpace;

    private Vector3 _vec3Offset;

    public GameObject objNotBlock;

    /// <summary>
    /// Calls `action` on every component of type T found on `objNotBlock`, and does nothing when it
    /// is unset.
    /// </summary>
    private void OnPassingEvent<T>(Action<T> action)
    {
        if (objNotBlock != null)
        {
            var components = objNotBlock.GetComponents<T>();
            foreach (var component in components)
            {
                action(component);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Down();
        OnPassingEvent<IBeginDragHandler>(h => h.OnBeginDrag(eventData));
    }

    public void OnDrag(PointerEventData eventData)
    {
        Drag();
        // Drag moves are forwarded only when no floating copy exists. This happens when
        // `newObjResources` is unset.
        if (newObj == null)
        {
            OnPassingEvent<IDragHandler>(h => h.OnDrag(eventData));
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Up();
        OnPassingEvent<IEndDragHandler>(h => h.OnEndDrag(eventData));
    }

    private void Down()
    {
        if (newObjResources == null)
        {
            return;
        }
        newObj = Instantiate(newObjResources);
        newObj = newObj.GetComponent<FarmDragItemCell>();
        // Passing false keeps the prefab's local layout instead of its world position.
        newObj.transform.SetParent(m_canvas.transform, false);
        newObj.setCreate(this.farmItemCell.BItem);
        _trans = newObj.transform;
        // The copy's screen depth is captured once, so every later pointer position maps back onto
        // the same plane.
        _vec3TargetScreenSpace = m_camera.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        // Moves the copy under the pointer right away, before the first drag event.
        Drag();
    }

    private void Drag()
    {
        if (newObj != null)
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = m_camera.ScreenToWorldPoint(_vec3MouseScreenSpace);
            newObj.transform.position = _vec3TargetWorldSpace;
        }
    }

    private void Up() {
        if (newObj)
        {
            Destroy(newObj.gameObject);
            newObj = null;
        }
        // The raycast runs even when no floating copy was made. It hits only 3D colliders seen by
        // the farm camera.
        var ray = FarmScene.instance.cameraFarm.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            FarmScene.instance.setFarmLand(hit.collider.gameObject.name, this.farmItemCell.BItem);
        }
	}
}
