/*
 * Floating icon shown while an item is dragged, loaded by item id from the "icon/item" bundle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmDragItemCell : MonoBehaviour {
    [SerializeField]
    private Image icon;

    private Base_item data;

    public void setCreate(Base_item _data) {
        this.data = _data;
        this.icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/item", this.data.id.ToString());
    }

    private void OnDestroy()
    {
        this.data = null;
        this.icon = null;
    }
}
