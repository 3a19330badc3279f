/*
 * Runs the gem inlay screen, which has a row of equipment cells, four inlay slots for the selected
 * equipment and a bag of owned gems. The shared state is curEquipPosition, an index into
 * commonCells, equipsTrans and redNode, with -1 meaning nothing is selected. The equipment list,
 * the slot row and the selection circle all read it, and clicking an equipment cell changes it.
 * Clicking a bag gem or a filled slot builds a dictionary of labelled actions and opens the
 * "tipEquipStoneConfirm" popup. Each action sends a SocketController request ("Gem.Mosaic",
 * "Gem.Composite", "Gem.Lvup" or "Gem.TakeOff") whose callback redraws from DataPort through
 * UpdateCurrentPosition. OnBeforeShow must fill commonCells before any refresh, because the list,
 * slot and click code all index into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EquipStoneController : UIViewController<Dictionary<string, object>>
    {
        #region Inspector fields

        /// <summary>
        /// Anchors for the equipment cells, where index i holds the equipment whose BaseEquip.type
        /// is i + 1; commonCells and redNode use the same index.
        /// </summary>
        [SerializeField]
        private Transform[] equipsTrans;
        /// <summary>
        /// Rebuilt in OnBeforeShow with one hidden cell per equipsTrans entry; UpdateRoleEquipList
        /// shows only the cells of equipped types.
        /// </summary>
        private List<CommonCell> commonCells;
        [SerializeField]
        private Transform[] stoneSlotTrans;

        [SerializeField]
        private GameObject[] redNode;

        [SerializeField]
        private EquipStoneBagController equipStoneBagController;

        /// <summary>
        /// Needs at least four entries, because UpdateEquipStoneSlot writes indexes 0 to 3 and
        /// AddSlotEffGemUp indexes it by inlay slot.
        /// </summary>
        [SerializeField]
        private EquipStoneSlotCell[] equipStoneSlotCell;

        // 装备部位上的石币的 Vo 。
        private EquipStoneSlotCellVo[] equipStoneSlotCellVo;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; OnClickGoToStoneUI does nothing while it is null.
        /// </summary>
        public static EquipStoneController Instance;

        /// <summary>
        /// audios[0] is played after a successful inlay or compose from the popup, so at least one
        /// clip must be assigned.
        /// </summary>
        [SerializeField]
        private AudioClip[] audios;
        [SerializeField]
        private GameObject fx_circle;

        [SerializeField]
        private GameObject fx_gemUp;
        #endregion

        #region Fields

        /// <summary>
        /// Equips trans列表的下标，当前选择了装备的哪个部位。
        /// </summary>
        int curEquipPosition = -1;

        /// <summary>
        /// While true, OnBeforeShow and UpdateUI take the selection from Data["position"]; UpdateUI
        /// sets it to false, so later refreshes keep the player's own choice.
        /// </summary>
        private bool firstEnter = true;
        #endregion

        #region Unity API

        protected override void Awake()
        {
            base.Awake();
            commonCells = new List<CommonCell>();
            // The bag controller reports gem clicks and its go-to-stone button through these
            // delegates, so both point at this screen's handlers.
            equipStoneBagController.onClickCell = OnClickBagStoneCell;
            Instance = this;
            equipStoneBagController.OnClickGotoStone = OnClickGoToStoneUI;
            Func.SetGameObjectLayer(fx_circle, 5);
        }

        #endregion

        #region Event handlers

        void OnStoneBageCellUpdate(EquipStoneBagCell cell)
        {
            // Marks the bag cell red only when equipment is selected and none of its inlaid gems
            // shares this gem's BaseGem.type.
            User_gem gem = cell.commonCell.Data.originData as User_gem;
            if (curEquipPosition > -1)
            {
                //有选中装备
                int type = gem.BaseGem.type;
                CommonCell cCell = commonCells[curEquipPosition];
                User_equip equip = cCell.Data.originData as User_equip;
                Dictionary<int, User_gem> dicGem = equip.Gems;
                bool flag = false;
                foreach (User_gem ugem in dicGem.Values)
                {
                    if (ugem.BaseGem.type == type)
                    {
                        cell.red.SetActive(false);
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    cell.red.SetActive(true);
                }
            }
        }
        #endregion

        /// <summary>
        /// 从数据端获取数据，更新界面。
        /// </summary>
        public override void UpdateUI()
        {
            base.UpdateUI();
            // Data["position"] must convert to an index into commonCells; with no Data the screen
            // opens with nothing selected.
            if (firstEnter)
            {
                if (Data != null)
                {
                    curEquipPosition = Convert.ToInt32(Data["position"]);
                }
                else
                {
                    curEquipPosition = -1;
                }
                firstEnter = false;
            }
            
            // The list must be refreshed first, because UpdateEquipStoneSlot reads the selected
            // equipment from commonCells[curEquipPosition].Data, which this call assigns.
            UpdateRoleEquipList();
            UpdateEquipStoneSlot();

            UpdateEquipBag();


        }

        public override void UpdateUINull()
        {
            // Unlike UpdateUI, this leaves curEquipPosition and firstEnter untouched and redraws
            // from the current selection.
            base.UpdateUINull();
            UpdateRoleEquipList();
            UpdateEquipStoneSlot();

            UpdateEquipBag();

        }

        /// <summary>
        /// 当前选中装备部位发生改变，需要更新，装备镶嵌。
        /// </summary>
        public void UpdateCurrentPosition(bool updateBag = true)
        {
            UpdateRoleEquipList();
            UpdateEquipStoneSlot();

            // The bag is redrawn by default because inlay, compose and take-off all change gem
            // counts.
            if (updateBag)
                UpdateEquipBag();
        }


        //查找带有未镶嵌空位的装备，没找到不显示
        void UpdateRoleEquipList()
        {
            // Every red node is cleared first, because the loops below only switch nodes on.
            for (int i = 0; i < redNode.Length; i++)
            {
                redNode[i].SetActive(false);
            }

            List<User_equip> userEquipsVos = DataPort.user.Role.Equips;
            List<User_gem> userGems = DataPort.gem.GetAllUserGem();
         
            foreach (var equip in userEquipsVos)
            {
                Base_equip baseEquip = equip.BaseEquip;
                // The cell index is the equipment type minus one, so type 3 fills commonCells[2];
                // a type outside 1..equipsTrans.Length throws.
                CommonCell cell = commonCells[baseEquip.type - 1];
                cell.gameObject.SetActive(true);
                cell.Data = new CommonCellData(equip, 0);
                cell.onPointerClick = OnClickSelectOtherEquip;
            }
            
            // With no gems owned, no red node is set, not even for upgrades.
            if (userGems.Count != 0)
            {
                foreach (var pos in userEquipsVos)
                {
                    
                    bool hassetred = false;
                    Dictionary<int, User_gem> gems = pos.Gems;

                    // An equipment item with a free slot is marked when it has no gems at all, or
                    // when the player owns a gem of a type it does not yet carry.
                    if (pos.HasEmptySlot())
                    {
                        if (gems.Count == 0)
                        {
                            GameObject redObj = redNode[pos.BaseEquip.type - 1];
                            redObj.SetActive(true);
                            // Moving the node to the last sibling makes UGUI draw it above its
                            // siblings.
                            redObj.transform.SetSiblingIndex(redObj.transform.parent.childCount - 1);
                            hassetred = true;
                        }
                        else
                        {
                            //查询是否有未重复装备宝石
                                
                            //记录装备宝石类型
                            List<int> checkType = new List<int>();
                            foreach (var gem in gems.Values)
                            {
                                checkType.Add(gem.BaseGem.type);
                            }
                            //查询记录里面是否不重复
                            List<User_gem> dontRepeatGem = userGems.FindAll((d) =>
                            {
                                // A bag gem counts only if its stack is above zero and its type is
                                // missing from checkType; for example, with types 1 and 2 inlaid,
                                // an owned type-3 gem with num 1 qualifies.
                                return d.num > 0 && checkType.IndexOf(d.BaseGem.type) == -1;
                            });
                            if (dontRepeatGem.Count > 0)
                            {
                                GameObject redObj = redNode[pos.BaseEquip.type - 1];
                                redObj.SetActive(true);
                                redObj.transform.SetSiblingIndex(redObj.transform.parent.childCount - 1);
                                hassetred = true;
                            }
                        }
                    }
                    // The upgrade check runs only when neither free-slot rule marked this item,
                    // and one upgradable gem is enough to mark it.
                    if (!hassetred)
                    {
                        //判断每一种装备宝石是否能够升级（存在）
                        //遍历宝石类型
                        foreach (var gem in gems.Values)
                        {
                            bool canUpgrade = DataPort.equip.IsEquipSlotCanUpgrade(pos, gem);
                            if (canUpgrade)
                            {
                                GameObject redObj = redNode[pos.BaseEquip.type - 1];
                                redObj.SetActive(true);
                                redObj.transform.SetSiblingIndex(redObj.transform.parent.childCount - 1);
                                break;
                            }
                        }
                    }
                }
            }

            // The circle is redrawn on every list refresh so that it follows curEquipPosition.
            UpdateCurrentSelectCircle(curEquipPosition);
        }

        void UpdateCurrentSelectCircle(int position)
        {
            if (position != -1)
            {
                fx_circle.gameObject.SetActive(true);
                // The circle is placed on the equipsTrans anchor of the selected index, in world
                // space.
                fx_circle.GetComponent<RectTransform>().position = equipsTrans[curEquipPosition].position;
            }
            else
                fx_circle.gameObject.SetActive(false);
        }

        /// <summary>
        /// 更换装备按钮。
        /// </summary>
        /// <param name="cell"></param>
        void OnClickSelectOtherEquip(CommonCell cell)
        {
            // A cell without User_equip data clears the selection; otherwise the index is type
            // minus one, matching UpdateRoleEquipList.
            User_equip equip = cell.Data.originData as User_equip;
            if (equip == null)
                curEquipPosition = -1;
            else
                curEquipPosition = equip.BaseEquip.type - 1;
            // The new index must be stored before UpdateCurrentPosition, since the slot row and
            // list read it.
            UpdateCurrentPosition();
            WeakTip.onClickBtnNext(cell, "StoneSelectEquip");
            UpdateCurrentSelectCircle(curEquipPosition);
        }

        void UpdateEquipStoneSlot()
        {
            // equip stays null with no selection, and then each slot cell hides its icon and text.
            User_equip equip = null;
            if (curEquipPosition != -1)
            {
                CommonCell cCell = commonCells[curEquipPosition];
                equip = cCell.Data.originData as User_equip;
            }
            
            // The four Vo objects are created once and reused, and each refresh rewrites their
            // equip and position.
            if (equipStoneSlotCellVo == null)
                equipStoneSlotCellVo = new EquipStoneSlotCellVo[4];
            for (int i = 0; i < 4; i++)
            {
                
                if (equipStoneSlotCellVo[i] == null)
                {
                    equipStoneSlotCellVo[i] = new EquipStoneSlotCellVo();
                }
                equipStoneSlotCellVo[i].equip = equip;
                equipStoneSlotCellVo[i].position = i;
                

                
                equipStoneSlotCell[i].Data = equipStoneSlotCellVo[i];
                equipStoneSlotCell[i].OnPointerClickCell = OnPointerClickSlotCell;
                
                // This only switches the red mark on; EquipStoneSlotCell.UpdateUI is what clears
                // it.
                if (DataPort.equip.IsEquipSlotCanUpgrade(equip, equipStoneSlotCell[i].GetEquipSlotGem()))
                {
                    equipStoneSlotCell[i].SetRedMessage(true);
                }
            }
        }

        /// <summary>
        /// 点击石币库存的某个石币。
        /// </summary>
        /// <param name="obj"></param>
        void OnClickBagStoneCell(CommonCell obj)
        {
            //1.查询是否找到


            User_gem ug = obj.Data.originData as User_gem;

            // This is null when nothing is selected, and then no inlay button is offered below.
            User_equip ue = curEquipPosition == -1 ? null : commonCells[curEquipPosition].Data.originData as User_equip;

            int slotIndex = 0;


            //2.以下情况可以镶嵌石头
            //i.是否有装备
            //ii.有装备栏位是空的
            //iii.有装备相同类型不同珠的石头
            bool hassameType = false;
            bool hassameGem = false;
            if (ue != null)
            {
                Base_equip_lv beql = ue.BaseEquipLv;
                Dictionary<int, User_gem> DicGem = ue.Gems;
                // The first inlaid gem of the clicked gem's type decides the target: its slot key
                // is reused, so that gem is replaced, and hassameGem records an exact id match.
                foreach (var key in DicGem.Keys)
                {
                    User_gem gem = DicGem[key];
                    if (gem.BaseGem.type == ug.BaseGem.type)
                    {
                        hassameType = true;
                        if (gem.BaseGem.id == ug.BaseGem.id)
                        {
                            hassameGem = true;
                        }
                        slotIndex = key;
                        break;
                    }
                        
                }
                //空槽
                if (!hassameType)
                {
                    // ue.gem is a comma-separated list of per-slot entries, where "0" marks an
                    // empty slot.
                    string gemStr = ue.gem;
                    // With no entries at all, slotIndex stays 0.
                    if (gemStr == string.Empty)
                    {
                        int slot = beql.slot;
                        if (slot > 0)
                            slotIndex = 0;
                    }
                    else
                    {
                        // The target is the first "0" entry or the first position past the list,
                        // within beql.slot. For example, "5,0,7" with 3 slots gives 1, and "5,7"
                        // with 3 slots gives 2. If all open slots are filled, the target stays 0.
                        string[] gemStrs = gemStr.ToArray(',', true, true);
                        int currSlot = 0;
                        for (int i = 0; i < beql.slot; i++)
                        {
                            if (i < gemStrs.Length)
                            {
                                if (gemStrs[i] == "0")
                                {
                                    currSlot = i;
                                    break;
                                }
                            }
                            else
                            {
                                currSlot = i;
                                break;
                            }
                        }
                        slotIndex = currSlot;

                    }

                }
                    
                
            }

            string gemName = ug.BaseGem.name;
            Property property = new Property();
            // The gem's property JSON is turned into "name:value" lines for the popup text.
            property.InitValueFromJson(ug.BaseGem.property, string.Empty, false, false);
            string gemPty = property.ToStringArray(":", false).ToString("\n");
            //给按钮加方法




            Dictionary<string, Action> btns = new Dictionary<string, Action>();


            // Both buttons require this lookup to return a gem; without it the popup opens with no
            // actions.
            var upgrade = DataPort.gem.GetUserGemByGid(ug.BaseGem.id);
            if (upgrade != null)
            {
                // Inlay is offered only when equipment is selected, the exact same gem is not
                // already inlaid, and the equipment's level has at least one slot.
                if (ue != null && !hassameGem)
                {
                    Base_equip_lv beql = ue.BaseEquipLv;
                    if (beql.slot != 0)
                    {
                        WeakTip.onClickBtnNext(this, "OpenPutStone");
                        btns.Add(Language.Get(12059), () =>
                        {
                            JsonData parameters = new JsonData();
                            parameters["equipid"] = ue.id;
                            parameters["gid"] = ug.gid;
                            parameters["index"] = slotIndex;
                            // The lambda captures ue, ug and slotIndex as they are now, so the
                            // request targets the slot chosen at click time.
                            SocketController.api("Gem.Mosaic",
                                parameters,
                                d =>
                                {
                                    // The effect is spawned on equipStoneSlotCell[slotIndex], so
                                    // slotIndex must stay within the four slot cells.
                                    AddSlotEffGemUp(slotIndex);
                                    // 关闭宝石镶嵌确认弹窗。
                                    MainController.CloseUI("tipEquipStoneConfirm", true);
                                    UpdateCurrentPosition();
                                    SoundManager.I.PlayKeySound2D(audios[0]);
                                });
                        });
                    }
                }
                
                // Compose needs at least three of this gem and a nonzero nextStoneID; it sends
                // type 0 with the gem's gid, while OnClickOneComposeEquipStone sends type 1
                // without one.
                if (upgrade.num >= 3 && ug.BaseGem.nextStoneID != 0)
                {
                    btns.Add(Language.Get(12060), () =>
                    {
                        JsonData parameters = new JsonData();
                        parameters["gid"] = ug.gid;
                        parameters["type"] = 0;
                        SocketController.api("Gem.Composite",
                            parameters,
                            d =>
                            {
                                WeakTip.onClickBtnNext(this, "CompositeStone");
                                // 关闭宝石镶嵌确认弹窗。
                                MainController.CloseUI("tipEquipStoneConfirm", true);
                                UpdateCurrentPosition();
                                SoundManager.I.PlayKeySound2D(audios[0]);
                            });

                    });
                }
            }

            // The popup is anchored at the clicked bag cell and still opens when btns is empty,
            // showing only the name and properties.
            TipEquipStoneConfirmVo confirmTipVo = new TipEquipStoneConfirmVo(gemName, gemPty, btns, obj.transform.position);
            
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform,
                "tipEquipStoneConfirm",
                ViewState.Show, (object)confirmTipVo, true, true, false, null, false);
        }

        /// <summary>
        /// 点击装备栏位的镶嵌栏位，并进行操作。
        /// </summary>
        void OnPointerClickSlotCell(EquipStoneSlotCell cell)
        {
            User_equip ue = curEquipPosition == -1 ? null : commonCells[curEquipPosition].Data.originData as User_equip;

            User_gem ug = cell.GetEquipSlotGem();

            // An empty slot opens no popup.
            if (ug == null)
            {
                return;
            }

            string gemName = ug.BaseGem.name;

            Property property = new Property();
            property.InitValueFromJson(ug.BaseGem.property, string.Empty, false, false);
            string gemPty = property.ToStringArray(":", false).ToString("\n");
            bool flag = false;

            Dictionary<string, Action> btns = new Dictionary<string, Action>();


            if (ug != null)
            {
                // The level-up button is added only when DataPort reports that this equipment slot
                // can upgrade.
                flag = DataPort.equip.IsEquipSlotCanUpgrade(ue, ug);
                if (flag)
                {
                    btns.Add(Language.Get(12061), () =>
                    {
                        JsonData parameters = new JsonData();
                        parameters["equipid"] = ue.id;
                        parameters["gid"] = ug.gid;
                        // Level-up addresses the slot by the cell's position, while take-off looks
                        // it up with FindIndex.
                        parameters["index"] = cell.GetCurrentPosition();
                        SocketController.api("Gem.Lvup", 
                            parameters, 
                            d => {
                                MainController.CloseUI("tipEquipStoneConfirm", true);
                                UpdateCurrentPosition();
                            });
                    });

                }

                btns.Add(Language.Get(12062), () =>
                {
                    JsonData parameters = new JsonData();
                    parameters["type"] = 0;
                    parameters["id"] = ue.id;
                    // If the gid is missing from GemData, FindIndex returns -1 and that value is
                    // sent.
                    parameters["index"] = FindIndex(ue, ug);
                    SocketController.api("Gem.TakeOff",
                        parameters,
                        d =>
                        {
                            WeakTip.onClickBtnNext(this, "GetDownStone");
                            // 关闭宝石镶嵌确认弹窗。
                            MainController.CloseUI("tipEquipStoneConfirm", true);

                            UpdateCurrentPosition();
                        });
                });

                TipEquipStoneConfirmVo confirmTipVo = new TipEquipStoneConfirmVo(gemName, gemPty, btns, cell.transform.position);
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform,
                    "tipEquipStoneConfirm",
                    ViewState.Show, (object)confirmTipVo, true, true, false, null, false);
            }
        }
        
        /// <summary>
        /// Finds the position of the gem's gid among the equipment's GemData strings. For example,
        /// ["0","42"] with gid 42 gives 1. It returns -1 when the gid is not present.
        /// </summary>
        int FindIndex(User_equip ue, User_gem gem)
        {
            string[] gems = ue.GemData();
            var strGid = gem.gid.ToString();
            int index = -1;
            for (int i = 0; i < gems.Length; i++)
            {
                if (strGid == gems[i])
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// 更新石币仓库。
        /// </summary>
        void UpdateEquipBag()
        {
            List<User_gem> listUg = DataPort.gem.GetAllUserGem();
            // Sorting happens before SetData, so the bag shows gems in this order.
            SortStone(listUg);
            equipStoneBagController.SetData(listUg);
        }

        void SortStone(List<User_gem> listUg)
        {
            listUg.Sort((x, y) =>
            {
                // Higher BaseGem.lv comes first and ties are broken by ascending type; the level
                // sign is weighted by 10, so it always outweighs the type sign.
                int lvDiff = x.BaseGem.lv - y.BaseGem.lv;

                int typeDiff = x.BaseGem.type - y.BaseGem.type;

                int lv = lvDiff > 0 ? -1 : (lvDiff == 0 ? 0 : 1);

                int type = typeDiff < 0 ? -1 : (typeDiff == 0 ? 0 : 1);

                // For example, x at lv 3 type 2 against y at lv 2 type 1 gives lv -1 and type 1,
                // so rlt is -9 and x sorts first.
                int rlt = lv * 10 + type * 1;

                return rlt < 0 ? -1 : (rlt == 0 ? 0 : 1);
            });
        }

        protected override void OnAfterShow()
        {
            base.OnAfterShow();
        }

        protected override void OnBeforeShow()
        {
            // Cells from an earlier show are cleared and recreated, so commonCells always matches
            // equipsTrans one to one.
            clearCommonCells();

            //创建装备 cell 引用放在 commonCells 里面控制中心
            for (int i = 0; i < equipsTrans.Length; i++)
            {
                var cell = CommonCell.Create(equipsTrans[i]);
                cell.gameObject.SetActive(false);
                commonCells.Add(cell);
            }

            base.OnBeforeShow();

            // The selection is read here as well, so it is set before the first UpdateUI of this
            // show; UpdateUI then reads it again and clears firstEnter.
            if (firstEnter && Data != null)
            {
                curEquipPosition = Convert.ToInt32(Data["position"]);
            }

        }

        private void OnDestroy()
        {
            // Cells are cleared before the list is dropped, and Instance is reset so other code
            // stops reaching a destroyed screen.
            clearCommonCells();

            commonCells = null;

            equipStoneSlotCellVo = null;

            Instance = null;
        }



        void clearCommonCells()
        {
            if (commonCells != null)
            {
                foreach (var cell in commonCells)
                {
                    cell.Clear();
                }
                commonCells.Clear();
            }
        }

        public void UpdateUICurrentPostionNull()
        {
            // Only the slot row is redrawn, so the circle and the red nodes keep their state until
            // the next list refresh.
            curEquipPosition = -1;
            UpdateEquipStoneSlot();

        }
        /// <summary>
        /// 卸下当前装备的石头按钮
        /// </summary>
        public void OnClickOneUnEquipStone()
        {
            // With nothing selected, a system tip is shown and no request is sent.
            if (curEquipPosition == -1)
            {
                DataPort.tip.ViewSys(Language.Get(12063));
                return;
            }


            CommonCell cCell = commonCells[curEquipPosition];
            User_equip ue = cCell.Data.originData as User_equip;
            Dictionary<int, User_gem> dicGem = ue.Gems;
            if (dicGem.Count == 0)
            {
                DataPort.tip.ViewSys(Language.Get(12064));
                return;
            }

            if (dicGem.Count > 0)
            {
                JsonData parameters = new JsonData();
                parameters["id"] = ue.id;
                // Type 1 is sent without an index, unlike the single take-off, which sends type 0
                // with a slot index.
                parameters["type"] = 1;
                SocketController.api("Gem.TakeOff", parameters, d =>
                {
                    WeakTip.onClickBtnNext(this, "GetDownStone");

                    UpdateCurrentPosition();
                });
                return;
            }
        }
        public void OnClickCloseBtn()
        {
            MainController.CloseUI("EquipsStone");
        }

        /// <summary>
        /// 一键合成按钮
        /// </summary>
        public void OnClickOneComposeEquipStone()
        {
            List<User_gem> listUg = DataPort.gem.GetAllUserGem();
            // Only gems that have a next stage (nonzero nextStoneID) are considered for compose.
            listUg = listUg.FindAll((d) =>
            {
                return d.BaseGem.nextStoneID != 0;
            });
            //没有可合成的
            if (listUg.Count <= 0)
            {
                DataPort.tip.ViewSys(Language.Get(12065));
            }

            bool composite = false;
            foreach (var gem in listUg)
            {

                // One stack of three or more is enough to send the request.
                if (gem.num >= 3)
                {
                    composite = true;
                    break;
                }
                    
            }
            if (composite)
            {
                JsonData parameters = new JsonData();
                parameters["type"] = 1;
                SocketController.api("Gem.Composite",parameters, d =>
                {
                    // The full UpdateUI redraws the list, slots and bag; firstEnter is already
                    // false, so the selection is kept.
                    UpdateUI();
                });
            }
            else
            {
                WeakTip.onClickBtnNext(this, "CompositeStone");
                DataPort.tip.ViewSys(Language.Get(12066));
            }
        }

        public void AddSlotEffGemUp(int slotIndex)
        {
            // slotIndex is an inlay slot number, valid from 0 to 3.
            AddEffGemUp(equipStoneSlotCell[slotIndex].transform);
        }

        public void AddEffGemUp(Transform transform)
        {
            ObjectPoolManager.Spawn(fx_gemUp,transform,3);
        }

        public void OnClickGoToStoneUI()
        {
            // Closes this screen and two related screens before opening "CopyActiv_dig"; nothing
            // happens while Instance is null.
            if (EquipStoneController.Instance)
            {
                MainController.CloseUI("EquipsStone");
                MainController.CloseUI("EquipsStrengthen");
                MainController.CloseUI("HeroUpgradeMainRole");
                MainController.OpenUI("CopyActiv_dig");
            }
        }
    }
