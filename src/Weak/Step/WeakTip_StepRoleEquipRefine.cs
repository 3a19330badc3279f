/*
 * Builds a four-step tip sequence from the main role button through the equipment tab and the
 * refine button to the one-key refine button. Each later step has its own show delay. isCanStep
 * withholds the sequence once any equipped item has been refined.
 */
using System.Collections.Generic;
using Weak;
using Weak.Step;
using UnityEngine;
using SimpleSQL;

/// <summary>
/// 引导女神界面--> 功能按钮-->打开主角界面-->装备-->精炼-->精炼装备
/// </summary>
namespace Weak.Step
{
	public class WeakTip_StepRoleEquipRefine:WeakTip_Step
	{
		public WeakTip_StepRoleEquipRefine (){}
		
		protected override void addData ()
		{
			viewname = "HeroUpgradeMainRole";
			List<WeakTip_Vo> data = new List<WeakTip_Vo> ();
			WeakTip_Vo t;
			t = new WeakTip_Vo ();
			t.name = "打开主角面板";
			t.isOrderPass = true;
			t.nextTypes.Add ("MainRole");
			t.findContTrans="BtnRole_Click";
			data.Add (t);

			t = new WeakTip_Vo ();
			t.name = "装备分页按钮";
			t.delayShow = 0.1f;
			t.nextTypes.Add ("RoleEquip");
			t.findContTrans="BaseListFrame/Btn.Equip";
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "精炼按钮";
			t.delayShow = 0.3f;
			t.soundKey = "2105_03";
			t.nextTypes.Add ("RoleRefine");
			t.findContTrans="HeroUpEquipMainRole(Clone)/BtnRefine";
			data.Add (t);

			t = new WeakTip_Vo ();
			t.name = "一件注入精炼";
			t.delayShow = 0.1f;
			t.nextTypes.Add ("f");
			t.nextTypesFilter.Add ("equipSelect");
			t.findContTrans="ContentHas/BtnOneKey";
			t.msg = Language.Get(49027);
			t.soundKey = "2105_04";
			t.msgPos = new Vector2(0,-481);
			data.Add (t);
	
			ListStep.Add (data);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}

		public override bool isCanStep (Base_openFunc _data=null)
		{
			// An equip counts as equipped and refined when position and rank are both above zero.
			// One such item is enough to return false.
			User_equip ql = DataPort.equip.GetAllUserEquip().Find(d => d.position>0 && d.rank>0);//存在已经精炼的装备
			if(ql!=null) return false;

			return true;
		}
	}
}
