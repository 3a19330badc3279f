/*
 * Builds a five-step guide that opens the main role's strengthen screen and ends with a message
 * shown without a finger or circle. The step named "空" only waits for "equipSelect" and points at
 * nothing. The last step sets clickNext to 1. isCanStep offers the guide based on how many items
 * are worn and their quality.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    /// <summary>
    /// 装备优先级强化
    /// </summary>
    public class WeakTip_StMisRolePutEquip6 : WeakTip_Step
    {
        public WeakTip_StMisRolePutEquip6()
            : base()
        {

        }

        protected override void addData()
        {
            viewname = "HeroUpgradeMainRole";
            List<WeakTip_Vo> listvo = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "打开主角面板";
            tipsvo.isOrderPass = true;
            tipsvo.nextTypes.Add("MainRole");
            tipsvo.findContTrans = "BtnRole_Click";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "装备分页按钮";
            tipsvo.delayShow = 0.1f;
            tipsvo.nextTypes.Add("RoleEquip");
            tipsvo.findContTrans = "BaseListFrame/Btn.Equip";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "装备按钮";
            tipsvo.delayShow = 0.3f;
            tipsvo.nextTypes.Add("RoleStrong");
            tipsvo.findContTrans = "HeroUpEquipMainRole(Clone)/BtnStrengthen";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            // This step has no findContTrans and hides both finger and circle, so it only waits
            // for its next type.
            tipsvo.name = "空";
            tipsvo.nextTypes.Add("equipSelect");
            tipsvo.isFinger = false;
            tipsvo.isCricle = false;
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "强化按钮";
            tipsvo.delayShow = 0.2f;
            tipsvo.clickNext = 1;
            tipsvo.nextTypes.Add("f");
            tipsvo.isFinger = false;
            tipsvo.isCricle = false;
            tipsvo.soundKey = "30008_05";
            tipsvo.msg = Language.Get(49045);
            tipsvo.msgPos = new Vector2(66, -167);
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// Counts worn items (position above 0) and how many of those have quality A_white. It
        /// returns true when fewer than six are worn, or when exactly six are worn and at least one
        /// is A_white. For example, six worn with one white gives true, six with none gives false,
        /// and seven or more always gives false.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            List<User_equip> listequip = DataPort.equip.GetAllUserEquip();
            int count = 0; int underG = 0;
            for (int i = 0; i < listequip.Count; ++i)
            {
                if (listequip[i].position > 0)
                {
                    count++;
                    if (listequip[i].BaseEquip.quality == (int)UtilsEquipData.EquipQuality.A_white)
                    {
                        underG++;
                    }
                }
            }
            if (count < 6 || (count == 6 && underG > 0))
            {
                return true;
            }
            return false;
        }
    }
}
