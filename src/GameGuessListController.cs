/*
 * Feeds the guess ranking rows to the list view: each visible cell gets the GameGuessListCellVo at
 * its index as its data.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameGuessListController : DataListController<GameGuessListCellVo>
{
    void Start()
    {

    }

    void Update()
    {

    }

    protected override void OnNewCell( RectTransform cell,int i)
    {
        base.OnNewCell(cell,i);
    }

    protected override void OnUpdateCell(RectTransform cell,int i)
    {
        base.OnUpdateCell(cell,i);
        GameGuessListCell newCell = cell.GetComponent<GameGuessListCell>();
        // Assigning Data hands the row's values to the cell for display.
        newCell.Data = dataList[i];
    }
}
