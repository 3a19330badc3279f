/*
 * Extends the MainToFight step list with one extra step and keeps two variants of it. The full
 * list is returned for mainAgain 0, and a copy without the first step is returned otherwise.
 */
using System.Collections.Generic;

namespace TeachStep{
	public class Teach_StepMissionToFight:Teach_Step 
	{
		public Teach_StepMissionToFight() 
		{
			currStep=0;
			ListStep=new List<List<SLGTutorialStep>>();
			addData();
		}
		
		protected override void addData() {

			List<SLGTutorialStep> a=new List<SLGTutorialStep>();
			a.AddRange(TeachStepManage.MainToFight());

			SLGTutorialStep s=new SLGTutorialStep();
			s.name="打开选关卡后第二章";
			s.currBefor.Add(2);
			s.setFollow(new UnityEngine.Vector3(45f,-300f,0));
			s.touchSize=new UnityEngine.Vector2(297,211);
			s.mask=false;
			s.end=false;
			a.Add(s);
			// After the Add, the same step object sits both at index 2 and at the end. This needs
			// MainToFight to return at least two steps, or index 2 is out of range.
			a[2]=s;


			List<SLGTutorialStep> last=new List<SLGTutorialStep>();
			// Copies every step but the first. For example, seven steps give indices 1 to 6.
			last.AddRange(a.GetRange(1,a.Count-1));

			ListStep.Add(a);
			ListStep.Add(last);
		}

		public override List<SLGTutorialStep> getData(int mainAgain=0){
			if(mainAgain==0){
				return ListStep[0];
			}else{
				return ListStep[1];
			}
		}
	}
}
