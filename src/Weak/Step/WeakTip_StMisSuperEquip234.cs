/*
 * One-step guide that points at the super-equipment button on the main screen. Unlike the first
 * step of the other guides here, isOrderPass is false. viewname is left at the base value
 * string.Empty.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    /// <summary>
    /// 神器234阶段-玩家自己升级~只有一步
    /// </summary>
    public class WeakTip_StMisSuperEquip234 : WeakTip_Step
    {
        private int pid;
        public WeakTip_StMisSuperEquip234()
            : base()
        {

        }

        protected override void addData()
        {
            List<WeakTip_Vo> listvo = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "打开神器界面";
            tipsvo.soundKey = "30016_01";
            tipsvo.isOrderPass = false;
            tipsvo.nextTypes.Add("MainSuperEquip");
            tipsvo.findContTrans = "FloorBtns/BtnEquip_Click";
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
