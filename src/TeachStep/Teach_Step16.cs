/*
 * Describes the enhancement tutorial: hero button, equipment button, weapon slot, the enhance tab,
 * two material slots and the enhance button, seven steps in all, none masked and none ending the
 * tutorial. addData stores that list and a shorter variant, and getData returns the full one for
 * mainAgain 0 and the variant otherwise. The variant drops the first step and swaps its new first
 * entry for a blank step gated on currBefor 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step16 : Teach_Step
    {
        public Teach_Step16()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //点强化界面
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
            // Located by the path BaseListFrame/Btn.Equip after a 0.1 second delay; these two
            // values are the same in Teach_Step14, 15 and 16.
            step.delayShow = 0.1f;
            step.findContTrans = "BaseListFrame/Btn.Equip";
            step.setFollow(new Vector3(-55, 422, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(160, 76);//mask的大小
            step.touchSize = new Vector2(160, 76);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "武器按钮";
            step.setFollow(new Vector3(89, -6f, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(122, 124);//mask的大小
            step.touchSize = new Vector2(122, 124);//碰撞区域大小
            step.soundKey = "125003";
            step.message = Language.Get(49505, null, '#');//对话框话语
            step.msgConPos = new Vector2(0, 164);//对话的位置
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "强化分页按钮";
            step.setFollow(new Vector3(-223, -386, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(206, 72);//mask的大小
            step.touchSize = new Vector2(206, 72);//碰撞区域大小
            step.message = Language.Get(49506, null, '#');//对话框话语
            // The tab and material steps each get their own dialog offset instead of the (0, 164)
            // used for the weapon step.
            step.msgConPos = new Vector2(-81, -126);//对话的位置
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "选材料1";
            step.setFollow(new Vector3(-112, 58, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(110, 105);//mask的大小
            step.touchSize = new Vector2(110, 105);//碰撞区域大小
            step.message = Language.Get(49507, null, '#');//对话框话语
            step.msgConPos = new Vector2(-94, -136);//对话的位置
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "选材料2";
            step.setFollow(new Vector3(7, 58, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(110, 105);//mask的大小
            step.touchSize = new Vector2(110, 105);//碰撞区域大小
            step.soundKey = "125006";
            step.message = Language.Get(49508, null, '#');//对话框话语
            step.msgConPos = new Vector2(-94, -136);//对话的位置
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.name = "强化按钮";
            step.setFollow(new Vector3(184, -298, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(256, 82);//mask的大小
            step.touchSize = new Vector2(256, 82);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);


            List<SLGTutorialStep> info = new List<SLGTutorialStep>();
            // information has 7 entries, so GetRange(1, 6) copies entries 1 to 6 (equipment button
            // through enhance button), leaving 6 entries with the hero button gone.
            info.AddRange(information.GetRange(1, information.Count - 1));//删掉‘主界面英雄按钮’去掉mask
            // A blank step: no name, position or size, only currBefor 0 and the two false flags.
            step = new SLGTutorialStep();
            step.currBefor.Add(0);
            step.mask = false;
            step.end = false;
            // Overwrites info[0], which held the equipment-button step, so the variant reads
            // blank, weapon slot, tab, material 1, material 2, enhance button; ListStep[0] still
            // has the equipment step because only the slot in info is replaced.
            info[0] = step;

            ListStep.Add(information);
            ListStep.Add(info);
        }
        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            // Any nonzero mainAgain selects the six-entry variant built above.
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
