/*
 * Wraps one candidate cell in the material picker grid. Each setContent overload activates the
 * object, loads the cell from a pet, an equipment entry or ready ItemData, clears its tip, removes
 * any grey state and installs the click handler. The object overload picks among them by exact
 * runtime type. setGrey and isHidden let the picker mark a candidate unusable or remove it once
 * its count is used up.
 */
using UnityEngine;

public class Furnace_Material : MonoBehaviour
{
    [SerializeField]
    ItemLayer itemcell;
    EnumType.DisplayType type;

    public ItemLayer itemLayer
    {
        get
        {
            return itemcell;
        }
    }

    /// <summary>
    /// Pets show their card count as the amount and are marked clip; the equip sign is switched
    /// off.
    /// </summary>
    public void setContent(User_pet _upet, ItemCell.OnClickItemCell click)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        ItemData idata = ItemData.CreateItemData(_upet);
        itemcell.isNeedEquipSign = false;
        idata.amount = _upet.card;
        idata.clip = true;
        itemcell.Data = idata;
        itemcell.SetTip(false, true);
        if (itemcell.IsGrey)
        {
            itemcell.SetGrey(false, true);
        }
        itemcell.delegateOnClick = click;
    }

    /// <summary>
    /// Leaves isNeedEquipSign at whatever a previous call on this cell set.
    /// </summary>
    public void setContent(User_equip _ue, ItemCell.OnClickItemCell click)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        itemcell.Data = ItemData.CreateItemData(_ue);
        itemcell.SetTip(false, true);
        if (itemcell.IsGrey)
        {
            itemcell.SetGrey(false, true);
        }
        itemcell.delegateOnClick = click;
    }

    public void setContent(ItemData idata, ItemCell.OnClickItemCell click)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        itemcell.Data = idata;
        itemcell.isNeedEquipSign = true;
        itemcell.SetTip(false, true);
        if (itemcell.IsGrey)
        {
            itemcell.SetGrey(false, true);
        }
        itemcell.delegateOnClick = click;
    }

    /// <summary>
    /// Only exact User_pet, User_equip or ItemData types are handled; any other object, subclasses
    /// included, leaves the cell as it was. MaterialInterface's generic fill reaches this overload
    /// for every element.
    /// </summary>
    public void setContent(object obj,ItemCell.OnClickItemCell click)
    {
        if (obj.GetType() == typeof(User_pet))
        {
            User_pet _upet = obj as User_pet;
            setContent(_upet, click);
        }
        else if (obj.GetType() == typeof(User_equip))
        {
            User_equip _ue = obj as User_equip;
            setContent(_ue, click);
        }else if (obj.GetType() == typeof(ItemData))
        {
            setContent(obj as ItemData, click);
        }
    }

    public void setGrey(bool status)
    {
        itemcell.SetGrey(status, true);
    }
    /// <summary>
    /// Passing true deactivates the object, false activates it; SetActive is only called when the
    /// state actually changes.
    /// </summary>
    public void isHidden(bool status)
    {
        if (gameObject.activeSelf != !status)
        {
            gameObject.SetActive(!status);
        }
    }

    void OnDestroy()
    {
        Destroy(this.gameObject);
    }
}
