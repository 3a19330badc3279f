/*
 * Builds the tutorial from the main screen through stage selection and the formation screen into
 * battle as nine steps, with only the last one setting end to true. Two blank steps sit between
 * targets, and steps are gated by currBefor values 0, 2, 3 and 4. A second list drops the first
 * step, and getData returns the full list for mainAgain 0 and the shorter one otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step9 : Teach_Step
    {
        public Teach_Step9()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //主界面到编队
        protected override void addData()
        {
            List<SLGTutorialStep> information = new List<SLGTutorialStep>();
            SLGTutorialStep step = new SLGTutorialStep();
            step.name = "中间按钮";
            step.currBefor.Add(0);//高亮时教学必须是0开头
            step.setFollow(new Vector3(-2.8f, -565, 0));    //相对于三娘子停留的坐标
            step.maskSize = new Vector2(100, 100);//mask的大小
            // The mask is 100x100 but the touch area is 144x128, the only step here that sets both
            // sizes to different values.
            step.touchSize = new Vector2(144, 128);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            // A blank step holding only currBefor 0 and the two false flags; it becomes the first
            // entry of the short list.
            step = new SLGTutorialStep();
            step.currBefor.Add(0);//高亮时教学必须是0开头
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (2);
            step.name = "打开选关卡后第二章";
            step.setFollow(new Vector3(45, -300, 0));
            // This step sets a touch size but no mask size.
            step.touchSize = new Vector2(297, 211);//碰撞区域大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (3);
            step.name = "列表选关";
            step.setFollow(new Vector3(0, 226, 0));
            step.touchSize = new Vector2(617, 162);//碰撞区域大小
			step.maskSize = new Vector2(617, 162);//mask的大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            // Another blank step, this one with no currBefor at all.
            step = new SLGTutorialStep();
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (4);
            step.name = "编队按钮";
            // A 0.6 second delay, the longest in this document, before the formation-button step,
            // which also carries dialog and a sound key.
            step.delayShow = 0.6f;
            step.setFollow(new Vector3(224, -2, 0));
            step.touchSize = new Vector2(142, 86);//碰撞区域大小
			step.maskSize = new Vector2(142, 86);//mask的大小
			step.message = Language.Get(49519, null, '#');//对话框话语
			step.msgConPos = new Vector2(14f, -136);//对话的位置
			step.soundKey = "135006";
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (4);
            step.name = "柱男上阵";
            step.setFollow(new Vector3(-162, -148, 0));
            step.touchSize = new Vector2(324, 140);//碰撞区域大小
            step.maskSize = new Vector2(324, 140);//mask的大小
            step.mask = false;
            step.end = false;
            information.Add(step);

            step = new SLGTutorialStep();
			step.currBefor.Add (4);
            step.name = "完成按钮";
            step.setFollow(new Vector3(243, -2, 0));
            step.touchSize = new Vector2(182, 86);//碰撞区域大小
            step.maskSize = new Vector2(182, 86);//mask的大小
            step.mask = false;
            step.end = false;
            information.Add(step);

			step = new SLGTutorialStep ();
			step.currBefor.Add (4);
			step.name = "进入战斗按钮";
			step.setFollow (new Vector3 (173, -464, 0));
			step.touchSize = new Vector2 (204, 75);//碰撞区域大小
			step.maskSize = new Vector2 (204, 75);//mask的大小
			step.mask = false;
			// The only step in this list that sets end to true.
			step.end = true;
            information.Add(step);


            List<SLGTutorialStep> info = new List<SLGTutorialStep>();
            // information has 9 entries, so GetRange(1, 8) copies entries 1 to 8 and the short
            // list starts at the blank step instead of the middle button.
            info.AddRange(information.GetRange(1,information.Count-1));//删掉中间按钮


          
            ListStep.Add(information);
            ListStep.Add(info);//添加无mask的界面称呼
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
