/*
 * Four-step guide for the super-equipment screen: open it, press activate, switch to the soul tab
 * with a message, then show a final message with no finger or circle that advances on click
 * (clickNext 1). Each step has its own sound key. There is no isCanStep override, so the base
 * version always allows the guide.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    /// <summary>
    /// 神器第一阶段-克制
    /// </summary>
    public class WeakTip_StMisSuperEquip : WeakTip_Step
    {
        private int pid;
        public WeakTip_StMisSuperEquip()
            : base()
        {

        }

        protected override void addData()
        {
            viewname = "SuperEquip";
            List<WeakTip_Vo> listvo = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "打开神器界面";
            tipsvo.isOrderPass = true;
            tipsvo.soundKey = "30016_01";
            tipsvo.nextTypes.Add("MainSuperEquip");
            tipsvo.findContTrans = "FloorBtns/BtnEquip_Click";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "点击激活按钮";
            tipsvo.soundKey = "30016_02";
            tipsvo.nextTypes.Add("SuperEquipActivBtn");
            tipsvo.findContTrans = "Bottom/BtnActivity";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "点击注灵分页";
            tipsvo.soundKey = "30016_03";
            tipsvo.nextTypes.Add("SuperEquipTabAdd");
            tipsvo.findContTrans = "HideTab/BtnSoul/Text";
            tipsvo.msg = Language.Get(49046);
            tipsvo.msgPos = new Vector2(0, -256);
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            // This step has no findContTrans, so nothing is pointed at; the message at msgPos (0,
            // -162) carries the step.
            tipsvo.name = "最后解说";
            tipsvo.isFinger = false;
            tipsvo.isCricle = false;
            tipsvo.clickNext = 1;
            tipsvo.soundKey = "30016_04";
            tipsvo.msg = Language.Get(49047);
            tipsvo.msgPos = new Vector2(0, -162);
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
