/*
 * Defines the step sets that TeachStepManage can return for a tutorial stage. Each subclass builds
 * one or more alternative lists of SLGTutorialStep in its constructor through addData, and getData
 * picks a list by its mainAgain argument. Teach passes its leftover step index as mainAgain, so a
 * nonzero value selects the list meant for a reload after an earlier list has finished. Three of
 * the sets are built from the shared TeachStepManage builders, either trimmed or copied.
 */
using System.Collections.Generic;
using UnityEngine;

//教学步骤
namespace TeachStep
{
    public class Teach_Step
    {
        //当前步骤
        public int currStep = 0;
        public Teach_Step()
        { }
        /// <summary>
        /// Alternative step lists, indexed by the choice getData makes.
        /// </summary>
        protected List<List<SLGTutorialStep>> ListStep;
        protected virtual void addData()
        {

        }
        public virtual List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return null;
        }
    }
    public class Teach_Step1 : Teach_Step
    {
        public Teach_Step1()
        {
            this.currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            this.addData();
        }
        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToNpcTalk());
            // Drops the opening middle-button step, leaving three steps that start at the
            // travelling step.
            ListStep[0].RemoveAt(0);
        }
        /// <summary>
        /// Ignores mainAgain, so a reload replays the same list.
        /// </summary>
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
    public class Teach_Step11 : Teach_Step
    {
        public Teach_Step11()
        {
            this.currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> mian = new List<SLGTutorialStep>();
            var data = TeachStepManage.MainToNpcTalk();
            // Copies all four MainToNpcTalk steps into a new list.
            mian.AddRange(data);
            ListStep.Add(mian);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
    public class Teach_Step12 : Teach_Step
    {
        public Teach_Step12()
        {
            this.currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> main = new List<SLGTutorialStep>();
            var data = TeachStepManage.MainToFight();
            main.AddRange(data);
            List<SLGTutorialStep> listss2 = new List<SLGTutorialStep>();
            // The second list holds the same step objects minus the first middle-button step. Of
            // the six steps, a reload with nonzero mainAgain therefore gets five.
            listss2.AddRange(main.GetRange(1, main.Count - 1));
            ListStep.Add(main);
            ListStep.Add(listss2);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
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
    public class Teach_ChangeScene : Teach_Step
    {
        public Teach_ChangeScene()
        {
            this.currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            this.addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> mian = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            // In the second scene with its flag set, two plain steps replace the middle-button
            // step. Either way the second step is marked end, so the overlay hides before the
            // shared accept step, which waits for code 1.
            if (ControllerScene.curSceneType == "scene_2" && DORVILIO.Walk.LocalRoleCreater.isActiveSceneTwo)
            {
                step = new SLGTutorialStep();
                step.name = "前往过程";
                step.mask = false;
                step.end = false;
                mian.Add(step);

                step = new SLGTutorialStep();
                step.name = "前往过程";
                step.mask = false;
                step.end = true;
                mian.Add(step);
            }

            else
            {

                step.name = "中间按钮";
                step.setFollow(new Vector3(-2.8f, -565, 0));
                step.maskSize = new Vector2(100, 100);
                step.touchSize = new Vector2(144, 128);
                step.mask = false;
                step.end = false;
                mian.Add(step);

                step = new SLGTutorialStep();
                step.name = "前往过程";
                step.mask = false;
                step.end = true;
                mian.Add(step);
            }
            step = new SLGTutorialStep();
            step.name = "接受任务";
            step.currBefor.Add(1);
            step.setFollow(new Vector3(0, -560, 0));
            step.touchSize = new Vector2(200, 66);
            step.maskSize = new Vector2(200, 66);
            step.touchPierced = false;
            step.mask = false;
            step.end = false;
            mian.Add(step);

            ListStep.Add(mian);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
    public class Teach_ChangeName : Teach_Step
    {
        public Teach_ChangeName()
        {
            this.currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            this.addData();
        }
        protected override void addData()
        {
            List<SLGTutorialStep> mian = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            step.name = "点击中间按钮";
            step.currBefor.Add(0);
            step.setFollow(new Vector3(-2.8f, -565, 0));
            step.maskSize = new Vector2(100, 100);
            step.touchSize = new Vector2(144, 128);
            step.mask = false;
            step.end = false;
            mian.Add(step);

            step = new SLGTutorialStep();
            step.name = "前往过程";
            step.currBefor.Add(0);
            step.mask = false;
            step.end = false;
            mian.Add(step);

            step = new SLGTutorialStep();
            step.name = "打开任务对话框";
            step.currBefor.Add(5);
            step.touchPierced = true;
            step.mask = false;
            step.end = false;
            mian.Add(step);

            ListStep.Add(mian);

            // Alternative list. It reuses the first step object of the main list, then adds one
            // new pierced step at two positions, so both indices share its settings and accept any
            // nextType.
            List<SLGTutorialStep> step2 = new List<SLGTutorialStep>();
            step2.Add(mian[0]);
            step = new SLGTutorialStep();
            step.name = "打开任务对话框";
            step.touchPierced = true;
            step.mask = false;
            step.end = false;
            step2.Add(step);
            step2.Add(step);
            ListStep.Add(step2);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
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
}
