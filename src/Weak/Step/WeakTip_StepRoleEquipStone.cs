/*
 * Builds a five-step tip sequence: the main role button, the equipment tab, the gem button, a gem
 * cell chosen at runtime by findStone, then the inset button. The fourth step sets findContTrans
 * to "f" and supplies findContFunc to locate its target. isCanStep withholds the guide once any
 * equipped item already holds a gem.
 */
using System;
using System.Collections.Generic;
using Weak;
using Weak.Step;
using UnityEngine;
using SimpleSQL;

/// <summary>
/// 引导女神界面--> 功能按钮-->打开主角界面-->装备-->宝石-->宝石镶嵌
/// </summary>
namespace Weak.Step
{
	public class WeakTip_StepRoleEquipStone:WeakTip_Step
	{
		public WeakTip_StepRoleEquipStone (){}
		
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
			t.name = "宝石按钮";
			t.delayShow = 0.3f;
			t.soundKey = "2106_03";
			t.nextTypes.Add ("RoleStone");
			t.findContTrans="HeroUpEquipMainRole(Clone)/BtnStone";
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "宝石界面";
			t.delayShow = 0.1f;
			t.nextTypes.Add ("OpenPutStone");
			t.findContTrans="f";
			t.findContFunc=findStone;
			t.msg = Language.Get(49028);
			t.msgPos = new Vector2(0,-248);
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "镶嵌按钮";
			t.delayShow = 0.2f;
			t.nextTypes.Add ("f");
			t.soundKey = "2106_05";
			t.findContTrans="ButtonContainer/镶嵌";
			data.Add (t);
			
			ListStep.Add (data);
		}

		/// <summary>
		/// Picks the top-left cell of the gem bag and passes it to the callback. It first takes the
		/// row with the greatest anchored y; for example, rows at y -100 and -20 give the row at
		/// -20. Within that row it takes the child with the smallest anchored x. If the bag, a row
		/// or a cell is missing, the callback is not called.
		/// </summary>
		void findStone(Action<GameObject> obj)
		{
			GameObject tableView =  GameObject.Find("StoneBag/tableView/Content");
			if(tableView)
			{
				RectTransform ui = null;
				RectTransform tem = null;
				for (int i = 0; i < tableView.transform.childCount; i++)
				{
					tem = tableView.transform.GetChild(i) as RectTransform;
					if(ui == null)
					{
						ui = tem;
					}
					else if(ui.anchoredPosition.y < (tem.anchoredPosition.y))
					{
						ui = tem;
					}
				}
				if(ui == null)
				{
					return;
				}
				RectTransform target = null;
				RectTransform tem2 = null;
				for (int j = 0; j < ui.transform.childCount; j++)
				{
					tem2 = ui.transform.GetChild(j) as RectTransform;
					if(target == null)
					{
						target = tem2;
					}
					else if(target.anchoredPosition.x > (tem2.anchoredPosition.x))
					{
						target = tem2;
					}
				}
				if(target == null)
				{
					return;
				}
				obj(target.gameObject);
			}
		}

		// 打开挖矿界面时候，关闭任务页面
		void gotoDig ()
		{
			MainController.OpenUI("CopyActiv_dig",null);
			MissionListController.closeOtherPanel();
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}
		
		public override bool isCanStep (Base_openFunc _data=null)
		{
			// Any equipped item with GetGemNum above zero makes the step unavailable.
			List<User_equip> equipData = DataPort.equip.GetAllUserEquip().FindAll(d => d.position>0 &&d.GetGemNum()>0);//存在有宝石的装备
			if(equipData.Count>0) return false;
			return true;
		}
	}
}
