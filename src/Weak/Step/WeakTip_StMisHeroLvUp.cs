/*
 * Builds a five-step guided tip sequence on the HeroPet view. It leads the player from the hero
 * button to a hero card, the level-up panel and the exp bottle, until a hero reaches heroLv.
 * addData fills ListStep with one step list, which getData returns for any mainAgain, and
 * isCanStep decides whether the sequence applies at all. For the card step, findFinger scans the
 * table rows from the top down and hands the first fitting card to orderNext. orderNext and
 * nextFunc both store the card's pid and rewrite the placeholder step named "空" to wait for
 * "HeroPet" plus that pid. The TableView that orderNext disables is re-enabled by destroyFunc, so
 * the two belong together.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weak.Step
{
    public class WeakTip_StMisHeroLvUp : WeakTip_Step
    {
        /// <summary>
        /// Pet id of the card last chosen by orderNext or nextFunc; used only to build the
        /// "HeroPet"+pid key written into the placeholder step.
        /// </summary>
        private int pid = 0;
        /// <summary>
        /// Target level shared by the entry check, the card filters, the level watch in updataFunc
        /// and the message argument; a pet counts as done at 7 or above.
        /// </summary>
        private int heroLv = 7;
        public WeakTip_StMisHeroLvUp() : base()
        {
        }
        /// <summary>
        /// Each WeakTip_Vo is one step, in order; they go into one list added once to ListStep,
        /// which is why getData reads index 0.
        /// </summary>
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
            temp.name = "点击柱男";
            temp.delayShow = 0.1f;
            temp.nextTypes.Add("HeroPetAwake");
            // Besides the "h" path, this step sets findContFunc, destroyFunc and nextFunc: the
            // callbacks below that choose the card, release the table and check the click.
            temp.findContTrans = "h";
            temp.findContFunc = findFinger;
            temp.destroyFunc = destroyFunc;
            temp.nextFunc = nextFunc;                   //类型为Action<object, System.Action<int>>  object为任意值，System.Action返回next所在位置
            data.Add(temp);

            //1.2 最后一排时需要
            temp = new WeakTip_Vo();
            temp.name = "空";
            // Default key kept only until orderNext or nextFunc replaces it with "HeroPet"+pid of
            // the chosen card; the name "空" is the marker those methods search for.
            temp.nextTypes.Add("HeroPet1005");
            temp.isCricle = false;
            temp.isFinger = false;
            data.Add(temp);

            //2
            temp = new WeakTip_Vo();
            temp.name = "吃经验升级按钮";
            temp.nextTypes.Add("HeroPetUpLv");
            temp.findContTrans = "UpContent/BtnUpLv";
            temp.vectFinger = new Vector3(-99, 255, 0);
            data.Add(temp);

            //3
            temp = new WeakTip_Vo();
            temp.name = "经验药水按钮";
            temp.delayShow = 0.5f;
            temp.nextTypes.Add("WeakNextBtn");
            // Clicks on this step are judged by nextFuncExp, while updataFunc can also advance it
            // once the level is reached.
            temp.nextFunc = nextFuncExp;
            temp.updataFunc = updataFunc;
            temp.soundKey = "30005_05";
            temp.findContTrans = "ItemContainer/HeroUpExpBottle";
            temp.vectFinger = new Vector3(-256, -330, 0);
            // heroLv is the message's one argument, so changing heroLv also changes the shown
            // text.
            temp.msg = Language.Get(49039, new string[] { heroLv.ToString() }, '#');
            temp.msgPos = new Vector2(0f, -259);
            data.Add(temp);

            ListStep.Add(data);
        }

        /// <summary>
        /// Polled callback for the exp-bottle step. It calls WeakTip.onClickBtnNext with "f" only
        /// while the HeroUpExpController instance exists and is active in the hierarchy, and its
        /// current level is at least heroLv. At level 6 it does nothing; at level 7 it fires, and
        /// nothing in this method stops it firing again on later calls while the condition holds.
        /// </summary>
        void updataFunc(WeakTip obj)
        {
            if (HeroUpExpController.Instance != null && HeroUpExpController.Instance.gameObject.activeInHierarchy)
            {
                if (HeroUpExpController.Instance.GetCurLv() >= heroLv)
                {
                    WeakTip.onClickBtnNext(null, "f");
                }
            }
        }
        /// <summary>
        /// Click check for the exp-bottle step. A non-GameObject, or an object whose parent is not
        /// named "HeroUpExpBottle", is ignored with no callback. Otherwise it reports 1 when the
        /// cell's baseId equals the first entry of BaseIDSet.ITEM_EXP_BOTTLE and the level has
        /// reached heroLv, else 2; the right bottle clicked at level 5 still reports 2.
        /// </summary>
        void nextFuncExp(object arg1, System.Action<int> arg2)
        {
            if (arg1.GetType() != typeof(GameObject))
            {
                return;
            }
            if ((arg1 as GameObject).transform.parent.name != "HeroUpExpBottle")
            {
                return;
            }
            CommonCell cellTemp = (arg1 as GameObject).GetComponent<CommonCell>();
            if (cellTemp != null && cellTemp.Data.baseId == BaseIDSet.ITEM_EXP_BOTTLE[0] && HeroUpExpController.Instance.GetCurLv() >= heroLv)
            {
                if (arg2 != null)
                {
                    arg2(1);
                }
            }
            else
            {
                if (arg2 != null)
                {
                    arg2(2);
                }
            }
        }
        //判断是否需要已经通过任务完成很多支线工作
        public override bool isCanStep(Base_openFunc _data = null)
        {
			// Offers the sequence only if no pet other than the object returned by GetRoleMain has
			// reached heroLv. With the main role at 20 and other pets at 5 and 6 it returns true;
			// one other pet at 7 makes it false. An empty list returns true.
			User_pet _mainHero = DataPort.pet.GetRoleMain();
			List<User_pet> petList = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < petList.Count; i++)
            {
				if (_mainHero != petList [i] && petList [i].lv >= heroLv)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Finds the card to point at in two passes over rows sorted top to bottom: first only
        /// cards with position above 0, then any card. A card qualifies if its level is above 0,
        /// below heroLv and below the user's level. The first card orderNext accepts ends the
        /// search; if none is accepted, action is never called.
        /// </summary>
        void findFinger(System.Action<GameObject> action)
        {
            GameObject tableGameObj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (tableGameObj)
            {
                Transform tableContentTrans = tableGameObj.transform.FindChild("Content");
                if (tableContentTrans)
                {
                    List<Transform> list = new List<Transform>();
                    for (int i = 0; i < tableContentTrans.childCount; i++)
                    {
                        list.Add(tableContentTrans.GetChild(i));
                    }
                    // Child order need not match screen order, so rows are sorted by descending y,
                    // which puts the highest row first.
                    list.Sort(sort);
                    for (int i = 0; i < list.Count; i++)
                    {
                        Transform allLineTrans = list[i];
                        for (int j = 0; j < allLineTrans.childCount; j++)
                        {
                            HeroPetCard cell = allLineTrans.GetChild(j).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.UserPet.position > 0 && cell.UserPet.lv > 0 && cell.UserPet.lv < heroLv && cell.UserPet.lv < DataPort.user.data.lv)
                            {
                                if (orderNext(cell, tableGameObj, action))
                                {
                                    return;
                                }
                            }
                        }
                    }
                    //已上阵 找不到符合条件的来 开始检索所有人
                    for (int i = 0; i < list.Count; i++)
                    {
                        Transform allLineTrans = list[i];
                        for (int j = 0; j < allLineTrans.childCount; j++)
                        {
                            HeroPetCard cell = allLineTrans.GetChild(j).GetComponent<HeroPetCard>();
                            // Same filter without the position check, so a first-pass card that
                            // orderNext rejected is tried again here.
                            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0 && cell.UserPet.lv < heroLv && cell.UserPet.lv < DataPort.user.data.lv)
                            {
                                if (orderNext(cell, tableGameObj, action))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Comparator for descending localPosition.y. Rows at equal y compare as 0, and List.Sort
        /// keeps no fixed order between them.
        /// </summary>
        int sort(Transform a, Transform b)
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
        /// <summary>
        /// Accepts a card only if its row's position in the main canvas has y of at least -380. For
        /// example, y = -300 passes, while y = -420 returns false so the caller keeps looking. On
        /// accept it records pid, rewrites the first step named "空" to wait for "HeroPet"+pid,
        /// disables the table's TableView and passes the card's GameObject to action.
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
                        // Setting i past the five-entry list stops the loop after the first match.
                        i = 100;
                    }
                }
                TableView tableTemp = b.GetComponent<TableView>();
                if (tableTemp)
                {
                    // Left disabled until destroyFunc re-enables it.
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
        /// <summary>
        /// Undoes the TableView disable done in orderNext; it looks the table up again by the same
        /// path, so it does nothing if the view is gone.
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
        /// Click check for the card step. It applies findFinger's level filter but no position or
        /// screen check, so any clicked qualifying card is accepted. It then stores the pid into
        /// the placeholder step as orderNext does and reports 1. Other GameObjects report 0, and a
        /// non-GameObject gets no callback.
        /// </summary>
        void nextFunc(object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            HeroPetCard cell = (gobj as GameObject).GetComponent<HeroPetCard>();
            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0 && cell.UserPet.lv < heroLv && cell.UserPet.lv < DataPort.user.data.lv)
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

        void gotoCopy()
        {
            MainController.OpenUI("CopySelect", null, null, false, false, null);
            MissionListController.closeOtherPanel();
        }

        /// <summary>
        /// Returns the single list built by addData; mainAgain has no effect.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
