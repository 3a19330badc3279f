/*
 * Six-step guide that leads from the hero list to a deployed hero's rune slot and on to sweeping a
 * three-star copy for that rune. Three callbacks choose targets at run time. findFinger picks the
 * hero card and rewrites the "空" step's next type to that hero's view, findFingerEquip picks a
 * rune cell, and findFingerGetWay picks a sweep button in the get-way list. Each finder that
 * disables a TableView has a matching destroy callback that enables it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace Weak.Step
{
    /// <summary>
    /// 扫荡英雄符文
    /// </summary>
    public class WeakTip_StMisSweepRune : WeakTip_Step
    {
        /// <summary>
        /// Set by findFinger to the chosen card's pet id, which forms the "HeroPet" + pid next
        /// type.
        /// </summary>
        private int pid;
        public WeakTip_StMisSweepRune()
            : base()
        {

        }

        protected override void addData()
        {
            viewname = "HeroPet";
            List<WeakTip_Vo> listvo = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "打开英雄界面";
            tipsvo.isOrderPass = true;
            tipsvo.nextTypes.Add("HeroPetAwake");
            tipsvo.findContTrans = "FloorBtns/BtnHero_Click";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "点击可获取的卡牌";
            tipsvo.delayShow = 0.1f;
            tipsvo.nextTypes.Add("HeroPetAwake");
            tipsvo.findContTrans = "h";
            tipsvo.findContFunc = findFinger;
            tipsvo.destroyFunc = destroyFunc;
            tipsvo.nextFunc = nextFunc;
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "空";
            // "HeroPet1000" is only the starting value; findFinger replaces it once it picks a
            // card.
            tipsvo.nextTypes.Add("HeroPet1000");
            tipsvo.isCricle = false;
            tipsvo.isFinger = false;
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "符文按钮";
            tipsvo.delayShow = 0.2f;
            tipsvo.nextTypes.Add("Rune");
            tipsvo.findContTrans = "f";
            tipsvo.findContFunc = findFingerEquip;
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "获取路径扫荡按钮";
            tipsvo.delayShow = 0.2f;
            tipsvo.nextTypes.Add("RaidsStart");
            tipsvo.findContTrans = "f";
            tipsvo.findContFunc = findFingerGetWay;
            tipsvo.destroyFunc = destroyGetWayFunc;
            tipsvo.msg = Language.Get(49048);
            tipsvo.msgPos = new Vector2(12, -271);
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "扫荡按钮";
            tipsvo.delayShow = 0.3f;
            tipsvo.nextTypes.Add("f");
            tipsvo.findContTrans = "Raids/BtnRaids1";
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        /// <summary>
        /// Collects the content rows, sorts them top to bottom with sort, and takes the first
        /// GetWayCellToCopyBtn whose getIs3Star is true. Nothing happens if no such cell exists or
        /// if action is null.
        /// </summary>
        private void findFingerGetWay(Action<GameObject> action)
        {
            GameObject bobj = GameObject.Find("cellGotoCopy(Clone)/VerticalTableView/Content");
            if (bobj)
            {
                Transform parent = bobj.transform;
                List<Transform> list = new List<Transform>();
                for (int i = 0; i < parent.childCount; i++)
                {
                    list.Add(parent.GetChild(i));
                }
                list.Sort(sort);
                for (int i = 0; i < list.Count; ++i)
                {
                    GetWayCellToCopyBtn gwctcb = list[i].GetComponent<GetWayCellToCopyBtn>();
                    if (gwctcb != null && gwctcb.getIs3Star)
                    {
                        if (action != null)
                        {
                            // The cell's grandparent holds the TableView, which is the
                            // "cellGotoCopy(Clone)/VerticalTableView" object that
                            // destroyGetWayFunc enables again.
                            TableView tv = gwctcb.transform.parent.parent.GetComponent<TableView>();
                            if (tv)
                            {
                                tv.enabled = false;
                            }
                            Transform trans = gwctcb.transform.FindChild("btn_sweep");
                            // A new RectTransform placed under "btn_sweep" with its local values
                            // kept, so action receives an object at the button's spot.
                            GameObject obj = new GameObject("fingerCont");
                            obj.AddComponent<RectTransform>();
                            obj.transform.SetParent(trans, false);
                            action(obj);
                            // After action, the marker is moved up to the table's parent with
                            // worldPositionStays true. It keeps its on-screen position but no
                            // longer belongs to the cell.
                            obj.transform.SetParent(gwctcb.transform.parent.parent.parent, true);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders rows by localPosition.y, highest first. For example, rows at y 120 and -40 sort
        /// as 120 then -40, and equal y values compare as 0.
        /// </summary>
        private int sort(Transform a, Transform b)
        {
            if (a.localPosition.y > b.localPosition.y)
            {
                return -1;
            }
            else if (a.localPosition.y < b.localPosition.y)
            {
                return 1;
            }
            return 0;
        }

        private void destroyGetWayFunc()
        {
            GameObject bobj = GameObject.Find("cellGotoCopy(Clone)/VerticalTableView");
            if (bobj)
            {
                TableView tv = bobj.GetComponent<TableView>();
                if (tv)
                {
                    tv.enabled = true;
                }
            }
        }

        /// <summary>
        /// Walks Content's rows and their cards for the first placed pet (position above 0) that
        /// passes CanEquipRuneIndex(1) and whose row sits at canvas y -380 or higher. That card's
        /// pid is stored, the TableView is disabled, and the card is passed to action.
        /// </summary>
        private void findFinger(Action<GameObject> action)
        {
            GameObject bobj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (bobj)
            {
                Transform parent = bobj.transform.FindChild("Content");
                if (parent)
                {
                    int runeInx = 1;
                    //是否已经确定符文可以扫荡了
                    bool isfindf = false;
                    for (int i = 0, count = parent.childCount; i < count; i++)
                    {
                        Transform obj = parent.GetChild(i);
                        for (int j = 0; j < obj.childCount; ++j)
                        {
                            HeroPetCard card = obj.GetChild(j).GetComponent<HeroPetCard>();
                            if (card != null && card.UserPet != null && card.UserPet.position > 0 && card.CanEquipRuneIndex(runeInx))
                            {
                                isfindf = true;
                                //显示
                                Vector2 localPos = card.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
                                if (localPos.y >= -380)
                                {
                                    pid = card.UserPet.pid;
                                    // Finds the step named "空" and replaces its next types with
                                    // "HeroPet" + pid, so pid 1005 gives "HeroPet1005". Setting n
                                    // to 100 ends the loop after the first match.
                                    for (int n = 0; n < ListStep[0].Count; ++n)
                                    {
                                        if (ListStep[0][n].name.Equals("空"))
                                        {
                                            ListStep[0][n].nextTypes.Clear();
                                            ListStep[0][n].nextTypes.Add("HeroPet" + pid);
                                            n = 100;
                                        }
                                    }
                                    TableView tv = bobj.GetComponent<TableView>();
                                    if (tv)
                                    {
                                        tv.enabled = false;
                                    }
                                    if (action != null)
                                    {
                                        action(card.gameObject);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes two passes over the rune cells. It first looks for a cell that passes both
        /// IsCanGetRune and is3StarCopy, and otherwise takes any cell that passes IsCanGetRune. The
        /// first hit goes to action.
        /// </summary>
        private void findFingerEquip(Action<GameObject> action)
        {
            GameObject bobj = GameObject.Find("UpContent/Rune");
            if (bobj)
            {
                bool isfindf = false;
                Transform parent = bobj.transform;
                if (isfindf == false)
                {
                    //计算涂徐的符文
                    for (int i = 0; i < parent.childCount; ++i)
                    {
                        RunePropertyCell rpcell = parent.GetChild(i).GetComponent<RunePropertyCell>();
                        if (rpcell != null && rpcell.IsCanGetRune() && rpcell.is3StarCopy())
                        {
                            if (action != null)
                            {
                                action(rpcell.gameObject);
                                return;
                            }
                        }
                    }
                    for (int i = 0; i < parent.childCount; ++i)
                    {
                        RunePropertyCell rpcell = parent.GetChild(i).GetComponent<RunePropertyCell>();
                        if (rpcell != null && rpcell.IsCanGetRune())
                        {
                            if (action != null)
                            {
                                action(rpcell.gameObject);
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Enables the hero list TableView that findFinger disabled.
        /// </summary>
        private void destroyFunc()
        {
            GameObject bobj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (bobj)
            {
                TableView tv = bobj.GetComponent<TableView>();
                if (tv)
                {
                    tv.enabled = true;
                }
            }
        }

        /// <summary>
        /// Calls act with 1 when the clicked GameObject has a "FingCircle(Clone)" child and with 0
        /// otherwise. A non-GameObject argument returns without calling act.
        /// </summary>
        private void nextFunc(object gobj, Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            Transform ts = (gobj as GameObject).transform.FindChild("FingCircle(Clone)");
            if (ts)
            {
                if (act != null)
                {
                    act(1);
                }
            }
            else
            {
                if (act != null)
                {
                    act(0);
                }
            }
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        public override bool isCanStep(Base_openFunc _data = null)
        {
            return DataPort.pet.HasGetWayRune();
        }
    }
}
