/*
 * Builds two step lists. The first is taken from TeachStepManage.MainToNpcTalk and the second
 * holds two steps defined here. getData returns the first for mainAgain 0 and the second for any
 * other value.
 */
using System.Collections.Generic;

namespace TeachStep{
	public class Teach_StepGetMission:Teach_Step 
	{
		public Teach_StepGetMission() 
		{
			currStep=0;
			ListStep=new List<List<SLGTutorialStep>>();
			addData();
		}
		
		protected override void addData() {

			List<SLGTutorialStep> a=new List<SLGTutorialStep>();
			// a is reassigned to the list MainToNpcTalk returns, so the empty list made on the
			// line above is discarded.
			a= TeachStepManage.MainToNpcTalk();

			List<SLGTutorialStep> last=new List<SLGTutorialStep>();
			SLGTutorialStep s=new SLGTutorialStep();
			s.name="打开任务对话框";
			s.currBefor.Add(5);
			s.touchPierced=true;
			s.mask=false;
			s.end=false;
			last.Add(s);
			
			s=new SLGTutorialStep();
			s.name="接受任务";
			s.currBefor.Add(1);
			s.setFollow(new UnityEngine.Vector3(0f,-560f,0));
			s.touchSize=new UnityEngine.Vector2(200,66);
			s.maskSize=new UnityEngine.Vector2(200,66);
			s.touchPierced=false;
			s.mask=false; 
			s.end=false;
			last.Add(s);

			// The add order fixes the indices that getData relies on: index 0 is for mainAgain 0
			// and index 1 for every other value.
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
