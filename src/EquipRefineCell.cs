/*
 * Shows one equipment in the refine master list, with its current rank measured against the target
 * rank held in the VO. Clicking it jumps to that equipment's refine view. The CommonCell is
 * created on the first update and reused after that.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EquipRefineCell : UIViewController<EquipRefineCellVo>
{
	CommonCell cell;

	[SerializeField]
	Transform cellTransform;

	[SerializeField]
	Text txt_level;

	[SerializeField]
	UISliderController slider;

	public override void UpdateUI()
	{
		base.UpdateUI();

		if (cell == null)
		{
			CommonCellData ccd = new CommonCellData(Data.uEquip);
			cell = CommonCell.Create(cellTransform, ccd);
		}
		else
		{
			cell.Data = new CommonCellData(Data.uEquip);
		}
		cell.onPointerClick = onCellPointerClick;

		int nextLv = GetNextLv(Data.uEquip.rank, Data.minLv);
		txt_level.text = Language.Get(12056, Data.uEquip.rank.ToString(), nextLv.ToString());
		// The fill is rank over target, capped at 1: rank 15 with a target of 20 gives 0.75.
		float fValue = (1f * Data.uEquip.rank) / nextLv;
		slider.fillAmount = fValue > 1 ? 1 : fValue;
	}

	private void onCellPointerClick(CommonCell obj)
	{
		//打开装备UI轮播图 跳转到当前cell对应的装备
		MainController.CloseUI("EquipMaster", true);

		if (HeroEquipController.instance != null)
		{
			// The equipment type selects which refine view is opened.
			HeroEquipController.instance.OpenRefinethenUI(Data.uEquip.BaseEquip.type);
		}
	}

	private int GetNextLv(int lv, int currentMinLv)
	{
		return currentMinLv;
	}

	void OnDestroy()
	{
        if (cell != null)
        {
            cell.Clear();
        }
        

	}
}

public class EquipRefineCellVo
{
	public User_equip uEquip;
	/// <summary>
	/// 当前可精炼到的最大等
	/// </summary>
	public int minLv;

	public void Clear()
	{
		this.uEquip = null;
	}
}
