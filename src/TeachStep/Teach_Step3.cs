using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    /// <summary>
    /// Level play intro with seven steps; the three highlighted steps marked end = true are swipe,
    /// attack and both skills.
    /// </summary>
    public class Teach_Step3 : Teach_Step
    {
        public Teach_Step3()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //关卡玩法介绍
        protected override void addData()
        {
            List<SLGTutorialStep> information = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            // All steps carry currBefor 11, following the existing comment's rule for highlighted
            // steps.
            step.currBefor.Add(11);//高亮时教学必须是0开头
			step.name = "向右拖动";               //备注
			step.setFollow(new Vector3(0, -390, 0));    //相对于三娘子停留的坐标
			step.maskSize = new Vector2(618, 260);//mask的大小
			step.touchSize = new Vector2(618, 260);//碰撞区域大小
			step.touchPierced = false;//碰撞区域是 穿透 还是 拦截
			step.mask = true;//是否启动mask
			step.emptyType = EmptyType.Empty;//高亮区域的形态
			step.end = false;//是否结束

			step.soundKey = "102001";       //音效
			step.message = Language.Get(49510, null, '#');//对话框话语
			step.msgConPos = new Vector2(0, -546);//对话的位置
			step.setShowJianTou(new Vector2(0, 50), new Vector3(0, 0, 360), new Vector3(35, 35, 22));
            information.Add(step);

            // Follow-up to the drag: no mask and pass-through touch, so the drag can continue
            // while the hint stays on screen.
            step = new SLGTutorialStep();
            step.currBefor.Add(11);//高亮时教学必须是0开头
			step.name = "向右拖动持续";               //备注
			step.setFollow(new Vector3(0, -390, 0));    //相对于三娘子停留的坐标
			step.touchPierced = true;//碰撞区域是 穿透 还是 拦截
			step.mask = false;//是否启动mask
            step.end = false;//是否结束

			step.message = Language.Get(49511, null, '#');//对话框话语
			step.msgConPos = new Vector2(0, -546);//对话的位置
			step.setShowJianTou(new Vector2(0, 50), new Vector3(0, 0, 360), new Vector3(35, 35, 22));
            information.Add(step);

            // Masked and blocking like the first step, but flagged end = true.
            step = new SLGTutorialStep();
            step.currBefor.Add(11);//高亮时教学必须是0开头
			step.name = "攻击";               //备注
			step.setFollow(new Vector3(0, -390, 0));    //相对于三娘子停留的坐标
			step.maskSize = new Vector2(618, 260);//mask的大小
			step.touchSize = new Vector2(618, 260);//碰撞区域大小
			step.touchPierced = false;//碰撞区域是 穿透 还是 拦截
			step.mask = true;//是否启动mask
			step.emptyType = EmptyType.Empty;//高亮区域的形态
            step.end = true;//是否结束

			step.soundKey = "102003";
			step.message = Language.Get(49512, null, '#');//对话框话语
			step.msgConPos = new Vector2(0, -546);//对话的位置
            information.Add(step);

            // Pass-through hint with no position set; shows only the dialogue.
            step = new SLGTutorialStep();
            step.currBefor.Add(11);//高亮时教学必须是0开头
            step.name = "新一波";               //备注
            step.touchPierced = true;//碰撞区域是 穿透 还是 拦截
            step.mask = false;//是否启动mask
            step.end = false;//是否结束

            step.message = Language.Get(49513, null, '#');//对话框话语
            step.msgConPos = new Vector2(0, -546);//对话的位置
            information.Add(step);

			// Skill steps highlight 100x100 circles; the two skill buttons sit at (-95,-181) and
			// (-244,-243).
			step = new SLGTutorialStep ();
			step.currBefor.Add (11);//高亮时教学必须是0开头
			step.name = "技能2";               //备注
			step.emptyType = EmptyType.Circle;//高亮区域的形态
			step.setFollow (new Vector3 (-95,  -181, 0));    //相对于三娘子停留的坐标
			step.maskSize = new Vector2 (100, 100);//mask的大小
			step.touchSize = new Vector2 (100, 100);//碰撞区域大小
			step.touchPierced = false;//碰撞区域是 穿透 还是 拦截
			step.soundKey = "102006";
			step.mask = true;//是否启动mask
			step.end = true;//是否结束
			// The message is set only for roleId 1001 or 3000; any other role leaves it unset.
			if (DataPort.user.data.roleId == 1001) {
				step.message = Language.Get(49514, null, '#');//对话框话语
			} else if (DataPort.user.data.roleId == 3000) {
				step.message = Language.Get(49515, null, '#');//对话框话语
			}
			step.msgConPos = new Vector2 (0, -546);//对话的位置
			information.Add (step);

			step = new SLGTutorialStep ();
			step.currBefor.Add (11);//高亮时教学必须是0开头
			step.name = "技能1";               //备注
			step.emptyType = EmptyType.Circle;//高亮区域的形态
			step.setFollow (new Vector3 (-244, -243, 0));    //相对于三娘子停留的坐标
			step.maskSize = new Vector2 (100, 100);//mask的大小
			step.touchSize = new Vector2 (100, 100);//碰撞区域大小
			step.touchPierced = false;//碰撞区域是 穿透 还是 拦截
			step.mask = true;//是否启动mask
			step.soundKey = "102007";
			step.end = true;//是否结束
			// Same role branch as the previous step, with no branch for other roles.
			if (DataPort.user.data.roleId == 1001) {	
				step.message = Language.Get(49516, null, '#');//对话框话语
			} else if (DataPort.user.data.roleId == 3000) {
				step.message = Language.Get(49517, null, '#');//对话框话语
			}
			step.msgConPos = new Vector2 (0, -546);//对话的位置
			information.Add (step);

			// Closing step with a Rect shape but mask off; its dialogue moves up to -348 so it
			// stays clear of the button at -575.
			step = new SLGTutorialStep ();
            step.currBefor.Add(11);//高亮时教学必须是0开头
            step.name = "结束";               //备注
            step.setFollow(new Vector3(0, -575, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(173, 70);//mask的大小
            step.touchSize = new Vector2(173, 70);//碰撞区域大小
            step.touchPierced = false;//碰撞区域是 穿透 还是 拦截
            step.mask = false;//是否启动mask
            step.end = false;//是否结束
			step.emptyType = EmptyType.Rect;//高亮区域的形态

			step.message = Language.Get(49518, null, '#');//对话框话语
            step.msgConPos = new Vector2(0, -348);//对话的位置
            information.Add(step);


            ListStep.Add(information);
        }


        public override List<SLGTutorialStep> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
