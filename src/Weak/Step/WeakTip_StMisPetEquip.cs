/*
 * Builds a five-step guided tip sequence on the HeroPet view. It leads to a card able to equip a
 * rune, then to a rune slot, then to an open source in the get-way list. findFinger looks for rune
 * slot 0 and falls back to slot 1 when no card has slot 0 available. orderNext points at the first
 * on-screen match and, like nextFunc, writes the card's pid into the placeholder step named "空".
 * findFingerEquip prefers a slot that can be worn now, otherwise one whose rune can be obtained,
 * and then shows an extra message. Each TableView disabled by a finder is re-enabled by a matching
 * destroy callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weak.Step
{
	public class WeakTip_StMisPetEquip : WeakTip_Step
	{
        /// <summary>
        /// Pet id of the card last chosen by orderNext or nextFunc, written into the placeholder
        /// step as "HeroPet"+pid.
        /// </summary>
        private int pid = 0;

        public WeakTip_StMisPetEquip() : base()
		{
		}
		override protected void addData()
		{
			viewname = "HeroPet";

			List<WeakTip_Vo> data = new List<WeakTip_Vo>();
			WeakTip_Vo temp;
            //1
            temp = new WeakTip_Vo();
            temp.name = "打开英雄界面";
            temp.isOrderPass = true;		//表示optional  true时可越过
            temp.nextTypes.Add("HeroPetAwake");
            temp.findContTrans = "FloorBtns/BtnHero_Click";
            data.Add(temp);

            //1.1
            temp = new WeakTip_Vo();
            temp.name = "点击可穿戴的卡牌";
            temp.delayShow = 0.1f;
            temp.nextTypes.Add("HeroPetAwake");
            // The card is found, checked and released through the callbacks findFinger, nextFunc
            // and destroyFunc.
            temp.findContTrans = "h";
            temp.findContFunc = findFinger;
            temp.destroyFunc = destroyFunc;
            temp.nextFunc = nextFunc;                   //类型为Action<object, System.Action<int>>  object为任意值，System.Action返回next所在位置
            data.Add(temp);

            //1.2 最后一排时需要
            temp = new WeakTip_Vo();
            temp.name = "空";
            // Default key, replaced with "HeroPet"+pid once a card is chosen.
            temp.nextTypes.Add("HeroPet1000");
            temp.isCricle = false;
            temp.isFinger = false;
            data.Add(temp);

            //2
            temp = new WeakTip_Vo();
            temp.name = "符文按钮";
            temp.delayShow = 0.2f;
            temp.nextTypes.Add("Rune");
            temp.findContTrans = "f";
            temp.soundKey = "click_1";
            // The rune slot to point at is chosen by findFingerEquip.
            temp.findContFunc = findFingerEquip;
            data.Add(temp);

            //3
            temp = new WeakTip_Vo();
            temp.name = "获取路径按钮";
            temp.delayShow = 0.2f;
            temp.nextTypes.Add("f");
            temp.findContTrans = "f";
            temp.soundKey = "click_2";
            // The target comes from findFingerGetWay, and destroyGetWayFunc re-enables the list
            // that it disables.
            temp.findContFunc = findFingerGetWay;
            temp.destroyFunc = destroyGetWayFunc;
            data.Add(temp);

            ListStep.Add(data);
		}

        /// <summary>
        /// Points at the first GetWayCellToCopyBtn in child order whose getIsOpen is true; with
        /// none, action is never called. A new "fingerCont" object with a RectTransform is placed
        /// at the cell's local origin and handed to action. It is then moved to the cell's
        /// great-grandparent while keeping its world position, so it stays on the cell's spot but
        /// leaves the list content. If action is null, the method still returns at the first open
        /// cell without disabling the list.
        /// </summary>
        void findFingerGetWay(System.Action<GameObject> action)
        {
            GameObject tableGameObj = GameObject.Find("cellGotoCopy(Clone)/VerticalTableView/Content");
            if (tableGameObj)
            {
                Transform tableContentTrans = tableGameObj.transform;

                for (int j = 0; j < tableContentTrans.childCount; j++)
                {
                    GetWayCellToCopyBtn cell = tableContentTrans.GetChild(j).GetComponent<GetWayCellToCopyBtn>();
                    if (cell != null && cell.getIsOpen)
                    {
                        if (action != null)
                        {
                            // cell.transform.parent.parent is the VerticalTableView that
                            // destroyGetWayFunc later re-enables by path.
                            TableView tableTemp = cell.transform.parent.parent.GetComponent<TableView>();
                            if (tableTemp)
                            {
                                tableTemp.enabled = false;
                            }
                            GameObject fingerContainer = new GameObject("fingerCont");
                            fingerContainer.AddComponent<RectTransform>();
                            fingerContainer.transform.SetParent(cell.transform, false);
                            action(fingerContainer);
                            fingerContainer.transform.SetParent(cell.transform.parent.parent.parent, true);
                        }
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Re-enables the get-way list's TableView that findFingerGetWay disabled.
        /// </summary>
        void destroyGetWayFunc()
        {
            GameObject tableGameObj = GameObject.Find("cellGotoCopy(Clone)/VerticalTableView");
            if (tableGameObj)
            {
                TableView tableTemp = tableGameObj.GetComponent<TableView>();
                if (tableTemp)
                {
                    tableTemp.enabled = true;
                }
            }
        }
        /// <summary>
        /// Two passes in plain child order, with no sort: first cards with position above 0, then
        /// any card. Each pass asks CanEquipRuneIndex(0) and, if a full pass finds no card for
        /// index 0, restarts at the first row with index 1. With three rows and no card for slot 0,
        /// rows 0–2 are checked with 0; i then becomes -1, the loop raises it to 0, and rows 0–2
        /// are checked with 1. A match that orderNext rejects as off-screen still sets isDempty, so
        /// that pass skips the index-1 retry.
        /// </summary>
        void findFinger(System.Action<GameObject> action)
        {
            GameObject tableGameObj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (tableGameObj)
            {
                Transform tableContentTrans = tableGameObj.transform.FindChild("Content");
                if (tableContentTrans)
                {
                    int nextIndex = 0;      //给cell使用的序号
                    bool isDempty = false;  //找找是否有符合 在该类型位置
                    // The row count is taken once, and the retry test compares i with its last
                    // index.
                    int contLen = tableContentTrans.childCount;
                    for (int i = 0; i < contLen; i++)
                    {
                        Transform allLineTrans = tableContentTrans.GetChild(i);
                        for (int j = 0; j < allLineTrans.childCount; j++)
                        {
                            HeroPetCard cell = allLineTrans.GetChild(j).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.UserPet.position > 0 && cell.CanEquipRuneIndex(nextIndex))
                            {
                                isDempty = true;
                                if (orderNext(cell, tableGameObj, action))
                                {
                                    return;
                                }
                            }
                        }
                        // Only one retry per pass, since nextIndex is 1 afterwards and this test
                        // then fails.
                        if (!isDempty && nextIndex == 0 && i == contLen - 1)
                        {
                            nextIndex++;
                            i = -1;
                            continue;
                        }
                    }
                    //已上阵 找不到符合条件的来 开始检索所有人
                    nextIndex = 0;
                    // Both retry values are reset so the second pass also starts with slot 0.
                    isDempty = false;
                    for (int i = 0; i < contLen; i++)
                    {
                        Transform allLineTrans = tableContentTrans.GetChild(i);
                        for (int j = 0; j < allLineTrans.childCount; j++)
                        {
                            HeroPetCard cell = allLineTrans.GetChild(j).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.CanEquipRuneIndex(nextIndex))
                            {
                                isDempty = true;
                                if (orderNext(cell, tableGameObj, action))
                                {
                                    return;
                                }
                            }
                        }
                        if (!isDempty && nextIndex == 0 && i == contLen - 1)
                        {
                            nextIndex++;
                            i = -1;
                            continue;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Accepts the card only if its row's canvas y is at least -380; for example, -100 passes
        /// and -400 fails. On accept it writes "HeroPet"+pid into the first step named "空",
        /// disables the card table's TableView until destroyFunc runs, and points at the card.
        /// </summary>
        bool orderNext(HeroPetCard cell, GameObject b, System.Action<GameObject> action)
        {
            Vector2 vect = cell.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
            if (vect.y >= -380)
            {
                pid = cell.UserPet.pid;
                for (int i = 0; i < ListStep[0].Count; i++)
                {
                    if (ListStep[0][i].name.Equals("空"))
                    {
                        ListStep[0][i].nextTypes.Clear();
                        ListStep[0][i].nextTypes.Add("HeroPet" + pid);
                        i = 100;
                    }
                }
                TableView tableTemp = b.GetComponent<TableView>();
                if (tableTemp)
                {
                    tableTemp.enabled = false;
                }
                if (action != null)
                {
                    action(cell.gameObject);
                }
                return true;
            }
            return false;
        }

        //已放好 加入符文按钮
        void findFingerEquip(System.Action<GameObject> action)
        {
            // Looks only at direct children of "UpContent/Rune". The first RunePropertyCell that
            // can be worn now is pointed at; if any such cell exists, the fallback is skipped even
            // when action is null. Otherwise the first cell whose rune can be obtained is pointed
            // at, and message 49041 is shown through WeakTip.instances at (0, -50). With neither,
            // nothing is pointed at.
            GameObject rootUpLvObj = GameObject.Find("UpContent/Rune");
            if (rootUpLvObj)
            {
                bool isFind = false;

                Transform contTemp = rootUpLvObj.transform;
                for (int i = 0; i < contTemp.childCount; i++)
                {
                    RunePropertyCell cell = contTemp.GetChild(i).GetComponent<RunePropertyCell>();
                    if (cell != null && cell.isCanWearRune())
                    {
                        isFind = true;
                        if (action != null)
                        {
                            action(cell.gameObject);
                            return;
                        }
                    }
                }
                //没找到
                if (!isFind)
                {
                    for (int i = 0; i < contTemp.childCount; i++)
                    {
                        RunePropertyCell cell = contTemp.GetChild(i).GetComponent<RunePropertyCell>();
                        if (cell != null && cell.IsCanGetRune() && action != null)
                        {
                            action(cell.gameObject);
                            WeakTip.instances.setMsgTemp(Language.Get(49041, null, '#'), new Vector2(0, -50));
                            return;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Re-enables the card table's TableView that orderNext disabled.
        /// </summary>
        void destroyFunc()
        {
            GameObject tableGameObj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (tableGameObj)
            {
                TableView tableTemp = tableGameObj.GetComponent<TableView>();
                if (tableTemp)
                {
                    tableTemp.enabled = true;
                }
            }
        }
        /// <summary>
        /// Click check for the card step. It accepts a card able to equip rune slot 0 or 1, with no
        /// position or screen check. When slot 0 is available, it first removes the last entry of
        /// WeakTip.instances.GetListSteps. It then stores the pid into the "空" step and reports 1.
        /// Other GameObjects report 0, and non-GameObjects get no callback.
        /// </summary>
        void nextFunc(object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }

            HeroPetCard cell = (gobj as GameObject).GetComponent<HeroPetCard>();
            bool isFirst = false;
            if (cell != null)
            {
                isFirst = cell.CanEquipRuneIndex(0);
            }
            if (cell != null && (isFirst || cell.CanEquipRuneIndex(1)))
            {
                if (isFirst)
                {
                    WeakTip.instances.GetListSteps.RemoveAt(WeakTip.instances.GetListSteps.Count - 1);      //叉掉最后一个符文屏岐，防止被定位到第一个符文
                }
                pid = cell.UserPet.pid;
                for (int i = 0; i < ListStep[0].Count; i++)
                {
                    if (ListStep[0][i].name.Equals("空"))
                    {
                        ListStep[0][i].nextTypes.Clear();
                        ListStep[0][i].nextTypes.Add("HeroPet" + pid);
                        i = 100;
                    }
                }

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

        /// <summary>
        /// Returns the one list from addData, for any mainAgain.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
