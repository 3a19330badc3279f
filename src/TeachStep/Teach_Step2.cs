/*
 * Reuses the main-screen-to-stage-select steps from TeachStepManage.MainToFight as ListStep[0]
 * and, for any mainAgain other than 0, a copy without the first step.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TeachStep
{
    public class Teach_Step2 : Teach_Step
    {
        public Teach_Step2()
        {
            currStep = 0;
            ListStep = new List<List<SLGTutorialStep>>();
            addData();
        }
        //主界面到关卡选择
        protected override void addData()
        {
            ListStep.Add(TeachStepManage.MainToFight());
            List<SLGTutorialStep> info = new List<SLGTutorialStep>();
            info.AddRange(ListStep[0]);
            // AddRange copied the entries into a new list, so RemoveAt(0) trims only info;
            // MainToFight must return at least one step or this call throws.
            info.RemoveAt(0);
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
