/// <summary>
/// 弱引导
/// 装备强化首件
/// </summary>
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step
{
    /// <summary>
    /// Guides the player through the first equipment strengthening. It is a five-step sequence, and
    /// it is offered until any equipped item reaches level 3.
    /// </summary>
    public class WeakTip_StMisFirstRoleEquipStrong : WeakTip_Step
    {
        public WeakTip_StMisFirstRoleEquipStrong()
        {
        }

        protected override void addData()
        {
            // viewname becomes one comma-joined string of eight panel names, built by appending a
            // leading comma before each name after the first.
            viewname = "HeroUpgradeMainRole";
            viewname += ",HeroPet";
            viewname += ",Ladder";
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";
            viewname += ",DressUp";
            viewname += ",ActivityYY";
            viewname += ",ChouCardV2";
            List<WeakTip_Vo> list = new List<WeakTip_Vo>();
            WeakTip_Vo stepvo = new WeakTip_Vo();
            stepvo.name = "打开主角面板";
            stepvo.isOrderPass = true;
            stepvo.nextTypes.Add("MainRole");
            stepvo.findContTrans = "BtnRole_Click";
            list.Add(stepvo);

            stepvo = new WeakTip_Vo();
            stepvo.name = "装备分页按钮";
            stepvo.delayShow = 0.1f;
            stepvo.nextTypes.Add("RoleEquip");
            stepvo.findContTrans = "BaseListFrame/Btn.Equip";
            list.Add(stepvo);

            stepvo = new WeakTip_Vo();
            stepvo.name = "装备按钮";
            stepvo.delayShow = 0.3f;
            stepvo.nextTypes.Add("RoleStrong");
            stepvo.findContTrans = "HeroUpEquipMainRole(Clone)/BtnStrengthen";
            stepvo.msg = Language.Get(49036);
            stepvo.soundKey = "30022_03";
            list.Add(stepvo);

            // The material step locates its cell through findFinger, which disables the list's
            // TableView. The paired destroyFunc re-enables it, so the two must stay together on
            // this step.
            stepvo = new WeakTip_Vo();
            stepvo.name = "强化界面选材料";
            stepvo.delayShow = 0.1f;
            stepvo.nextTypesFilter.Add("equipSelect");
            stepvo.nextTypes.Add("equipMaterial");
            // On this step, filterFunc removes the cloned finger through
            // WeakTip.instances.removeCloneFinger.
            stepvo.filterFunc = filterFunc;
            stepvo.findContTrans = "Cell/EquipMaterialCell(Clone)";
            stepvo.findContFunc = findFinger;
            stepvo.destroyFunc = destroyFunc;
            list.Add(stepvo);

            stepvo = new WeakTip_Vo();
            stepvo.name = "强化按钮";
            stepvo.delayShow = 0.2f;
            stepvo.nextTypes.Add("f");
            stepvo.findContTrans = "txt_matrial/BtnLevelUp";
            list.Add(stepvo);
            ListStep.Add(list);
        }

        void filterFunc()
        {
            WeakTip.instances.removeCloneFinger();
        }

        /// <summary>
        /// Searches the EquipSelect list's rows, then the cells inside each row, in two passes. The
        /// first pass only accepts a User_equip material whose BaseEquip.type matches the equipment
        /// currently being strengthened and whose canvas position has y &gt;= 0. If nothing
        /// matches, the second pass accepts any EquipMaterialCell with y &gt;= 0 and x &lt; -20.
        /// </summary>
        void findFinger(System.Action<GameObject> action)
        {
            GameObject content = GameObject.Find("EquipSelect/tableView/Content");
            if (content != null)
            {
                User_equip selectEquip = null;
                // selectEquip stays null when the strengthen controller or its list controller is
                // absent. In that case the first pass cannot match, and only the positional
                // fallback can supply a target.
                if (EquipsStrengthenController.Instance && EquipsStrengthenController.Instance.equipDataListController)
                {
                    selectEquip = EquipsStrengthenController.Instance.equipDataListController.CurUserEquip();
                }
                for (int c = 0; c < content.transform.childCount; c++)
                {
                    Transform child = content.transform.GetChild(c);
                    for (int i = 0; i < child.childCount; i++)
                    {
                        EquipMaterialCell cell = child.GetChild(i).GetComponent<EquipMaterialCell>();
                        // GetType() is compared for exact equality, so data of a type derived from
                        // User_equip is not treated as a material here.
                        if (cell != null && selectEquip != null && cell.GetData() != null && cell.GetData().GetType() == typeof(User_equip))
                        {
                            User_equip material = (User_equip)cell.GetData();
                            if (selectEquip.BaseEquip.type == material.BaseEquip.type)
                            {
                                Vector2 vect = cell.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                                if (vect.y >= 0)
                                {
                                    // Disables the TableView on the list's parent object once a
                                    // cell is chosen, so the list cannot be scrolled while the
                                    // finger points at that cell.
                                    TableView script = content.transform.parent.GetComponent<TableView>();
                                    if (script)
                                    {
                                        script.enabled = false;
                                    }
                                    if (action != null)
                                    {
                                        action(cell.gameObject);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                //找不到启用原先逻辑
                for (int c = 0; c < content.transform.childCount; c++)
                {
                    Transform child = content.transform.GetChild(c);
                    for (int i = 0; i < child.childCount; i++)
                    {
                        EquipMaterialCell cell = child.GetChild(i).GetComponent<EquipMaterialCell>();
                        if (cell != null)
                        {
                            Vector2 vect = cell.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                            // Example: a cell at canvas position (-150, 40) qualifies in the
                            // fallback pass. A cell at (10, 40) does not, because x must be below
                            // -20, and a cell at (-150, -5) does not, because y must be at least
                            // 0.
                            if (vect.y >= 0 && vect.x < -20)
                            {
                                TableView script = content.transform.parent.GetComponent<TableView>();
                                if (script)
                                {
                                    script.enabled = false;
                                }
                                if (action != null)
                                {
                                    action(cell.gameObject);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the same EquipSelect/tableView object that findFinger disabled and re-enables
        /// its TableView. If the panel is already gone, it does nothing.
        /// </summary>
        void destroyFunc()
        {
            GameObject obj = GameObject.Find("EquipSelect/tableView");
            if (obj)
            {
                TableView script = obj.GetComponent<TableView>();
                if (script)
                {
                    script.enabled = true;
                }
            }

        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// Returns false as soon as any equipped item (position &gt; 0) has lv &gt;= 3. Unequipped
        /// items are ignored, so an equipped level-2 item plus an unequipped level-5 item still
        /// gives true. An empty list also gives true.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            //装备强到三级
            List<User_equip> listequip = DataPort.equip.GetAllUserEquip();
            for (int i = 0; i < listequip.Count; i++)
            {
                if (listequip[i].position > 0 && listequip[i].lv >= 3)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
