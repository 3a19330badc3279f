/*
 * Builds a six-step tip sequence. It walks from the hero button to a role and opens the skill
 * panel, then shows an arrow for dragging the list. Next it points at the teach button of the
 * first teachable skill cell, and it ends with an arrow toward equipping the skill. Arrow steps
 * set position, rotation and scale through setArrow. The last step sets end and clickNext 0.
 */
using System;
using System.Collections.Generic;
using Weak;
using Weak.Step;
using UnityEngine;

/// <summary>
/// 引导女神界面--> 点击人物-->点击技能按钮--》拖动列表
///  --》点击技能按钮-->点击装上技能按钮-->箭头闪烁
/// </summary>
namespace Weak.Step
{
	public class WeakTip_StepTeachSkill:WeakTip_Step
	{
		public WeakTip_StepTeachSkill (){}
		
		protected override void addData ()
		{
			List<WeakTip_Vo> data = new List<WeakTip_Vo> ();
			WeakTip_Vo t;
			t = new WeakTip_Vo ();
			t.name = "主界面主角按钮";
			t.findContTrans = "BtnHero"+lastName;
			t.isOrderPass = true;
			t.nextTypes.Add ("Hero");
			t.isMask = false;
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "点击人物";
			// Once Role1 is found, the indicator is offset by (0, 101) from it.
			t.vectFindNameoffset = new Vector2(0,101);
			t.findContTrans="Role1";
			t.delayShow = 0.2f;
			t.nextTypes.Add ("clickHero");;
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "点击技能按钮";
			t.delayShow = 0.1f;
			t.findContTrans="Btn.Skill";
			t.nextTypes.Add ("clickSkillPanel");
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "箭头拖动列表";
			t.delayShow = 0.1f;
			t.nextTypes.Add ("dskillEnd");//拖动技能
			t.setArrow(new Vector2(0,-84),new Vector3(0,0,90),new Vector3(35,35,22));
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "teachSkill";
			t.delayShow = 0.1f;
			t.findContTrans="Btn.Skill";
			t.findContFunc=findObjSkillBtn;
			t.nextTypes.Add ("TskillEnd");//学习技能
			data.Add (t);
			
			t = new WeakTip_Vo ();
			t.name = "箭头引导装上技能";
			t.delayShow = 0;
			t.nextTypes.Add ("dskillEnd");
			t.setArrow(new Vector2(-16,44),new Vector3(0,0,42.5f),new Vector3(40,40,22));
			t.end = true;
			t.msg = Language.Get(49031);
			t.msgPos = new Vector2(0,411);
			t.clickNext = 0; 
			data.Add (t);
			
			ListStep.Add (data);
		}
		
		public override List<WeakTip_Vo> getData (int mainAgain=0)
		{
			return ListStep [0];
		}
		
		/// <summary>
		/// Scans the skill table's cells in child order. The first cell whose isTeach is set passes
		/// its SkillBriefPanel/BtnLongBlue child to the action. Nothing is passed if the table or
		/// such a cell is absent.
		/// </summary>
		void findObjSkillBtn(Action<GameObject> action)
		{
			GameObject tableView =  GameObject.Find("HeroUpSkillMainRole/Content/VerticalTableView/Content");
			if(tableView)
			{
				for(int i = 0; i < tableView.transform.childCount;i++ )
				{
					HeroSkillCell vo = tableView.transform.GetChild(i).GetComponent<HeroSkillCell>();
					if(vo&&vo.isTeach)
					{
						GameObject obj =vo.transform.Find("SkillBriefPanel/BtnLongBlue").gameObject;
						if(action!=null) action(obj);
						return;
					}
				}
			}
		}
	}
}
