using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reward preview of a chest: its awards under a title line (e.g. the condition still to meet).
/// A second Show while it is open only refreshes it.
/// </summary>
public class TipAwardBox : MonoBehaviour {

    [SerializeField]
    CellItemList cellAwardList;
    [SerializeField]
    Text txtTitle;

    public static TipAwardBox instance;

    void Awake()
    {
        instance = this;
    }

    public void OnBeforeEnter()
    {
        // The payload is { awards, title }.
        string[] vo = UIViewPipeline.Get("TipAwardBox") as string[];
        if (vo != null && vo.Length > 1)
        {
            Init(vo[0], vo[1]);
        }
    }

    void Init(string award, string title)
    {
        txtTitle.text = title;
        cellAwardList.newObjCB = newObjCB;
        cellAwardList.setData(award, ',', true, true, true);
    }

    void newObjCB(GameObject obj, CommonCell cell, int index)
    {
        Transform contNode = obj.transform.Find("contParent");
        if (contNode != null)
        {
            contNode.gameObject.SetActive(true);
            cell.transform.SetParent(contNode, false);
        }
    }

    public static void Show(string award, string title)
    {
        if (instance)
        {
            instance.Init(award, title);
            return;
        }
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipAwardBox", ViewState.Show, new string[] { award, title });
    }

    public void OnClose()
    {
        MainController.CloseUI("TipAwardBox");
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
