/*
 * Three-step guide that opens the seven-day event, switches to its third tab, then shows a message
 * with no finger or circle that advances on click. viewname becomes one comma-separated list of
 * eight views, from "Ladder" to "ChouCardV2". isCanStep blocks the guide when
 * IsHaveActivityHero(1) is true and otherwise follows IsOpenActivityCrazy.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    //7日狂欢：诗酒花
    public class WeakTip_Step7DayActiv : WeakTip_Step
    {
        public WeakTip_Step7DayActiv()
            : base()
        {

        }

        protected override void addData()
        {
            viewname = "Ladder";
            viewname += ",HeroPet";
            viewname += ",HeroUpgradeMainRole";
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";
            viewname += ",DressUp";
            viewname += ",ActivityYY";
            viewname += ",ChouCardV2";
            List<WeakTip_Vo> listvo = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "主界7日狂欢";
            tipsvo.isOrderPass = true;
            tipsvo.nextTypes.Add("MainNewHappy");
            tipsvo.findContTrans = "NewHappy_Click";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "每日限购分页";
            tipsvo.nextTypes.Add("7DayThree");
            tipsvo.findContTrans = "TabBtns/BtnThree";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "限购页";
            tipsvo.clickNext = 1;
            tipsvo.nextTypes.Add("f");
            // This step has an empty findContTrans and hides both finger and circle; its content
            // is the message at (0, 44).
            tipsvo.findContTrans = string.Empty;
            tipsvo.isFinger = false;
            tipsvo.isCricle = false;
            tipsvo.msg = Language.Get(49001);
            tipsvo.msgPos = new Vector2(0, 44);
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        public override bool isCanStep(Base_openFunc _data = null)
        {
            if (DataPort.seven.IsHaveActivityHero(1))
            {
                return false;
            }
            return DataPort.seven.IsOpenActivityCrazy();
        }
    }
}
