/*
 * Edits the comma-separated parameters of one GM entry. Awake reads the entry handed to the
 * "GM_Params" view, splits its param and value strings into parallel arrays and wires one table
 * row per parameter. Each row writes its typed text into arrValue, and OnClickEnter joins the
 * array back into the entry's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GM_Params : MonoBehaviour {

    [SerializeField]
    private TableView tableView;

    [SerializeField]
    private Cell_GM_Params cell;

    /// <summary>
    /// Set in Awake so rows can write into arrValue; cleared in OnDestroy.
    /// </summary>
    public static GM_Params Instance;

    private Base_GMData bData;

    [HideInInspector]
    public string[] arrParams;

    [HideInInspector]
    public string[] arrValue;

    void Awake()
    {
        Instance = this;
        bData = (Base_GMData)UIViewPipeline.Get("GM_Params", false);
        arrParams = bData.param.Split(new char[] { ',' });
        // With no stored value every slot starts null, so each parameter must be typed before
        // confirming. Example: param "a,b" gives two null slots, while a stored value "5,7" gives
        // ["5","7"], shown as old values.
        if(bData.value == null)
        {
            arrValue = new string[arrParams.Length];
        }
        else
        {
            arrValue = bData.value.Split(new char[] { ',' });
        }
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
            return arrParams.Length;
        };
        tableView.delegateSizeOfIndex = (t, i) =>
        {
            return 160;
        };
        tableView.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform iTransform = t.DequeueReusabelCell(i);
            Cell_GM_Params dataItem;
            if (iTransform == null)
            {
                dataItem = Instantiate(cell) as Cell_GM_Params;
                dataItem.gameObject.SetActive(true);
                iTransform = dataItem.GetComponent<RectTransform>();
            }
            else
            {
                dataItem = iTransform.gameObject.GetComponent<Cell_GM_Params>();
            }
            dataItem.setData(i, arrParams[i], arrValue[i]);
            return iTransform;

        };
    }
    /// <summary>
    /// Input is refused while any slot is null or the empty string. On success the values are
    /// joined with commas and saved back onto the entry.
    /// </summary>
    public void OnClickEnter()
    {
        // FindIndex yields the first null or empty slot, or -1 when all are filled.
        int index = System.Array.FindIndex(arrValue, string.IsNullOrEmpty);
        if(index != -1)
        {
            DataPort.tip.ViewSys("参数不能为空", false);
            return;
        }

        bData.value = string.Join(",", arrValue);
        DataPort.tip.ViewSys("参数设置成功", false);
        UIViewSwitcher.SetState("GM_Params", ViewState.Hide, null, true, true, false, null);
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("GM_Params", ViewState.Hide, null, true, true, false, null);
    }
    void OnDestroy()
    {
        Instance = null;

    }
}
