/*
 * Shows user items as a grid of draggable FarmItemCell cells. Before base setup runs, the prefab
 * cell is told not to block the table view. A seed tip image can be toggled on and off.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarehouseAndSeeds : GridDataListController<User_item> 
{
	[SerializeField]
	private Image seedTip;
	private Transform thisT;

	public string itemType = string.Empty;				//仓库

	protected override void Awake()
	{
		this.itemType = "seeds";
		prefabCell.GetComponent<FarmItemCell> ().setObjNotBlock (tbView.gameObject);
		base.Awake();
		this.thisT = transform;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		FarmItemCell prefab = cell.GetComponent<FarmItemCell>();
		prefab.setFarmFollowObjDrag (true);												//仓库的道具可以拖动
		prefab.setCreate(this.dataList[i]);
	}

	public void setSeedTip (bool _type)
	{
		seedTip.gameObject.SetActive (_type);
	}
}
