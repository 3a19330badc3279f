/*
 * Lays out a three-step path that opens the skill screen: hero button, skill button, then the
 * learn-new-skill slot. All steps keep mask and end false and none has dialog. Only one list is
 * built, so getData returns it for any mainAgain.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step17 : Teach_Step
    {
        public Teach_Step17()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //打开技能界面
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
            // Found by BaseListFrame/Btn.Skill after 0.1 seconds, and the only step in this file
            // that sets a sound key.
            step.delayShow = 0.1f;
            step.findContTrans = "BaseListFrame/Btn.Skill";
            step.setFollow(new Vector3(108, 425, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(160, 76);//mask的大小
            step.touchSize = new Vector2(160, 76);//碰撞区域大小
            step.soundKey = "105002";
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "学习新技能";
            // Offset (204, 110) with a 122x125 area; Teach_Step18 targets nearly the same spot at
            // (203, 110) with 111x117.
            step.setFollow(new Vector3(204, 110, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(122, 125);//mask的大小
            step.touchSize = new Vector2(122, 125);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            ListStep.Add(information);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
