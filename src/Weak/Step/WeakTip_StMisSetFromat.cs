/*
 * Two-step guide: it opens the copy screen, then points at the formation button. isCanStep offers
 * it only while fewer than two pets are placed (position above 0).
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    /// <summary>
    /// 布阵提醒
    /// </summary>
    public class WeakTip_StMisSetFromat : WeakTip_Step
    {
        public WeakTip_StMisSetFromat()
            : base()
        {

        }

        protected override void addData()
        {
            List<WeakTip_Vo> listvo2 = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "打开副本界面";
            tipsvo.isOrderPass = true;
            tipsvo.nextTypes.Add("CopyOpen");
            tipsvo.findContTrans = "FloorBtns/Tab3_Click";
            listvo2.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "布阵按钮";
            tipsvo.delayShow = 0.1f;
            // The three MainTop entries go into nextTypesFilter, which is separate from the single
            // "f" next type.
            tipsvo.nextTypesFilter.Add("MainTopSpar");
            tipsvo.nextTypesFilter.Add("MainTopGold");
            tipsvo.nextTypesFilter.Add("MainTopAction");
            tipsvo.nextTypes.Add("f");
            tipsvo.findContTrans = "PanelInfo/btnFormat";
            listvo2.Add(tipsvo);
            ListStep.Add(listvo2);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// One placed pet gives count 1 and true; two or more give false; an empty pet list gives
        /// true.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            List<User_pet> listpet = DataPort.pet.GetAllUserPet();
            int count = 0;
            for (int i = 0; i < listpet.Count; ++i)
            {
                if (listpet[i].position > 0)
                {
                    count++;
                }
            }
            if (count >= 2)
            {
                return false;
            }
            return true;
        }
    }
}
