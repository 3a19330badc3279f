/// <summary>
/// 弱引导
/// 精英副本
/// </summary>
using System.Collections.Generic;
using DORVILIO.Walk;
using UnityEngine;

namespace Weak.Step
{
    /// <summary>
    /// Guides the player to the first chapter of the elite copies. It is a single four-step
    /// sequence, and it is offered by isCanStep only while no matching elite copy has been cleared.
    /// </summary>
    public class WeakTip_StMisElite : WeakTip_Step
    {
        public WeakTip_StMisElite()
        {
        }

        /// <summary>
        /// Builds the step list in the order it is shown: the copy tab, the elite button, the
        /// chapter title, then the copy cell. The list is appended as the only entry of ListStep,
        /// which is why getData can return ListStep[0].
        /// </summary>
        protected override void addData()
        {
            List<WeakTip_Vo> list = new List<WeakTip_Vo>();
            WeakTip_Vo stepvo = new WeakTip_Vo();
            stepvo.name = "点击前往副本";
            stepvo.isOrderPass = true;
            stepvo.nextTypes.Add("MainToMission");
            // The first step runs openPanelFunc. That method stops the local role and ensures
            // CopySelect is open before the later steps look for their targets under it.
            stepvo.openPanelFunc = openPanelFunc;
            stepvo.findContTrans = "FloorBtns/Tab3_Click";
            list.Add(stepvo);
            stepvo = new WeakTip_Vo();
            stepvo.name = "精英按钮";
            stepvo.delayShow = 0.9f;
            stepvo.nextTypes.Add("CopyBtnElite");
            // nextTypesFilter is a separate list from nextTypes, so this step carries both a
            // CopyBtnElite entry and a CopyOpen filter entry.
            stepvo.nextTypesFilter.Add("CopyOpen");
            stepvo.findContTrans = "Cont_Elite/btnElite";
            stepvo.soundKey = "30011_02";
            stepvo.vectFinger = new Vector3(-99, 255, 0);
            stepvo.msg = Language.Get(49034);
            stepvo.msgPos = new Vector2(0, -393);
            list.Add(stepvo);
            stepvo = new WeakTip_Vo();
            stepvo.name = "章节按钮";
            stepvo.delayShow = 0.5f;
            stepvo.nextTypes.Add("CopyChapter1");
            stepvo.findContTrans = "topPro_1/Title";
            stepvo.soundKey = "30011_03";
            list.Add(stepvo);

            // The last step has no fixed path to point at. Its target comes from findOpenCell at
            // run time, because the cell's position in the copy list is only known once the list
            // is built.
            stepvo = new WeakTip_Vo();
            stepvo.name = "选关列表";
            stepvo.delayShow = 0.1f;
            stepvo.nextTypes.Add("f");
            stepvo.findContTrans = "f";
            stepvo.findContFunc = findOpenCell;
            stepvo.msg = Language.Get(49035);
            stepvo.msgPos = new Vector2(0, -121);
            list.Add(stepvo);
            ListStep.Add(list);
        }
        /// <summary>
        /// Stops the local role first, then opens CopySelect only when UIViewManager.FindPanel does
        /// not find it, so repeating the step does not open a second panel.
        /// </summary>
        private void openPanelFunc()
        {
            if (LocalRoleCreater.singleton != null)
            {
                LocalRoleCreater.singleton.stopUserRole();
            }
            if (UIViewManager.FindPanel("CopySelect"))
            {
                return;
            }
            MainController.OpenUI("CopySelect", null, null, false, true, null);
        }

        /// <summary>
        /// Walks the copy list's children in sibling order and hands the first Cell_CopyInfoItem
        /// whose base copy has part 1 and pass 2 to the callback. If the list is missing or no cell
        /// matches, the callback is never called and no target is reported.
        /// </summary>
        void findOpenCell(System.Action<GameObject> obj)
        {
            GameObject content = GameObject.Find("Panel_CopyList/VerticalTableView/Content");

            if (content != null)
            {

                for (int i = 0; i < content.transform.childCount; i++)
                {
                    Transform tra = content.transform.GetChild(i);
                    if (tra != null)
                    {
                        Cell_CopyInfoItem copyitem = tra.GetComponent<Cell_CopyInfoItem>();
                        if (copyitem != null && copyitem.baseCopyData() != null)
                        {
                            Base_copy copy = copyitem.baseCopyData();
                            if (copy.part == 1 && copy.pass == 2)
                            {
                                obj(copyitem.gameObject);
                                return;
                            }
                        }
                    }
                }

            }

        }

        void gotoCopy()
        {
            MainController.OpenUI("CopySelect", null, null, false, false, null);
            MissionListController.closeOtherPanel();
        }

        /// <summary>
        /// Ignores mainAgain. The class only ever holds the one list that addData adds.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// Returns true when some elite chapter-1 copy with pass 2 has isPass 0, or when no such
        /// copy exists at all. It returns false only when such copies exist and every one has a
        /// nonzero isPass. For example, an empty copy list gives true.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            bool isEliteOpen = false;
            List<User_copy> listCopy = DataPort.copy.GetCopyAll();
            for (int i = 0; i < listCopy.Count; i++)
            {
                if (listCopy[i].copyType == Base_copy.TYPE_ELITE && listCopy[i].chapter == 1 && listCopy[i].baseData.pass == 2)
                {
                    if (listCopy[i].isPass == 0)
                    {
                        return true;
                    }
                    else
                    {
                        isEliteOpen = true;
                    }
                }
            }
            if (!isEliteOpen)
            {
                return true;
            }
            return false;
        }
    }
}
