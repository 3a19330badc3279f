/*
 * Builds the arena guide in three WeakTip_Vo steps: the activity-copy icon on the main screen, the
 * arena cell, then the challenge button of one opponent with a localized message. The third step
 * has no fixed target. Its findContFunc, findFing, scans the challenge slots at run time and
 * passes the chosen button back through the callback. getData returns the single list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Weak.Step
{
	/// <summary>
	/// 活动副本 
	/// </summary>
	public class WeakTip_StepLadder : WeakTip_Step
	{
		public WeakTip_StepLadder():base()
		{
		}
		protected override void addData ()
		{
			viewname = "Ladder";
			viewname += ",HeroPet";
			viewname += ",HeroUpgradeMainRole";
			viewname += ",SuperEquip";
			viewname += ",RideDressUp";
			viewname += ",DressUp";
			viewname += ",ActivityYY";
			viewname += ",ChouCardV2";
			var _list = new List<WeakTip_Vo>();
			WeakTip_Vo vo = new WeakTip_Vo();
			vo.name = "主界面活动副本图标";
			vo.isOrderPass = true;
			vo.nextTypes.Add("MainCopyActiv");
			vo.findContTrans = "ActCopy_Click";
			vo.soundKey = "1704_01";
			_list.Add (vo);
			vo = new WeakTip_Vo();
			vo.name = "活动副本竞技场按钮";
			
			vo.nextTypes.Add("LadderPanel");
			vo.nextTypesFilter.Add("ActivLadder");
			vo.findContTrans = "CellResLadder";
			_list.Add(vo);
			
			vo = new WeakTip_Vo();
			vo.name = "竞技场页面";
			vo.delayShow = 0.1f;
			vo.nextTypes.Add("f");
			// The button is chosen at run time by findFing rather than by the "s" path on the next
			// line.
			vo.findContFunc = findFing;
			vo.findContTrans = "s";
			vo.msg = Language.Get(49018);
			vo.msgPos = new Vector2(0,-411);
			_list.Add(vo);
			ListStep.Add(_list);
		}
		/// <summary>
		/// Picks the opponent with the lowest fight value and hands its ButtonChallenge to the
		/// callback. Ties keep the earlier child: with fights 500, 300, 300 the second slot wins.
		/// If any slot has a null Vo, the method returns before choosing, so the callback is not
		/// called. It is also not called when ChallengeGroup is missing or has no children.
		/// </summary>
		private void findFing(Action<GameObject> obj){
			var p = GameObject.Find("Ladder/ChallengeGroup");
			if(p)
			{
				LadderPlayerChallenge act = null;
				LadderPlayerChallenge _vo = null;
				for(int i=0;i<p.transform.childCount;i++){
					_vo = p.transform.GetChild(i).GetComponent<LadderPlayerChallenge>();
					if( _vo.Vo == null ){//null是空格子
						return;
					}
					if(act == null)
					{
						act = _vo;
					}
					else if(act.Vo.fight > _vo.Vo.fight){
						act = _vo;
					}
				}
				if(act)
				{
					var btn = act.transform.Find("ListButton/ButtonChallenge").gameObject;
					if(obj != null)
					{
						obj(btn);
					}
					return;
				}
			}
		}
		public override List<WeakTip_Vo> getData (int mainAgain = 0)
		{
			// Only one list exists, so mainAgain is ignored.
			return ListStep[0];
		}
		
		private void findObjSkillBtn(Action<GameObject> action){
			var go = GameObject.Find("Ladder/ChallengeGroup");
			if(go){
				var cell = go.transform.GetChild(0).GetComponent<LadderPlayerChallenge>();
				if(cell){
					var sbar = cell.transform.Find("ListButton/ButtonChallenge").gameObject;
					if(action != null){
						action(sbar);
					}
					return;
				}
			}
		}
	}
}
