/*
 * Sets up the weapon-equipping tutorial as two alternative step lists. The full list walks the
 * hero button, the equipment button and the weapon slot; a second list holds just the weapon-slot
 * step. getData picks between them with mainAgain, so a caller can get only the last target
 * instead of the whole path.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step15 : Teach_Step
    {
        public Teach_Step15()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //穿武器界面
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
            step.delayShow = 0.1f;
            step.findContTrans = "BaseListFrame/Btn.Equip";
            step.setFollow(new Vector3(-55, 422, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(160, 76);//mask的大小
            step.touchSize = new Vector2(160, 76);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            // Same sizes as the clothing step of Teach_Step14 but offset to x 231, with dialog and
            // no sound key.
            step.name = "武器按钮";
            step.setFollow(new Vector3(231, -6, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(122, 124);//mask的大小
            step.touchSize = new Vector2(122, 124);//碰撞区域大小
            step.message = Language.Get(49504, null, '#');//对话框话语
            step.msgConPos = new Vector2(0, 164);//对话的位置
            step.mask = false;
            step.end = false;
            information.Add(step);

            List<SLGTutorialStep> info = new List<SLGTutorialStep>();
            // information.Count - 1 is 2 here, so info gets the weapon-button step; if more steps
            // are appended above, info takes whichever is last.
            info.Add(information[information.Count - 1]);
            ListStep.Add(information);
            ListStep.Add(info);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            // 0 is the default and gives the full three-step list; any other value, negative
            // included, gives the one-step list.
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
