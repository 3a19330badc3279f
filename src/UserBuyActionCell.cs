/*
 * Shows one entry of a list of action-point grants. SetData stores the entry and its index, fills
 * the title and amount texts, and picks which widget to show from the entry's status. Both click
 * handlers pass the stored entry and index to the OnClickCell subscriber. The re-sign handler
 * first checks the user's spar balance and shows a tip instead if it is too low.
 */
using UnityEngine;
using UnityEngine.UI;
public class UserBuyActionCell : MonoBehaviour
{
    [SerializeField]
    Text txt_time;
    [SerializeField]
    Text txt_act;
    [SerializeField]
    Text txt_cost;
    [SerializeField]
    Button GetAct;
    [SerializeField]
    GameObject ActResign;
    [SerializeField]
    GameObject Getted;
    [SerializeField]
    Sprite spr_action;
    [SerializeField]
    Image img_action;
    /// <summary>
    /// Stays -1 until SetData runs, so a click before that passes -1 and a null entry.
    /// </summary>
    int index = -1;
    UserActionGet uaa;
    public System.Action<UserActionGet, int> OnClickCell;
    /// <summary>
    /// 设置体力领取数据
    /// </summary>
    public void SetData(UserActionGet uaa, int index)
    {
        this.uaa = uaa;
        this.index = index;
        txt_time.text = uaa.titleStr;
        txt_act.text = uaa.actionNum + "";
        GetAct.gameObject.SetActive(false);
        ActResign.SetActive(false);
        Getted.SetActive(false);
        // Status 0 shows an active button, 1 shows the re-sign panel with its spar cost, 2 shows
        // Getted, and 3 shows a greyed, disabled button. Any other value leaves all three hidden.
        switch (uaa.status)
        {
            case 0:
                GetAct.gameObject.SetActive(true);
                GetAct.interactable = true;
                Func.SetGrey(GetAct.gameObject, false, true, true);
                break;
            case 1:
                ActResign.SetActive(true);
                txt_cost.text = uaa.repickSpar + "";
                break;
            case 2:
                Getted.SetActive(true);
                break;
            case 3:
                GetAct.gameObject.SetActive(true);
                GetAct.interactable = false;
                Func.SetGrey(GetAct.gameObject, true, true, true);
                break;
        }
    }

    public void OnClickGetAction()
    {
        if (OnClickCell != null)
            OnClickCell(uaa, index);
    }
    public void OnClickReSign()
    {
        // With 5 spar and a repickSpar of 10, the tip appears and the subscriber is never called.
        if (DataPort.user.GetUser().spar < uaa.repickSpar)
        {
            DataPort.tip.ViewSys(Language.Get(12042, null, '#'), false);
            return;
        }
        if (OnClickCell != null)
            OnClickCell(uaa, index);
    }
    void OnDestroy()
    {
        uaa = null;
    }
}
