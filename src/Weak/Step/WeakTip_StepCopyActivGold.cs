/*
 * Four-step guide from the activity-copy icon to the gold copy, then its first open stage, then
 * the fight button. The stage step gets its cell from findOpenCell and uses listCandNext to decide
 * what a click means. isCanStep offers the guide only when the player's chapter 3 count equals the
 * base table's count.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Weak.Step
{
    /// <summary>
    /// 活动副本-金币副本
    /// </summary>
    public class WeakTip_StepCopyActivGold : WeakTip_Step
    {
        public WeakTip_StepCopyActivGold()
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
            tipsvo.name = "主界面活动副本图标";
            tipsvo.isOrderPass = true;
            tipsvo.nextTypes.Add("MainCopyActiv");
            tipsvo.findContTrans = "ActCopy_Click";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "活动副本按钮";
            tipsvo.delayShow = 0.2f;
            tipsvo.nextTypes.Add("ActivGold");
            tipsvo.findContTrans = "CellResGold";
            tipsvo.soundKey = "30009_02";
            tipsvo.msg = Language.Get(49002);
            tipsvo.msgPos = new Vector2(0, -104);
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "哥布林第一关";
            tipsvo.nextTypes.Add("f");
            tipsvo.delayShow = 0.1f;
            // findOpenCell supplies the cell the finger starts on, and listCandNext then judges
            // whatever object gets clicked.
            tipsvo.nextFunc = listCandNext;
            tipsvo.findContFunc = findOpenCell;
            tipsvo.findContTrans = "Content/CellRes(Clone)";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "准备战斗界面第一关";
            tipsvo.nextTypes.Add("f");
            tipsvo.delayShow = 0.2f;
            tipsvo.findContTrans = "btnGoFight_Goto";
            listvo.Add(tipsvo);
            
            ListStep.Add(listvo);
        }

        /// <summary>
        /// Calls arg2 with 1 when the clicked object carries an open Cell_CopyActivInfoItem, and
        /// with 2 when it carries one that is not open. There is no call at all when the argument
        /// is not a GameObject or has no such component.
        /// </summary>
        private void listCandNext(object arg1, Action<int> arg2)
        {
            if (arg1.GetType() != typeof(GameObject))
            {
                return;
            }
            Cell_CopyActivInfoItem cgcell = (arg1 as GameObject).GetComponent<Cell_CopyActivInfoItem>();
            //有可以挑战的关卡
            if (cgcell != null && cgcell.isOpen())
            {
                arg2(1);
            }
            else if (cgcell != null)
            {
                arg2(2);//当前选中的不是需求，需要重新发
                return;
            }
        }

        /// <summary>
        /// Passes the first open cell in list order to obj; if no cell is open or the list is not
        /// found, obj is never called.
        /// </summary>
        private void findOpenCell(Action<GameObject> obj)
        {
            GameObject parent = GameObject.Find("CopyActivList/VerticalTableView/Content");
            if (parent)
            {
                for (int i = 0; i < parent.transform.childCount; ++i)
                {
                    Transform child = parent.transform.GetChild(i);
                    if (child)
                    {
                        Cell_CopyActivInfoItem cgcell = child.GetComponent<Cell_CopyActivInfoItem>();
                        if (cgcell != null && cgcell.isOpen())
                        {
                            obj(cgcell.gameObject);
                            return;
                        }
                    }
                }
            }
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// Loads the user's chapter 3 record and the first "base_copyActNum" row where chapter=3.
        /// If either is missing it returns false; otherwise it returns true only when the two nums
        /// are equal, so 2 and 2 give true and 1 and 2 give false.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            User_copyActNum udata = DataPort.copyAct.GetCopyNumBuyChapter(3);
            Base_copyActNum bdata = Singleton.Instance.DBH.SelectFirstDB<Base_copyActNum>("base_copyActNum", "chapter=" + 3, string.Empty);
            if (udata == null || bdata == null)
            {
                return false;
            }
            if (udata.num == bdata.num)
            {
                return true;
            }
            return false;
        }
    }
}
