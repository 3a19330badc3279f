/*
 * Defines a three-step tutorial path from the main screen's hero button, through the equipment
 * button, to a clothing slot. Every step leaves mask and end false, and only the last one carries
 * dialog text and a sound key. addData fills a single list, so getData returns ListStep[0]
 * whatever mainAgain is.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step14 : Teach_Step
    {
        public Teach_Step14()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //穿装备第一布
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
            step.name = "装备按钮";
            // This step is shown 0.1 seconds late and is tied to the transform path
            // BaseListFrame/Btn.Equip, while the other two steps set only their setFollow offset
            // and sizes.
            step.delayShow = 0.1f;
            step.findContTrans = "BaseListFrame/Btn.Equip";
            step.setFollow(new Vector3(-55, 422, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(160, 76);//mask的大小
            step.touchSize = new Vector2(160, 76);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "衣服按钮";
            step.setFollow(new Vector3(95, -3, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(122, 124);//mask的大小
            step.touchSize = new Vector2(122, 124);//碰撞区域大小
            // Only this final step carries dialog and a sound key, so the player gets text only
            // once the clothing slot is the target.
            step.message = Language.Get(49503, null, '#');//对话框话语
            step.soundKey = "113003";
            step.msgConPos = new Vector2(0, 164);//对话的位置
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
