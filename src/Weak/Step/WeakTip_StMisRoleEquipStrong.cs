/*
 * Defines a five-step guide that goes from the main-role button through the equipment tab and the
 * strengthen screen, then to picking a material and pressing level-up. addData runs once from the
 * base constructor and fills ListStep, and getData returns that single list. The material step
 * uses three callbacks. findFinger picks the cell to point at and disables the selection table's
 * TableView, destroyFunc enables it again, and filterFunc clears cloned fingers. isCanStep stops
 * offering the guide once any worn equipment reaches level 10.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Weak.Step
{
    public class WeakTip_StMisRoleEquipStrong : WeakTip_Step
    {
        public WeakTip_StMisRoleEquipStrong()
            : base()
        {

        }

        /// <summary>
        /// The steps are added in order, so a step's position in listvo is its place in the guide;
        /// only the first step sets isOrderPass.
        /// </summary>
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
            tipsvo.name = "强化界面选材料";
            tipsvo.delayShow = 0.1f;
            // The next type and filter entry differ from the other steps, and the target comes
            // from findFinger rather than only from the fixed findContTrans path.
            tipsvo.nextTypesFilter.Add("equipSelect");
            tipsvo.nextTypes.Add("equipMaterial");
            tipsvo.filterFunc = filterFunc;
            tipsvo.findContTrans = "Cell/EquipMaterialCell(Clone)";
            tipsvo.findContFunc = findFinger;
            tipsvo.destroyFunc = destroyFunc;
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "强化按钮";
            tipsvo.delayShow = 0.2f;
            tipsvo.nextTypes.Add("f");
            tipsvo.soundKey = "30006_05";
            tipsvo.findContTrans = "txt_matrial/BtnLevelUp";
            tipsvo.msg = Language.Get(49044);
            tipsvo.msgPos = new Vector2(0, -112);
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        /// <summary>
        /// Passed as filterFunc on the material step; it only asks the shared WeakTip instance to
        /// remove cloned fingers.
        /// </summary>
        private void filterFunc()
        {
            WeakTip.instances.removeCloneFinger();
        }

        /// <summary>
        /// Searches the selection table in two passes and hands the first match to action; if
        /// nothing matches, action is never called. Cells sit two levels down: each child of
        /// Content is a row, and the row's children hold EquipMaterialCell components.
        /// </summary>
        private void findFinger(Action<GameObject> action)
        {
            GameObject parnettable = GameObject.Find("EquipSelect/tableView/Content");
            if (parnettable)
            {
                //优先查找一号装备
                for (int i = 0; i < parnettable.transform.childCount; i++)
                {
                    Transform tscon = parnettable.transform.GetChild(i);
                    for (int j = 0; j < tscon.childCount; j++)
                    {
                        EquipMaterialCell cemcell = tscon.GetChild(j).GetComponent<EquipMaterialCell>();
                        // The first pass only accepts a cell whose commonCellData.baseId is 1217,
                        // and it checks each link of that chain for null first.
                        if (cemcell != null && cemcell.Data != null
                            && cemcell.Data.commonCellData != null 
                            && cemcell.Data.commonCellData.baseId == 1217)
                        {
                            //显示
                            Vector2 localPos = cemcell.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                            // The position is in the main canvas's local space. This pass also
                            // needs x below -20, so a matching cell at (-100, 40) qualifies, while
                            // one at (0, 40) or (-100, -10) is skipped.
                            if (localPos.y >= 0 && localPos.x < -20)
                            {
                                // Content's parent is the "EquipSelect/tableView" object, the same
                                // one destroyFunc looks up to enable its TableView again.
                                TableView tv = parnettable.transform.parent.GetComponent<TableView>();
                                if (tv)
                                {
                                    tv.enabled = false;
                                }

                                if (action != null)
                                {
                                    action(cemcell.gameObject);
                                    return;
                                }
                            }
                        }
                    }
                }

                //次查找同类型装备
                User_equip curEquip = null;
                //提取当前装备
                if (EquipsStrengthenController.Instance && EquipsStrengthenController.Instance.equipDataListController)
                {
                    // curEquip stays null when the strengthen controller or its list controller is
                    // absent, and then the second pass matches nothing.
                    curEquip = EquipsStrengthenController.Instance.equipDataListController.CurUserEquip();
                }
                for (int i = 0; i < parnettable.transform.childCount; i++)
                {
                    Transform tscon = parnettable.transform.GetChild(i);
                    for (int j = 0; j < tscon.childCount; j++)
                    {
                        EquipMaterialCell cemcell = tscon.GetChild(j).GetComponent<EquipMaterialCell>();
                        if (cemcell != null && curEquip != null)
                        {
                            //拿到相同类型的装备
                            object rdata = cemcell.GetData();
                            if (rdata != null)
                            {
                                bool issame = false;
                                // This is an exact type comparison, so a subclass of User_equip or
                                // User_item leaves issame false.
                                if (rdata.GetType() == typeof(User_equip))
                                {
                                    User_equip uedata = (User_equip)rdata;
                                    issame = curEquip.BaseEquip.type == uedata.BaseEquip.type;
                                }
                                else if (rdata.GetType() == typeof(User_item))
                                {
                                    User_item uidata = (User_item)rdata;
                                    if (uidata.BaseItem.propertyData != null)
                                    {
                                        // The item's "type" property is read as text and parsed;
                                        // for example, a current equip type of 3 and a property
                                        // value of "3" give issame true.
                                        issame = curEquip.BaseEquip.type == int.Parse(uidata.BaseItem.propertyData["type"].ToString());
                                    }
                                }

                                if (cemcell.Data != null && cemcell.Data.commonCellData != null 
                                    && issame)
                                {
                                    //显示
                                    Vector2 localPos = cemcell.transform.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                                    // Unlike the first pass, only y >= 0 is required here.
                                    if (localPos.y >= 0)
                                    {
                                        TableView tv = parnettable.transform.parent.GetComponent<TableView>();
                                        if (tv)
                                        {
                                            tv.enabled = false;
                                        }

                                        if (action != null)
                                        {
                                            action(cemcell.gameObject);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroy callback of the material step; it finds the TableView again by path and enables
        /// it, undoing what findFinger did.
        /// </summary>
        private void destroyFunc()
        {
            GameObject tableobj = GameObject.Find("EquipSelect/tableView");
            if (tableobj)
            {
                TableView tv = tableobj.GetComponent<TableView>();
                if (tv)
                {
                    tv.enabled = true;
                }
            }
        }

        /// <summary>
        /// mainAgain is ignored; the one list built by addData is always returned.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// Returns false as soon as any worn item (position above 0) is level 10 or higher, for
        /// example a worn item at lv 12. With nothing worn, or every worn item below 10, it returns
        /// true.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            List<User_equip> listequip = DataPort.equip.GetAllUserEquip();
            for (int i = 0; i < listequip.Count; ++i)
            {
                if (listequip[i].position > 0 && listequip[i].lv >= 10)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
