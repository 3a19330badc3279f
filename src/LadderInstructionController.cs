/*
 * Hosts the ladder instruction panel as the only cell of a TableView. AfterEnterView instantiates
 * the panel, lets it build itself and stores its resulting height. Only then does it install the
 * table delegates and reload, because the size delegate returns that stored height. The transform
 * delegate hands over the prebuilt panel whenever the table has no recycled cell.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class LadderInstructionController : MonoBehaviour
{
    [SerializeField]
    private TableView view;
    [SerializeField]
    private LadderInstructionCell instanceCell;
    private LadderInstructionCell cell;
    /// <summary>
    /// Panel height read once after setData; it is returned for the single index.
    /// </summary>
    private float CELL_HEIGHT;
    private JsonData data;

    public void AfterEnterView()
    {
        data = UIViewPipeline.Get("LadderInstruction") as JsonData;
        cell = GameObject.Instantiate<LadderInstructionCell>(instanceCell);
        // The panel reads the payload from UIViewPipeline itself, so the argument passed here is
        // not what it displays.
        cell.setData(data);
        CELL_HEIGHT = cell.GetCellHeight();
        updataview();
        view.ReloadData();
    }

    private void updataview()
    {
        view.delegateNumberOfCells = (TableView t) =>
        {
            return 1;
        };

        view.delegateSizeOfIndex = (TableView t, int i) =>
        {
            return CELL_HEIGHT;
        };

        view.delegateTransformOfIndex = (TableView t, int i) =>
        {
            RectTransform trans = t.DequeueReusabelCell(i);
            LadderInstructionCell cell = null;
            if (trans == null)
            {
                // With no recycled cell, the panel built in AfterEnterView is handed over instead
                // of instantiating a new one.
                cell = this.cell;
                trans = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = trans.GetComponent<LadderInstructionCell>();
            }
            return trans;
        };
    }

    public void onClickClose()
    {
        MainController.CloseUI("LadderInstruction", true);
    }
    void OnDestroy()
    {
        data = null;
        if (cell != null)
        {
            GameObject.Destroy(cell);
        }
    }
}
