/*
 * Shows the rank award info screen as a table of three sections. Awake plugs this class into the
 * TableView's count, size and cell delegates. OnBeforeShow builds section view objects for types 0
 * to 2, sets the refresh time text and reloads the table, which then calls the delegates for each
 * section.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankListAwardInfoController : UIViewController
{
    [SerializeField]
    private TableView tableView;

    [SerializeField]
    private GameObject pref;

    private List<RankListAwardInfoCellVo> listViewVo;

    protected override void Awake()
    {
        base.Awake();
        this.tableView.delegateNumberOfCells = new TableView.NumberOfCells(this.DelegateSetSectionCount);
        this.tableView.delegateSizeOfIndex = new TableView.SizeOfIndex(this.DelegateSizeOfIndex);
        this.tableView.delegateTransformOfIndex = new TableView.TransformOfIndex(this.DelegateCellForRowAtIndex);
    }

    //刷新时间
    [SerializeField]
    private Text txt_time;

    // Use this for initialization
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {

    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        List<Base_newrank_award> list = Singleton.Instance.DBH.SelectDB<Base_newrank_award>("base_newrank_award", "", "");

        // New view objects are made on each show, so award rows are read from the database again
        // when first laid out.
        this.listViewVo = new List<RankListAwardInfoCellVo>();
        for (int i = 0; i < 3; i++)
        {
            RankListAwardInfoCellVo data = new RankListAwardInfoCellVo();
            data.type = i;
            this.listViewVo.Add(data);
        }
        // The refresh time comes from game config, 0 when the key is missing, and is formatted by
        // Func.dateFormat.
        int utc = DataPort.gameConfig.GetIntValue("rankListRefreshTime", 0);
        this.txt_time.text = Language.Get(48089, new string[] { Func.dateFormat("xx:xx:xx", utc) }, '#');
        this.tableView.ReloadData();
    }

    public void OnBtnClickClose()
    {
        MainController.CloseUI("RankListAwardInfo");
    }

    private int DelegateSetSectionCount(TableView t)
    {
        return this.listViewVo.Count;
    }

    private float DelegateSizeOfIndex(TableView t, int i)
    {
        return this.listViewVo[i].GetHeight();
    }

    private RectTransform DelegateCellForRowAtIndex(TableView t, int i)
    {
        // A reused cell keeps its controller; otherwise a new one is created from the prefab.
        RectTransform cell = t.DequeueReusabelCell(i);
        RankListAwardInfoCell cellController = null;

        if (cell == null)
        {
            cell = ((GameObject)Instantiate(this.pref)).GetComponent<RectTransform>();
            cellController = cell.gameObject.GetComponent<RankListAwardInfoCell>();
        }
        else
        {
            cellController = cell.gameObject.GetComponent<RankListAwardInfoCell>();
        }

        // The height is set from the same GetHeight that DelegateSizeOfIndex reports, so cell and
        // table agree.
        cellController.rectTransform().SetHeight(this.listViewVo[i].GetHeight());
        cellController.Data = this.listViewVo[i];

        return cell;
    }

}
