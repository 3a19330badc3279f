/*
 * Builds one fixed tutorial sequence of three SLGTutorialStep entries and returns it on every
 * getData call. The constructor resets currStep, creates ListStep and runs addData, so ListStep[0]
 * exists as soon as the object is built. The first entry is a placeholder that sets only its
 * pass-through, mask and end flags. The second and third both mask the screen, block touches in
 * their area and set end to true, one over a 618x260 strip and one over a 140x140 circle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step13 : Teach_Step
    {
        public Teach_Step13()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //老版
        protected override void addData()
        {
            List<SLGTutorialStep> information = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            step.name = "空白";//教学用不上
            // Only the pass-through, mask and end flags are set on this entry; position, sizes and
            // message stay at SLGTutorialStep's defaults.
            step.touchPierced = true;
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
            step.currBefor.Add(11);//高亮时教学必须是0开头
            step.name = "滑动";               //备注
            step.setFollow(new Vector3(0, -390, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(618, 260);//mask的大小
            step.touchSize = new Vector2(618, 260);//碰撞区域大小
            step.touchPierced = false;//碰撞区域是 穿透 还是 拦截
            step.mask = true;//是否启动mask
            step.emptyType = EmptyType.Empty;//高亮区域的形态
            step.end = true;//是否结束
            step.soundKey = "110002";
            step.message = Language.Get(49501, null, '#');//对话框话语
            step.msgConPos = new Vector2(0, -546);//对话的位置
            step.setShowJianTou(new Vector2(0, 50), new Vector3(0, 0, 180), new Vector3(35, 35, 22));
            information.Add(step);

            step = new SLGTutorialStep();
            step.currBefor.Add(11);//高亮时教学必须是0开头
            step.name = "奥义";               //备注
            step.emptyType = EmptyType.Circle;//高亮区域的形态
            step.setFollow(new Vector3(230, -237, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(140, 140);//mask的大小
            step.touchSize = new Vector2(140, 140);//碰撞区域大小
            step.touchPierced = false;//碰撞区域是 穿透 还是 拦截
            step.mask = true;//是否启动mask
            step.end = true;//是否结束
            step.soundKey = "110003";
            step.message = Language.Get(49502, null, '#');//对话框话语
            step.msgConPos = new Vector2(0, -546);//对话的位置
            information.Add(step);

            ListStep.Add(information); ;
        }

        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            // mainAgain is ignored: there is only one list, so any value returns ListStep[0].
            return ListStep[0];
        }
    }
}
