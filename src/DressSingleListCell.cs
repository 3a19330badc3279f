/*
 * Lays out one suit as up to four part sections, each holding that suit's pieces of that part, and
 * resizes itself to fit them. GetHeightOfCell repeats the same arithmetic statically, so a list
 * can size the cell before it is bound. Piece cells are pooled in lsDressComC and moved under the
 * container for their part.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DressSingleListCell : UIDataController<Base_dress_suit>
{    
    //部位行之间的间距
    const float PART_ROW_SPACE_Y = 8;

    //标题栏高度
    const float CELL_TITLE_H = 70f;
    //部位标题高度
    const float PART_TITLE_H = 40f;
    //单部位行高度
    const float PART_ROW_H = 100f;
    //最后一个部位行离cell底部的距离
    const float CELL_BTM_MARGIN = 20f;

    [SerializeField]
    GameObject prefabDressComCell;
    [SerializeField]
    GameObject[] conParts;
    [SerializeField]
    Transform[] conDressCells;

    List<DressComCell> lsDressComC = new List<DressComCell>();

    public override void UpdateUI()
    {
        base.UpdateUI();
        //根据部位数量布置四行
        //部位行没有数据则隐藏
        int[] countList = new int[4];
        int i = 0;
        foreach (Base_dress d in data.Dresses)
        {
            // d.part is used as a 1-based index into four-slot arrays, so each piece's part must
            // be between 1 and 4.
            countList[d.part - 1]++;

            // Cells are only added, never removed, so extra children are hidden when a smaller
            // suit reuses this cell.
            if (i >= lsDressComC.Count)
            {
                DressComCell c = (Instantiate(prefabDressComCell) as GameObject).GetComponent<DressComCell>();
                lsDressComC.Add(c);
            }
            // Each cell goes under the container for the part of the piece it shows.
            lsDressComC[i].transform.parent = conDressCells[d.part - 1];
            lsDressComC[i].gameObject.SetActive(true);

            lsDressComC[i].Data = d;
            i++;
        }
        for (int k = i; k < lsDressComC.Count; k++)
        {
            lsDressComC[k].gameObject.SetActive(false);
        }

        float spaceY = CELL_TITLE_H;

        //若节点上没有数据则隐藏
        for (int j = 0; j < countList.Length; j++)
        {
            if (countList[j] > 0)
            {
                conParts[j].SetActive(true);
                (conParts[j].transform as RectTransform).SetAnchorPositionY(-spaceY);
                // There are five pieces per row. For example, 7 pieces give ceil(1.4) = 2 rows,
                // which adds 40 + 2*100 + 1*8 = 248 to the running height.
                int rowNum = Mathf.CeilToInt(countList[j] / 5f);
                spaceY += PART_TITLE_H + rowNum * PART_ROW_H + (rowNum - 1) * PART_ROW_SPACE_Y;
            }
            else
            {
                conParts[j].SetActive(false);
            }
        }

        // The total height also sets the cell's RectTransform height, so the constants must match
        // GetHeightOfCell.
        spaceY += CELL_BTM_MARGIN;
        (transform as RectTransform).SetHeight(spaceY);
    }

    /// <summary>
    /// This gives the same result as UpdateUI without touching any objects. For example, 3 pieces
    /// of part 1 and 6 pieces of part 3 give 70 + (40+100) + (40+200+8) + 20 = 478.
    /// </summary>
    public static float GetHeightOfCell(Base_dress_suit suit)
    {
        int[] countList = new int[4];        
        foreach (Base_dress d in suit.Dresses)
        {
            countList[d.part - 1]++;
        }

        float heightBefor = CELL_TITLE_H;
        //若节点上没有数据则隐藏
        for (int j = 0; j < countList.Length; j++)
        {
            if (countList[j] > 0)
            {                
                int rowNum = Mathf.CeilToInt(countList[j] / 5f);
                heightBefor += PART_TITLE_H + rowNum * PART_ROW_H + (rowNum - 1) * PART_ROW_SPACE_Y;                
            }           
        }
        heightBefor += CELL_BTM_MARGIN;
        return heightBefor;
    }    
}
