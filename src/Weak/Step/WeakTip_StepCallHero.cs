/*
 * Two-step guide: the main-screen summon icon, then the free single draw with delayShow 0.5.
 * viewname is the same comma-separated list of eight views that the other main-screen guides use.
 * There is no isCanStep override, so the guide is always allowed.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    /// <summary>
    /// 召唤英雄
    /// </summary>
    public class WeakTip_StepCallHero : WeakTip_Step
    {
        public WeakTip_StepCallHero()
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
            tipsvo.name = "主界面召唤图标";
            tipsvo.soundKey = "1401_01";
            tipsvo.isOrderPass = true;
            tipsvo.nextTypes.Add("MainCard");
            tipsvo.findContTrans = "Card_Click";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "免费抽一次";
            tipsvo.delayShow = 0.5f;
            tipsvo.nextTypes.Add("f");
            tipsvo.findContTrans = "heroViewTW/HeroFreeOneButton";
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
