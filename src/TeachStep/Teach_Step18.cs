/*
 * Builds the tutorial for dragging a skill into a slot, as two lists. The full list goes hero
 * button, skill button, then the drag step, which alone has dialog, a sound key and an arrow set
 * through setShowJianTou. The second list holds only the drag step; getData returns it for any
 * nonzero mainAgain and the full list for 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step18 : Teach_Step
    {
        public Teach_Step18()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //拖技能到指定格子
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
            step.delayShow = 0.1f;
            // Same path, delay and size as the skill-button step in Teach_Step17, but without its
            // sound key.
            step.findContTrans = "BaseListFrame/Btn.Skill";
            step.setFollow(new Vector3(108, 425, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(160, 76);//mask的大小
            step.touchSize = new Vector2(160, 76);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "拖动技能到指定框";
            step.setFollow(new Vector3(203, 110, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(111, 117);//mask的大小
            step.touchSize = new Vector2(111, 117);//碰撞区域大小
            step.soundKey = "106003";
            step.setShowJianTou(new Vector2(9, 78), new Vector3(0, 0, 83), new Vector3(28, 28, 22));
            step.message = Language.Get(49509, null, '#');//对话框话语
            step.msgConPos = new Vector2(-63, 217);//对话的位置
            step.mask = false;
            step.end = false;
            information.Add(step);


            List<SLGTutorialStep> info = new List<SLGTutorialStep>();
            // Index Count - 1 is 2, the drag step; it is the only entry of the second list, so
            // that list goes straight to the drag.
            info.Add(information[information.Count - 1]);
            ListStep.Add(information);
            ListStep.Add(info);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            if (mainAgain == 0)
            {
                // mainAgain 0, the default, gives all three steps.
                return ListStep[0];
            }
            else
            {
                return ListStep[1];
            }
        }
    }
}
