/*
 * Defines one sequence of three tutorial steps in a single list. getData ignores mainAgain and
 * always returns that list.
 */
using System.Collections.Generic;

namespace TeachStep{
	public class Teach_StepSkillPoint:Teach_Step 
	{
		public Teach_StepSkillPoint() 
		{
			currStep=0;
			ListStep=new List<List<SLGTutorialStep>>();
			addData();
		}
		
		protected override void addData() {

			List<SLGTutorialStep> a=new List<SLGTutorialStep>();

			SLGTutorialStep s=new SLGTutorialStep();
			s.name="主界面英雄按钮";
			// None of the three steps adds to currBefor, and none sets end to true.
			s.setFollow(new UnityEngine.Vector3(156,-580,0f));
			s.maskSize=new UnityEngine.Vector2(120,120);
			s.touchSize=new UnityEngine.Vector2(120,120);
			s.mask=false;
			s.end=false;
			a.Add(s);

			s=new SLGTutorialStep();
			s.name="技能按钮";
			// This is the only step here that sets delayShow and findContTrans.
			s.delayShow=0.1f;
			s.findContTrans="BaseListFrame/Btn.Skill";
			s.setFollow(new UnityEngine.Vector3(108f,425f,0));
			s.maskSize=new UnityEngine.Vector2(160,76);
			s.touchSize=new UnityEngine.Vector2(160,76);
			s.mask=false;
			s.end=false;
			a.Add(s);

			s=new SLGTutorialStep();
			s.name="学习新技能";
			s.setFollow(new UnityEngine.Vector3(-114f,-226f,0));
			s.maskSize=new UnityEngine.Vector2(122,125);
			s.touchSize=new UnityEngine.Vector2(122,125);
			s.mask=false;
			s.end=false;
			a.Add(s);

			ListStep.Add(a);
		}

		public override List<SLGTutorialStep> getData(int mainAgain=0){
			return ListStep[0];
		}
	}
}
