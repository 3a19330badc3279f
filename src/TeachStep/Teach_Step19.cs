/*
 * Builds the skill-upgrade tutorial as four steps: hero button, skill button, a large area over
 * the skill list, and the upgrade button, none masked or ending the tutorial and none carrying
 * dialog. A second list keeps only the upgrade step. getData returns the full list for mainAgain 0
 * and the one-step list otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step19 : Teach_Step
    {
        public Teach_Step19()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //升级技能
        protected override void addData()
        {
            List<SLGTutorialStep> information = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            step.name = "主界面英雄按钮";
            step.setFollow(new Vector3(156, -580, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(120, 120);//mask的大小
            step.touchSize = new Vector2(120, 120);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "技能按钮";
            // Unlike the skill-button step in Teach_Step17 and Teach_Step18, this one sets no
            // delayShow and no findContTrans; only its offset and sizes are given.
            step.setFollow(new Vector3(108, 425, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(160, 76);//mask的大小
            step.touchSize = new Vector2(160, 76);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "滑动技能列表";
            step.setFollow(new Vector3(-17, -40, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(273, 469);//mask的大小
            step.touchSize = new Vector2(273, 469);//碰撞区域大小
            // The step covers the skill list with a 273x469 area, the largest in this file, and
            // adds an arrow through setShowJianTou.
            step.setShowJianTou(new Vector2(0, -43), new Vector3(0, 0, 90), new Vector3(30, 30, 22));
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "升级技能";
            step.setFollow(new Vector3(220, -159, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(160, 70);//mask的大小
            step.touchSize = new Vector2(160, 70);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);


            List<SLGTutorialStep> info = new List<SLGTutorialStep>();
            // Count - 1 is 3 here, the upgrade step, so the short list starts directly at the
            // upgrade button.
            info.Add(information[information.Count - 1]);
            ListStep.Add(information);
            ListStep.Add(info);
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
