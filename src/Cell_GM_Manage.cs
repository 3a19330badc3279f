/*
 * One row of the GM command list: it shows an entry's text, opens the parameter panel for entries
 * of type 1 and records a toggled-on row as GM_Manage's selectID.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_GM_Manage : MonoBehaviour {

    [SerializeField]
    private Text txt_content;
    [SerializeField]
    private Toggle isChoose;

    private Base_GMData bData;

    public void setData(Base_GMData data)
    {
        bData = data;
        txt_content.text = data.content;
        isChoose.isOn = false;
    }

    public void OnClickOpen()
    {
        if(bData.type != 1)
        {
            return;
        }
        MainController.OpenUI("GM_Params", UIController.instance.canvasFront.gameObject, bData, true, false, null);
    }

    public void OnChangeValue()
    {
        // Toggling a row off never clears selectID; only switching another row on replaces it.
        if (GM_Manage.Instance.selectID != 0 && GM_Manage.Instance.selectID == bData.id)
        {
            return;
        }
        if (isChoose.isOn)
        {
            GM_Manage.Instance.selectID = bData.id;
        }
    }
}
