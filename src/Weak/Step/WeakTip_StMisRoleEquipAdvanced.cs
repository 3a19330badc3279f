/*
 * Builds a seven-step guided tip sequence on the HeroUpgradeMainRole view. It runs from the role
 * button through the equipment tab and strengthen button to a level-10 equipment piece, its
 * material source, and finally the advance button. isCanStep admits the sequence only when no worn
 * equipment already has quality 1 or more and some worn piece at level 10 or above can be risen.
 * findFinger picks the list row to point at, and selectEquipNext judges the equipment the player
 * picks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weak.Step
{
	public class WeakTip_StMisRoleEquipAdvanced : WeakTip_Step
	{
		public WeakTip_StMisRoleEquipAdvanced () : base ()
		{
			
		}
		protected override void addData()
		{
			viewname = "HeroUpgradeMainRole";

			List<WeakTip_Vo> data1 = new List<WeakTip_Vo>();
			WeakTip_Vo temp;
			temp = new WeakTip_Vo();
			temp.name = "打开主角面板";
			temp.isOrderPass = true;		//表示optional  true时可越过
			temp.nextTypes.Add("MainRole");
			temp.findContTrans = "BtnRole_Click";
			data1.Add(temp);

			temp = new WeakTip_Vo();
			temp.name = "装备分页按钮";
            temp.delayShow = 0.1f;
            temp.nextTypes.Add("RoleEquip");
			temp.findContTrans = "BaseListFrame/Btn.Equip";
			data1.Add(temp);

			temp = new WeakTip_Vo();
			temp.name = "装备按钮";
            temp.delayShow = 0.3f;
            temp.nextTypes.Add("RoleStrong");
			temp.findContTrans = "HeroUpEquipMainRole(Clone)/BtnStrengthen";
			data1.Add(temp);

			temp = new WeakTip_Vo();
			temp.name = "选装备";
            temp.delayShow = 0.1f;
			temp.nextTypes.Add("e");
			temp.soundKey = "30007_04";
			// The picked equipment is judged by selectEquipNext, and findFinger supplies the row
			// to point at alongside the cell path.
			temp.nextFunc = selectEquipNext;
			temp.findContTrans = "Cell/EquipMaterialCell(Clone)";
            temp.findContFunc = findFinger;
			data1.Add(temp);

            temp = new WeakTip_Vo();
            temp.name = "材料获取按钮";
            temp.delayShow = 0.2f;
            temp.nextTypes.Add("TipEquipMaterial");
            temp.findContTrans = "EquipRiseStoneCell(Clone)/TransCommonCell";
            temp.msg = Language.Get(49042, null, '#');
            temp.msgPos = new Vector2(12f, -271);
            data1.Add(temp);

            temp = new WeakTip_Vo();
            temp.name = "关闭获取路径按钮";
            temp.delayShow = 0.2f;
            temp.soundKey = "30007_06";
            temp.nextTypes.Add("CloseTipItem");
            temp.nextTypesFilter.Add("TipItemPanel");
            temp.findContTrans = "Frame/TopBg/Btn_Close";
            data1.Add(temp);

			temp = new WeakTip_Vo();
			temp.name = "进阶按钮";
			temp.nextTypes.Add("f");
			temp.findContTrans = "Content/EquipRisePanel/btn";
            temp.msg = Language.Get(49043, null, '#');
            temp.msgPos = new Vector2(16f, -395);
			data1.Add(temp);

			ListStep.Add(data1);
		}

		/// <summary>
		/// Ignores anything that is not a User_equip; reports 1 when DataPort.equip.IsCanRiseEquip
		/// allows rising it, else 2.
		/// </summary>
		void selectEquipNext(object arg1, System.Action<int> arg2)
		{
			if (arg1.GetType() != typeof(User_equip))
			{
				return;
			}
            User_equip data = (arg1 as User_equip);

			if (DataPort.equip.IsCanRiseEquip(data))
			{
				if (arg2 != null)
				{
					arg2(1);
				}
			}
			else
			{
				if (arg2 != null)
				{
					arg2(2);
				}
			}
		}
        /// <summary>
        /// Scans the rows of "Main/EquipsDataList" in child order. It points at the row, not the
        /// inner cell, of the first active CommonCell whose origin data is a User_equip at exactly
        /// level 10 that can be risen. A level-11 piece is passed over even if it can rise. With no
        /// match, action is not called.
        /// </summary>
        void findFinger(System.Action<GameObject> action)
        {
            GameObject gameObj = GameObject.Find("Main/EquipsDataList");
            if (gameObj)
            {
                for (int i = 0; i < gameObj.transform.childCount; i++)
                {
                    Transform transTemp = gameObj.transform.GetChild(i);
                    Transform tranCell = transTemp.FindChild("CommonCell(Clone)");
                    if (tranCell)
                    {
                        CommonCell cell = tranCell.GetComponent<CommonCell>();
                        if (cell && cell.gameObject.activeSelf)
                        {
                            if (cell.Data != null && cell.Data.originData != null && cell.Data.originData.GetType() == typeof(User_equip))
                            {
                                User_equip data = cell.Data.originData as User_equip;
                                if (data.lv == 10 && DataPort.equip.IsCanRiseEquip(data))
                                {
                                    if (action != null)
                                    {
                                        action(transTemp.gameObject);
                                    }
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Returns the single list built by addData, for any mainAgain.
		/// </summary>
		public override List<WeakTip_Vo> getData(int mainAgain=0)
		{
			return ListStep[0];
		}

		//判断是否需要已经通过任务完成很多支线工作
		public override bool isCanStep (Base_openFunc _data=null)
		{
            // Two checks in order. Any worn equipment (position above 0) with quality 1 or more
            // returns false at once, before any rise check. Otherwise it returns true for the
            // first worn piece at level 10 or more that can be risen, else false. For example,
            // worn quality-0 pieces at levels 9 and 10, with the second risable, return true;
            // adding a worn quality-1 piece makes it return false.
            List<User_equip> userEquips = DataPort.equip.GetAllUserEquip();
            //优先提示已有紫装
            for (int i = 0; i < userEquips.Count; i++)
            {
                if (userEquips[i].position > 0 && userEquips[i].BaseEquip.quality >= 1)
                {
                    return false;
                }
            }
            for (int i = 0; i < userEquips.Count; i++)
            {
				if (userEquips[i].position > 0 && userEquips[i].lv>=10
					&&	DataPort.equip.IsCanRiseEquip(userEquips[i]))
                {
                    return true;
                }
            }
            return false;
		}
	}
}
