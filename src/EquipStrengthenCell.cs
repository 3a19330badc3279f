/*
 * Shows one row of the strengthen-master list: the equipment icon, its level against the shared
 * target level minLv, and a progress bar. Clicking the icon closes "EquipMaster" and opens
 * strengthening for that equipment's type.
 */
using UnityEngine;
using UnityEngine.UI;

	public class EquipStrengthenCell : UIViewController<EquipStrengthenCellVo>
	{
		private CommonCell cell;

		[SerializeField]
		private Transform cellTransform;

		[SerializeField]
		private Text txt_level;

		[SerializeField]
		private  UISliderController slider;
		
		public override void UpdateUI()
		{
			base.UpdateUI();

			// The CommonCell is created once and then only given new data, so reused rows keep a
			// single icon.
			if (cell == null)
			{
				var cellData = new CommonCellData(Data.uEquip);
				cell = CommonCell.Create(cellTransform, cellData);
			}
			else
			{
				cell.Data = new CommonCellData(Data.uEquip);
			}

		
			cell.onPointerClick = onCellPointerClick;
			var nextLv = GetNextLv(Data.uEquip.lv, Data.minLv);
            txt_level.text = Language.Get(12068, new string[]{Data.uEquip.lv.ToString(),nextLv.ToString()});
			
			// The fill is the level divided by the target, capped at 1; for example, lv 15 with
			// minLv 20 gives 0.75.
			var sliderVal = 1f * Data.uEquip.lv / nextLv;
            slider.fillAmount = sliderVal > 1 ? 1 : sliderVal;


				
		}

		void onCellPointerClick(CommonCell obj)
		{
            MainController.CloseUI("EquipMaster", true);
		    if (HeroEquipController.instance != null)
		    {
                HeroEquipController.instance.OpenStrengthenUI(Data.uEquip.BaseEquip.type);
            }
		}

		private int GetNextLv(int lv, int currentMinLv)
		{
            return currentMinLv;
		}

		private void OnDestroy()
		{
			if (cell != null)
			{
				cell.Clear();
			}
		}
	}
