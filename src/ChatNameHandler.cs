/*
 * Handles a click on a chat name by opening the player tip menu for the stored uid, anchored at
 * position, unless the uid is empty or belongs to the local player.
 */
using UnityEngine;

public class ChatNameHandler : MonoBehaviour 
{
    [HideInInspector]
    public string uid;

    [HideInInspector]
    public ChatNameTip tip;

    [SerializeField]
    public Transform position;

    private bool longTapKey = true;

    public void OnClick()
    {
        if (uid != string.Empty && uid != DataPort.user.data.uid.ToString())
        {
            TipMenuData data = new TipMenuData();
            data.uid = uid;
            data.positionTranform = position;
            data.isLeftPivot = false;
            
            DataPort.tip.ViewTipMenu(data);
        }
    }
}
