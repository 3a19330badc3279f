/*
 * Row variant for day-based rewards: after the base row is filled, one CommonCell is built for
 * each prize in the comma-separated prize string, placed under the fixed slot transforms in order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ActivityYYPanelDayCell : ActivityYYPanelSumCell {
	[SerializeField] private RectTransform[] commonCellTrans;//奖励对象列表

	private List<CommonCell> listCells = new List<CommonCell>();//奖励对象列表
    //设置活动内容
    public override void SetContent(ActivityYYSumData _activityYYSumData) {
		base.SetContent(_activityYYSumData);//设置活动内容
		SetAwardLists();//设置活动奖励
	}

    //设置活动奖励
	private void SetAwardLists() {
		
        //清空列表
		listCells.ForEach(d => d.Clear());
		listCells.Clear();

		string[] lis = activityYYSumData.prizeStr.ToArray(',', true, true);
		// Only as many prizes as there are slots are shown; e.g. 5 slots and 3 prizes fill the
		// first 3 and leave 2 empty, while extra prizes beyond the slots are dropped.
		for (int i = 0; i < commonCellTrans.Length; i++) {
			if (i < lis.Length) {//给空物体－》奖励item对应列表添加子对象
                CommonCellData cellD = new CommonCellData(lis[i]);
				//通过空物体添加奖励对象模板
				var cCell = CommonCell.Create(commonCellTrans[i], cellD);
				listCells.Add(cCell);
			}

		}
	}
}
