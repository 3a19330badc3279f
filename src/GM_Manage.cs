/*
 * Drives the GM command panel: at Awake it registers itself as the shared instance and wires the
 * table view to GM_DataPort's entries, and at Start it loads the rows. Rows write the chosen entry
 * id into selectID, which the send button checks before the password.
 */
using UnityEngine;
using UnityEngine.UI;

public class GM_Manage : MonoBehaviour {

    [SerializeField]
    private TableView tableView;

    [SerializeField]
    private Cell_GM_Manage cell;

    [SerializeField]
    private Text txtPass;

    [HideInInspector]
    public int selectID;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no panel exists.
    /// </summary>
    public static GM_Manage Instance;

    void Awake()
    {
        Instance = this;
        updataItemListView();
    }
    void Start()
    {
        tableView.ReloadData(-1, false);
    }

    void updataItemListView()
    {
        tableView.delegateNumberOfCells = (t) =>
        {
            return DataPort.GM.listData.Count;
        };
        tableView.delegateSizeOfIndex = (t, i) =>
        {
            return 160;
        };
        tableView.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform iTransform = t.DequeueReusabelCell(i);
            Cell_GM_Manage dataItem;
            // With no recyclable cell, a new row is cloned from the template and activated;
            // otherwise the recycled row is rebound to entry i.
            if (iTransform == null)
            {
                dataItem = Instantiate(cell) as Cell_GM_Manage;
                dataItem.gameObject.SetActive(true);
                iTransform = dataItem.GetComponent<RectTransform>();
            }
            else
            {
                dataItem = iTransform.gameObject.GetComponent<Cell_GM_Manage>();
            }
            dataItem.setData(DataPort.GM.listData[i]);
            return iTransform;

        };
    }
    public void OnClickSend()
    {
        // Zero means nothing is selected, and the checks run in order: selection, empty password,
        // then password match.
        if(selectID == 0)
        {
            DataPort.tip.ViewSys("选项不能为空",false);
            return;
        }
        if(txtPass.text == string.Empty)
        {
            DataPort.tip.ViewSys("密码不能为空", false);
            return;
        }
        if (!txtPass.text.Equals("GM_PASSWORD_PLACEHOLDER"))
        {
            DataPort.tip.ViewSys("密码错误", false);
            return;
        }
        
    }
    public void OnClickClose()
    {
        UIViewSwitcher.SetState("GM_Manage", ViewState.Hide, null, true, true, false, null);
    }
    void OnDestroy()
    {
        Instance = null;

    }
}
