/*
 * Holds four tutorial classes built the same way: the constructor resets currStep, creates
 * ListStep and calls addData. Teach_Step4 and Teach_Step5 both just wrap
 * TeachStepManage.MainToNpcTalk in one list. Teach_Step4_Close keeps that list for mainAgain 0 and
 * otherwise returns the same steps preceded by a close-button step. Teach_Step6 hand-builds a
 * five-step summon sequence gated by currBefor values 7 to 10.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step4 : Teach_Step
    {
        public Teach_Step4()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //主界面到对话框点击
        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToNpcTalk());
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
    //通用的主界面到对话点击最后点关闭
    public class Teach_Step4_Close : Teach_Step
    {
        public Teach_Step4_Close()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //主界面到对话框点击
        protected override void addData()
        {
            // The same list object is stored as ListStep[0] and its entries are copied into the
            // longer list below, so later changes to information would show in ListStep[0] but not
            // in the copy.
            List<SLGTutorialStep> information = TeachStepManage.MainToNpcTalk();
            ListStep.Add(information);
            List<SLGTutorialStep> list = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            step.name = "关闭按钮";
            // The close button comes first, so the second list is one step longer: if
            // MainToNpcTalk returns n steps, getData(1) yields n + 1.
            step.setFollow(new Vector3(278.6f,454, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(74,92);//mask的大小
            step.touchSize = new Vector2(74, 92);//碰撞区域大小
            step.mask = false;
            step.end = false;
            list.Add(step);
            list.AddRange(information);
            ListStep.Add(list);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            // 0 gives the plain MainToNpcTalk steps; any other value gives the list that starts
            // with the close-button step.
            if (mainAgain == 0)
            {
                return ListStep[0];
            }
            else
            {
                return ListStep[1];
            }
        }
    }
    /// <summary>
    /// Builds the same data as Teach_Step4 and returns it for any mainAgain.
    /// </summary>
    public class Teach_Step5 : Teach_Step
    {
        public Teach_Step5()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //主界面到对话框点击
        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToNpcTalk());
        }
        public override List<SLGTutorialStep>  getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
    public class Teach_Step6 : Teach_Step
    {
        public Teach_Step6()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //主界面到对话框点击
        protected override void addData()
        {

            List<SLGTutorialStep> information = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            step.name = "主界面召唤按钮";
			// currBefor values run 7 and 8 on the first two steps, then 9 and 10 on the last two;
			// the third step has none.
			step.currBefor.Add (7);
            step.setFollow(new Vector3(133, 446, 0));    //相对于三娘子停留的坐标
            // The only step in this class tied to a named transform, Card_Click, and the only one
            // with a sound key.
            step.findContTrans = "Card_Click";
			step.soundKey = "132001";
            step.maskSize = new Vector2(103, 95);//mask的大小
            step.touchSize = new Vector2(103, 95);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (8);
            step.delayShow = 0.1f;
            step.name = "抽英雄按钮";
            step.setFollow(new Vector3(-185, -380, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(299, 133);//mask的大小
            step.touchSize = new Vector2(299, 133);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            // A blank step between the draw button and the return button, with no name, position,
            // size or currBefor, only the two false flags.
            step = new SLGTutorialStep();
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (9);
            step.name = "返回";
            step.setFollow(new Vector3(-170, -471, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(272, 109);//mask的大小
            step.touchSize = new Vector2(272, 109);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (10);
            step.name = "关闭抽卡";
            step.setFollow(new Vector3(306, 498, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(123, 115);//mask的大小
            step.touchSize = new Vector2(123, 115);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);


            ListStep.Add(information);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            // Only one list exists, so mainAgain is ignored.
            return ListStep[0];
        }
    }
}
