/*
 * Shows where an item can be obtained. setData turns the award (a key string or any other object)
 * into a CommonCell on the right and looks up its sources through DataPort.getWay. It flattens
 * those sources into list, plus a separate listCopy for Copy entries. updateView wires the
 * TableView delegates: when listCopy has entries, row 0 is one GetWayCellToCopy cell holding all
 * of them, and every other row is a GetWayCellTo over list. OnBeforeEnter installs these delegates
 * before setData reloads the view, and reads the award from UIViewPipeline under "GetWayTo".
 * GetWayToVo carries one source entry.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FluorineFx;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DarkTonic.MasterAudio;

/// <summary>
/// 获取之路
/// </summary>
namespace GetWayTo
{
    public class GetWayTo : MonoBehaviour
    {
        [SerializeField]
        private LanguageLabel txt_title;

        //两个cell预制体
        [SerializeField]
        private GetWayCellItem cellInfo;
        [SerializeField]
        private GetWayCellTo cellToRes;
        [SerializeField]
        private GetWayCellToCopy cellToCopyRes;

        [SerializeField]
        private TableView view;

        //右侧
        [SerializeField]
        private GameObject icoParent;
        [SerializeField]
        private LanguageLabel txt_name;
        [SerializeField]
        private LanguageLabel txt_info;

        //重组后数组
        List<GetWayToVo> list;
        //副本数组
        List<GetWayToVo> listCopy;
        //传进来的物品list
        private object award;
        private CommonCell cellComm;

        /// <summary>
        /// Set in Start and cleared in OnDestroy, so it is null before Start has run and after the
        /// panel is destroyed.
        /// </summary>
        public static GetWayTo instance;

        void Start()
        {
            instance = this;
        }

        /// <summary>
        /// The two prefab templates are hidden because cells are cloned from them. updateView runs
        /// before setData so that ReloadData already has the delegates to query.
        /// </summary>
        public void OnBeforeEnter()
        {
            cellToRes.gameObject.SetActive(false);
            cellToCopyRes.gameObject.SetActive(false);
            updateView();
            object _award = UIViewPipeline.Get("GetWayTo");
            setData(_award);
        }

        /// <summary>
        /// 获取之路详情
        /// </summary>
        public void setData(object _award)
        {
            if (this.list != null)
            {
                this.list.Clear();
            }

            this.list = new List<GetWayToVo>();
            this.listCopy = new List<GetWayToVo>();
            // A string award is treated as a key. When ToArray(':') yields only one piece, ":0" is
            // appended so the key always carries a second part, e.g. "pf_12" becomes "pf_12:0".
            bool isString = _award.GetType() == typeof(string);
            if (isString)
            {
                string[] sPram = (_award as string).ToArray(':');
                //没有data，人工补
                if (sPram.Length == 1)
                {
                    award = _award + ":0";
                }
                else
                {
                    award = _award;
                }
            }
            else
            {
                award = _award;
            }

            // The existing common cell is reused by replacing its Data; only the first call
            // creates one under icoParent. Its Data then supplies the name, the info text and the
            // award key used for lookup and for every row.
            if (cellComm != null)
            {
                cellComm.Data = new CommonCellData(award);
            }
            else
            {
                cellComm = CommonCell.Create(icoParent.transform, award);
            }
            cellComm.onPointerClick += onClickCell;

            txt_name.text = cellComm.Data.name;
            txt_info.text = cellComm.Data.info;
            Type originType = cellComm.Data.originData.GetType();
            // For a rune, the info text becomes its properties multiplied by the item count, e.g.
            // a count of 3 triples each value. The count is then set to 0 before the cell redraws.
            if(originType== typeof(Base_rune))
            {
                Property prop = new Property();
                prop.InitValueFromJson((cellComm.Data.originData as Base_rune).property);
                prop *= (float)cellComm.Data.num;
                txt_info.text = prop.ToStringArray("+").ToString(" ");
                cellComm.Data.num = 0;
                cellComm.UpdateUI();
            }

            Dictionary<GoToType, List<GetWayToVo>> dataPF = null;
            Dictionary<GoToType, List<GetWayToVo>> dataP = null;
            if (_award.GetType() == typeof(string))
            {
                string[] sPram = (_award as string).ToArray(':');
                // The part before ':' is split on '_'. For a "pf" key, sPram2[1] must exist or the
                // lookup below throws.
                string[] sPram2 = sPram[0].ToArray('_');
                // For "pf_" keys, sources for "pf_id" and "p_id" are merged. Copies of the
                // dictionaries are taken, but the lists inside are shared with DataPort.getWay, so
                // the Vip list is copied before AddRange. Only Vip entries are combined; other
                // duplicate keys keep the pf entry.
                if(sPram2[0].Equals("pf"))
                {

                    Dictionary<GoToType, List<GetWayToVo>> dataPF1 = DataPort.getWay.GetData("pf_"+sPram2[1]);
                    if(dataPF1!=null)
                        dataPF= new Dictionary<GoToType, List<GetWayToVo>>(dataPF1);
                    Dictionary<GoToType, List<GetWayToVo>> dataP1 = DataPort.getWay.GetData("p_" + sPram2[1]);
                    if(dataP1!=null)
                        dataP = new Dictionary<GoToType, List<GetWayToVo>>(dataP1);
                    if (dataPF == null)
                    {
                        dataPF = dataP;
                    }
                    else if (dataP != null)
                    {
                        foreach (GoToType k in dataP.Keys)
                        {
                            if (!dataPF.ContainsKey(k))
                            {
                                dataPF.Add(k, dataP[k]);
                            }
                            else if (k == GoToType.Vip)
                            {
                                dataPF[k] = new List<GetWayToVo>(dataPF[k]);
                                dataPF[k].AddRange(dataP[k]);
                            }
                        }
                    }
                }
            }
            // Falls back to the award key of the common cell when the string path found nothing or
            // the award was not a string. With no data at all the list stays empty and the view is
            // reloaded empty.
            if (dataPF == null)
            {
                string str = cellComm.Data.award;
                dataPF = DataPort.getWay.GetData(str);
            }
            if (dataPF == null) { view.ReloadData(); return; }

            //特殊处理的流程
            GetWayToVo opCopy = null;
            GetWayToVo opShop = null;
            GetWayToVo opShopLadder = null;
            GetWayToVo opShopGuild = null;
            GetWayToVo opCard = null;
            GetWayToVo opMonster = null;
            GetWayToVo opChange = null;
            GetWayToVo opGuildFight = null;
            GetWayToVo opWorldBoss = null;
            // Collects Kill, Magic, Pig and Tower entries, which are placed ahead of every other
            // row at the end.
            List<GetWayToVo> listFirst = new List<GetWayToVo>();

            // Dictionary keys are unique, so each special branch runs at most once. A second card
            // key (CardHero after CardEquip, or either after Monster) falls through to the generic
            // branch because opCard is already set.
            foreach (GoToType k in dataPF.Keys)
            {
                List<GetWayToVo> v = dataPF[k];
                // Vip becomes one synthetic entry whose vipLvs collects each entry's vipLv in
                // order, e.g. entries at levels 3 and 5 give [3, 5]. The list must be non-null
                // here.
                if (opCopy == null && k == GoToType.Vip)
                {
                    opCopy = new GetWayToVo(GoToType.Vip);
                    opCopy.vipLvs = new List<int>();
                    for(int i=0;i<v.Count;i++)
                    {
                        opCopy.vipLvs.Add(v[i].vipLv);
                    }
                }
                else if (opShop == null && k == GoToType.Shop)
                {
                    // Shop-like slots keep only the first entry of their list, or a fresh entry of
                    // that type when the list is null.
                    opShop = v != null ? v[0] : new GetWayToVo(GoToType.Shop);
                }
                else if (opShopLadder == null && k == GoToType.LadderShop)
                {
                    opShopLadder = v != null ? v[0] : new GetWayToVo(GoToType.LadderShop);
                }
                else if (opShopGuild == null && k == GoToType.GuildShop)
                {
                    opShopGuild = v != null ? v[0] : new GetWayToVo(GoToType.GuildShop);
                }
                else if (opGuildFight == null && k == GoToType.GuildFight)
                {
                    opGuildFight = v != null ? v[0] : new GetWayToVo(GoToType.GuildFight);
                }
                else if(opWorldBoss == null && k == GoToType.WorldBoss)
                {
                    opWorldBoss = v != null ? v[0] : new GetWayToVo(GoToType.WorldBoss);
                }
                else if (opCard == null && (k == GoToType.CardHero || k == GoToType.CardEquip))
                {
                    opCard = v != null ? v[0] : new GetWayToVo(k == GoToType.CardHero ? GoToType.CardHero : GoToType.CardEquip);
                }
                else if (opMonster == null && k == GoToType.Monster)
                {
                    // A Monster key sets the card slot to a CardPokedex entry, replacing any card
                    // entry chosen earlier. It reads originData as Base_monster: its chapter fills
                    // copyType when no list exists, and quality above 1 adds a MonsterChange
                    // entry.
                    opCard = new GetWayToVo(GoToType.CardPokedex);
                    if (v != null)
                        opMonster = v[0];
                    else
                    {
                        opMonster = new GetWayToVo(GoToType.Monster);
                        opMonster.copyType = (cellComm.Data.originData as Base_monster).chapter;
                    }

                    if ((cellComm.Data.originData as Base_monster).quality > 1)
                        opChange = new GetWayToVo(GoToType.MonsterChange) { copyType = (cellComm.Data.originData as Base_monster).chapter };
                    
                }
                else if (k == GoToType.Copy)
                {
                    // All Copy entries go to listCopy and are shown together in row 0 rather than
                    // as separate rows.
                    listCopy.AddRange(v);
                }
                else if (v != null)
                {
                    // Generic entries are deduplicated by gotoType across both list and listFirst,
                    // so two entries of the same type yield one row, the first seen. Setting i to
                    // Count ends the scan early.
                    bool isSame = false;
                    for (int j = 0; j < v.Count; j++)
                    {
                        isSame = false;
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i].gotoType == v[j].gotoType)
                            {
                                isSame = true;
                                i = list.Count;
                            }
                        }
                        if (!isSame)
                        {
                            for (int i = 0; i < listFirst.Count; i++)
                            {
                                if (listFirst[i].gotoType == v[j].gotoType)
                                {
                                    isSame = true;
                                    i = listFirst.Count;
                                }
                            }
                        }
                        if (!isSame)
                        {
                            if (v[j].gotoType == GoToType.Kill || v[j].gotoType == GoToType.Magic || v[j].gotoType == GoToType.Pig || v[j].gotoType == GoToType.Tower)
                            {
                                listFirst.Add(v[j]);
                            }
                            else
                            {
                                list.Add(v[j]);
                            }
                        }
                    }
                }
            }

            //特殊处理的流程
            if (opCopy != null)
                list.Insert(0, opCopy);
            // Every Insert(0) pushes earlier inserts down. Together with the Vip insert above, the
            // final front order is WorldBoss, GuildFight, card, MonsterChange, Monster, GuildShop,
            // LadderShop, Shop, Vip, followed by the generic rows.
            if (opShop != null)
                list.Insert(0, opShop);
            if (opShopLadder != null)
                list.Insert(0, opShopLadder);
            if (opShopGuild != null)
                list.Insert(0, opShopGuild);
            if (opMonster != null)
                list.Insert(0, opMonster);
            if (opChange != null)
                list.Insert(0, opChange);
            if (opCard != null)
                list.Insert(0, opCard);
            if (opGuildFight != null)
                list.Insert(0, opGuildFight);
            if(opWorldBoss!=null)
                list.Insert(0,opWorldBoss);

            // The Kill/Magic/Pig/Tower rows are put in front by appending list to listFirst and
            // adopting that list.
            if (listFirst.Count > 0)
            {
                listFirst.AddRange(list);
                list = listFirst;
            }

            view.ReloadData();
        }
        /// <summary>
        /// Re-queries the delegates against the current lists without rebuilding them.
        /// </summary>
        public void reload()
        {
            view.ReloadData();
        }

        void updateView()
        {
            // One extra row for the grouped copy cell when listCopy is non-empty, e.g. 3 copies
            // and 4 other sources give 5 rows.
            view.delegateNumberOfCells = ((t) =>
            {
                return (listCopy.Count > 0 ? 1 : 0) + list.Count;
            });
            // Row 0 with copies is 165 when the copy cell's table is inactive. Otherwise it is
            // 254, 344 or 434 for 1 to 3 copies (90 more per copy), and 532 for more. All other
            // rows are 165.
            view.delegateSizeOfIndex = ((t, i) =>
            {
                if (i == 0 && listCopy.Count > 0)
                {
                    if (GetWayCellToCopy.instance && !GetWayCellToCopy.instance.tbViewAct())
                        return 165 / 1f;
                    if (listCopy.Count == 1)
                        return 254 / 1f;
                    if (listCopy.Count == 2)
                        return 344 / 1f;
                    if (listCopy.Count == 3)
                        return 434 / 1f;
                    return 532 / 1f;
                }
                return (165 / 1f);
            });

            // Separate identifiers keep copy and other cells in different reuse pools, so a
            // dequeued cell has the component the branch below expects.
            view.delegateIdentifierOfIndex = ((t, i) =>
            {
                if (i == 0 && listCopy.Count > 0)
                    return "GetWayToCopy";
                return "GetWayToOther";
            });
            view.delegateTransformOfIndex = ((t, i) =>
            {
                // A recycled cell is used if available; otherwise one is cloned from the matching
                // template.
                RectTransform cell = t.DequeueReusabelCell(i);
                if (cell == null)
                {
                    if (i == 0 && listCopy.Count > 0)
                    {
                        cell = Instantiate(cellToCopyRes).gameObject.GetComponent<RectTransform>();
                    }
                    else
                    {
                        cell = Instantiate(cellToRes).gameObject.GetComponent<RectTransform>();
                    }
                }
                if (i == 0 && listCopy.Count > 0)
                {
                    GetWayCellToCopy cellToCopy2 = cell.GetComponent<GetWayCellToCopy>();
                    cellToCopy2.setData(listCopy);
                }
                else
                {
                    GetWayCellTo cellTo = cell.GetComponent<GetWayCellTo>();
                    // Subtracting the copy-row offset maps table rows to list, e.g. with copies
                    // present row 2 shows list[1].
                    cellTo.setData(list[i - (listCopy.Count > 0 ? 1 : 0)], cellComm.Data.award);
                }
                // Clones start inactive because their templates were deactivated in OnBeforeEnter.
                cell.gameObject.SetActive(true);
                return cell;
            });
        }

        public void OnClickClose()
        {
            UIViewSwitcher.LoadToState(null, "GetWayTo", ViewState.Hide);
        }

        private void onClickCell(CommonCell obj)
        {

        }

        /// <summary>
        /// Releases the common cell and clears the static instance so nothing keeps the destroyed
        /// panel.
        /// </summary>
        private void OnDestroy()
        {
            if (cellComm)
            {
                cellComm.Clear();
            }
            cellComm = null;
            instance = null;
        }

    }

    /// <summary>
    /// One acquisition source. copyID defaults to -1 and copyType to 1; vipLvs is filled only on
    /// the synthetic Vip entry.
    /// </summary>
    public class GetWayToVo
    {
        /// <summary>
        /// 传进来的物品ID
        /// </summary>
        public int copyID = -1;
        public int copyType = 1;
        public string name;
        public string info;
        public GoToType gotoType;
        public bool isOpen;
        public int vipLv;
        public List<int> vipLvs;
        public GetWayToVo(GoToType _gotoType, int _copyID = -1)
        {
            this.copyID = _copyID;
            this.gotoType = _gotoType;
        }
    }
}
