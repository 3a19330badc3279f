/*
 * Fills one rank award section. It sets the title and keeps one child award cell per award row:
 * existing children are reused by position, extras are created from the prefab, and surplus ones
 * are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankListAwardInfoCell : UIDataController<RankListAwardInfoCellVo>
{
    [SerializeField]
    private Text txt_title;

    [SerializeField]
    private GameObject prefCell;

    private List<RankListAwardInfoAwardCell> cells;

    [SerializeField]
    private Transform container;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        txt_title.text = this.Data.GetTitle();

        if (this.cells == null)
        {
            this.cells = new List<RankListAwardInfoAwardCell>();
        }

        // Each award gets a new view object, so reused children are redrawn with current data.
        List<Base_newrank_award> list = this.Data.ListAwards;
        for (int i = 0; i < list.Count; i++)
        {
            RankListAwardInfoAwardCell c = null;
            if (i < this.cells.Count)
            {
                c = this.cells[i];
            }
            else
            {
                GameObject go = Object.Instantiate(prefCell) as GameObject;
                c = go.GetComponent<RankListAwardInfoAwardCell>();
                // Passing false keeps the prefab's local layout rather than its world position.
                c.transform.SetParent(this.container, false);
                this.cells.Add(c);
            }

            RankListAwardInfoAwardCellVo vo = new RankListAwardInfoAwardCellVo();
            vo.baseData = list[i];
            c.Data = vo;
        }

        // Cells beyond the award count are destroyed and removed from the list; e.g. 5 cells and 3
        // awards destroy cells 3 and 4 and remove two entries.
        int element_Count = this.cells.Count - list.Count;
        if (element_Count > 0)
        {
            int count = list.Count;
            for (element_Count = count; element_Count < this.cells.Count; element_Count++)
            {
                var c = this.cells[element_Count];
                Destroy(c.gameObject);
            }

            this.cells.RemoveRange(count, this.cells.Count - count);
        }
    }
}
