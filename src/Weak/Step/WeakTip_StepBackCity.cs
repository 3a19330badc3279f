/*
 * One-step guide that points at the stage's back-to-city button and advances on "MainMission". It
 * sets no viewname and keeps the base isCanStep, which always returns true.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    /// <summary>
    /// 回城提醒-第三章血牢回城提醒
    /// </summary>
    public class WeakTip_StepBackCity : WeakTip_Step
    {
        public WeakTip_StepBackCity()
            : base()
        {

        }

        protected override void addData()
        {
            List<WeakTip_Vo> listvo = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "关卡回城按钮";
            tipsvo.nextTypes.Add("MainMission");
            tipsvo.findContTrans = "barBG/btnCity_Close";
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
