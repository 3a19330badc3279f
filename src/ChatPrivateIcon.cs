using UnityEngine;

/// <summary>
/// List controller for the partner list. Each cell is given the current partner and forwards its
/// clicks to OnClickCallBack, which the controller sets.
/// </summary>
public class ChatPrivateIcon : DataListController<ChatUserPrivateData>
{
    public System.Action<ChatUserPrivateData> OnClickCallBack;
    
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        ChatPrivateIconCell rankTourCell = cell.GetComponent<ChatPrivateIconCell>();       
        // Cells are reused, so the callback and content are set again on every update.
        rankTourCell.OnClickCallBack = OnClick;
        rankTourCell.SetContent(dataList[i]);
    }

    private void OnClick(ChatUserPrivateData obj)
    {
        if (OnClickCallBack != null)
        {
            OnClickCallBack(obj);
        }
    }

    private void OnDestroy() {
        OnClickCallBack = null;
    }
}
