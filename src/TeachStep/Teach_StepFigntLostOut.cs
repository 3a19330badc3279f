/*
 * Defines one fixed tutorial sequence of six SLGTutorialStep entries and stores it as the only
 * list in ListStep. The constructor resets currStep and allocates ListStep before it calls
 * addData, because addData appends to ListStep and would fail on a null list.
 */
using System.Collections.Generic;

namespace TeachStep{
	public class Teach_StepFigntLostOut:Teach_Step 
	{
		public Teach_StepFigntLostOut() 
		{
			currStep=0;
			ListStep=new List<List<SLGTutorialStep>>();
			addData();
		}

		protected override void addData() 
		{
			List<SLGTutorialStep> a=new List<SLGTutorialStep>();
			SLGTutorialStep s=new SLGTutorialStep();
			s.name="中间按钮";
			s.currBefor.Add(0);
			s.setFollow(new UnityEngine.Vector3(-2.8f,-565f,0));
			s.maskSize=new UnityEngine.Vector2(100,100);
			s.touchSize=new UnityEngine.Vector2(144,128);
			s.mask=false;
			s.end=false;
			a.Add(s);

			// Unlike its neighbours, this step sets no name, follow position or sizes, so it keeps
			// SLGTutorialStep's defaults apart from currBefor 0.
			s=new SLGTutorialStep();
			s.currBefor.Add(0);
			s.mask=false;
			s.end=false;
			a.Add(s);

			s=new SLGTutorialStep();
			s.name="打开选关卡后";
			s.currBefor.Add(2);
			s.setFollow(new UnityEngine.Vector3(-258f,-328f,0));
			s.touchSize=new UnityEngine.Vector2(262,241);
			s.mask=false;
			s.end=false;
			a.Add(s);

			s=new SLGTutorialStep();
			s.name="列表选关";
			s.currBefor.Add(3);
			s.setFollow(new UnityEngine.Vector3(0,226,0));
			s.touchSize=new UnityEngine.Vector2(617,162);
			s.maskSize=new UnityEngine.Vector2(617,162);
			s.mask=false;
			s.end=false;
			a.Add(s);

			s=new SLGTutorialStep();
			s.mask=false;
			s.end=false;
			a.Add(s);

			s=new SLGTutorialStep();
			s.name="进入战斗按钮";
			s.currBefor.Add(4);
			s.setFollow(new UnityEngine.Vector3(173,-464,0));
			s.touchSize=new UnityEngine.Vector2(204,75);
			s.maskSize=new UnityEngine.Vector2(204,75);
			s.mask=false;
			// Of the six steps, only this last one sets end to true.
			s.end=true;
			a.Add(s);
			// The list is added once, so ListStep.Count is 1 and both branches of getData resolve
			// to index 0.
			ListStep.Add(a);
		}

		/// <summary>
		/// ListStep holds a single list, so any nonzero mainAgain returns the last list, ListStep[0].
		/// </summary>
		public override List<SLGTutorialStep> getData(int mainAgain=0){
			if(mainAgain==0){
				return ListStep[0];
			}else{
				return ListStep[ListStep.Count-1];
			}
		}
	}
}
