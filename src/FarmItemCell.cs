/*
 * Shows a warehouse item and carries the Base_item used when it is dragged onto a plot.
 * `setCreate` takes a User_item, a CommonCellData or any other object and wraps it for the shared
 * CommonCell display. `BItem` is looked up only for User_item data, so other data leaves it null.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;

// 放置仓库内的道具  可以拖动
public class FarmItemCell : MonoBehaviour
{
    [SerializeField]
    private FarmFollowObjDrag farmFollowObjDrag;
    private Base_item bItem;

    private string[] cost;
    private TipBuyVo vo;
    private CommonCell commonCell;
    private object data;
    private bool isCanClick = true;

    public object Data
    {
        get
        {
            return this.data;
        }
    }

    public Base_item BItem
    {
        get
        {
            return this.bItem;
        }
    }

    private void Start()
    {
    }

    public void setCreate(object _data) {
        this.data = _data;
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(this.transform);
        }
        if (this.data.GetType() == typeof(User_item))
        {
            // Only User_item data sets `bItem`. FarmFollowObjDrag reads it as the item to place.
            bItem = Singleton.Instance.DBH.SelectFirstDB<Base_item>("base_item", "id = " + (this.data as User_item).iid);
        }
        // The comparison is on the exact type. Existing CommonCellData is reused, and anything
        // else is wrapped.
        if (this.data.GetType() == typeof(CommonCellData))
        {
            commonCell.Data = this.data as CommonCellData;
        }
        else {
            commonCell.Data = new CommonCellData(this.data);
        }
        // Moves the drag handler to position 2 among its siblings, which sets its draw and raycast
        // order.
        this.farmFollowObjDrag.transform.SetSiblingIndex(2);
    }

    public void setObjNotBlock(GameObject _objNotBlock) {
        this.farmFollowObjDrag.objNotBlock = _objNotBlock;
    }

    public void clickTip()
    {
        DataPort.tip.ViewData(this.commonCell.Data.originData);
    }

    // 操作按钮工具栏  是否可拖动
    public void setFarmFollowObjDrag(bool _isType) {
        // A disabled component gets no EventSystem drag callbacks, so this turns dragging on or
        // off.
        this.farmFollowObjDrag.enabled = _isType;
    }

    public void setCanClick(bool _isCanClick) {
        this.isCanClick = _isCanClick;
    }

    private void OnDestroy()
    {
        if (this.commonCell != null)
        {
            this.commonCell.Clear();
        }
        this.commonCell = null;
        this.data = null;
        this.vo = null;
    }
}
