/// <summary>
/// 弱引导
/// 英雄强化神灵
/// </summary>
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step
{
    /// <summary>
    /// Guides the player to upgrade a hero's god in five steps. Step two records which hero card
    /// was tapped and rewrites the placeholder step three so that it waits for that hero's own
    /// event.
    /// </summary>
    public class WeakTip_StMisHeroGods : WeakTip_Step
    {
        public WeakTip_StMisHeroGods()
        {
        }

        protected override void addData()
        {
            viewname = "HeroPet";
            List<WeakTip_Vo> list = new List<WeakTip_Vo>();
            WeakTip_Vo stepvo = new WeakTip_Vo();
            stepvo.name = "打开英雄界面";
            stepvo.isOrderPass = true;
            stepvo.nextTypes.Add("HeroPetAwake");
            stepvo.findContTrans = "FloorBtns/BtnHero_Click";
            list.Add(stepvo);
            stepvo = new WeakTip_Vo();
            stepvo.name = "点击柱男";
            stepvo.delayShow = 0.1f;
            stepvo.nextTypes.Add("HeroPetAwake");
            stepvo.findContTrans = "h";
            stepvo.soundKey = "30004_02";
            stepvo.findContFunc = findFinger;
            stepvo.destroyFunc = destroyFunc;
            //空还不知道点的是什么
            stepvo.nextFunc = nextFuncProperty;
            list.Add(stepvo);

            // Placeholder step with no circle or finger. Its default HeroPet1005 entry is replaced
            // with "HeroPet" plus the tapped hero's pid by nextFuncProperty before this step is
            // reached.
            stepvo = new WeakTip_Vo();
            stepvo.name = "空";
            stepvo.nextTypes.Add("HeroPet1005");
            stepvo.isCricle = false;
            stepvo.isFinger = false;
            list.Add(stepvo);

            stepvo = new WeakTip_Vo();
            stepvo.name = "神灵按钮";
            stepvo.nextTypes.Add("HeroPetGod");
            stepvo.findContTrans = "BaseListFrame/BtnGod";
            stepvo.vectFinger = new Vector3(-99, 255, 0);
            list.Add(stepvo);

            stepvo = new WeakTip_Vo();
            stepvo.name = "神灵升级按钮";
            stepvo.nextTypes.Add("H");
            stepvo.findContTrans = "UpLvObj/Right/BtnUpLvAll";
            stepvo.vectFinger = new Vector3(-256, -330, 0);
            // The upgrade-button step hands clicks to nextF, which decides through the callback
            // how the guide proceeds.
            stepvo.nextFunc = nextF;
            stepvo.soundKey = "30004_05";
            stepvo.msg = Language.Get(49037);
            stepvo.msgPos = new Vector2(133, -239);
            list.Add(stepvo);
            ListStep.Add(list);
        }

        /// <summary>
        /// Returns without calling arg2 when the clicked object is not a GameObject or is not one
        /// of the four listed names. Otherwise it calls arg2(0) if any entry of any pet's god array
        /// parses to 4 or more, and arg2(2) if none does. int.Parse throws on an entry that is not
        /// a whole number.
        /// </summary>
        private void nextF(object arg1, System.Action<int> arg2)
        {
            if (arg1.GetType() != typeof(GameObject))
            {
                return;
            }
            string name = ((GameObject)arg1).name;
            //BtnUpLv ,BtnUpLvAll
            if (name != "BtnUpLv" && name != "BtnUpLvAll" && name != "HeroUp.God(Clone)" && name != "HeroUp.God")
            {
                return;
            }
            List<User_pet> listpet = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < listpet.Count; i++)
            {
                for (int a = 0; a < listpet[i].god.Length; a++)
                {
                    if (int.Parse(listpet[i].god[a]) >= 4)
                    {
                        arg2(0);
                        return;
                    }
                }
            }
            arg2(2);
        }

        /// <summary>
        /// Collects the rows under the hero list's Content and sorts them from top to bottom. It
        /// then makes two passes: the first only takes cards whose pet has position &gt; 0 and lv
        /// &gt; 0, and the second takes any card whose pet has lv &gt; 0. The first card that
        /// orderNext accepts ends the search.
        /// </summary>
        void findFinger(System.Action<GameObject> action)
        {
            GameObject verticaltable = GameObject.Find("HeroPet/card/VerticalTableView");
            if (verticaltable)
            {
                Transform content = verticaltable.transform.FindChild("Content");
                if (content)
                {
                    List<Transform> child1 = new List<Transform>();
                    for (int i = 0; i < content.childCount; i++)
                    {
                        child1.Add(content.GetChild(i));
                    }
                    // Example: rows with local y values 0, -200 and 100 are visited in the order
                    // 100, 0, -200, so the highest visible row is tried first.
                    child1.Sort(sort);
                    for (int c = 0; c < child1.Count; c++)
                    {
                        Transform child = child1[c];
                        for (int i = 0; i < child.childCount; i++)
                        {
                            HeroPetCard cell = child.GetChild(i).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.UserPet.position > 0 && cell.UserPet.lv > 0)
                            {
                                if (orderNext(cell, verticaltable, action))
                                {
                                    return;
                                }
                            }
                        }
                    }
                    for (int c = 0; c < child1.Count; c++)
                    {
                        Transform child = child1[c];
                        for (int i = 0; i < child.childCount; i++)
                        {
                            HeroPetCard cell = child.GetChild(i).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0)
                            {
                                if (orderNext(cell, verticaltable, action))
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
        /// Orders rows by localPosition.y from largest to smallest and returns 0 for equal heights.
        /// List.Sort is not stable, so rows at the same height can be visited in either order.
        /// </summary>
        private int sort(Transform a, Transform b)
        {
            if (a.localPosition.y > b.localPosition.y)
            {
                return -1;
            }
            if (a.localPosition.y < b.localPosition.y)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Checks the canvas position of the card's parent row, not of the card itself, and accepts
        /// it when y &gt;= -380. On acceptance it disables the list's TableView and passes the card
        /// to action. It returns true even when action is null, so the search still stops at the
        /// first card that fits.
        /// </summary>
        private bool orderNext(HeroPetCard cell, GameObject verticaltable, System.Action<GameObject> action)
        {
            Vector2 vect = cell.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
            if (vect.y >= -380.0f)
            {
                TableView script = verticaltable.GetComponent<TableView>();
                if (script)
                {
                    script.enabled = false;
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
        /// Re-enables the TableView that orderNext disabled. This runs as the destroyFunc of step
        /// two.
        /// </summary>
        void destroyFunc()
        {
            GameObject obj = GameObject.Find("HeroPet/card/VerticalTableView");
            if (obj)
            {
                TableView script = obj.GetComponent<TableView>();
                if (script)
                {
                    script.enabled = true;
                }
            }
        }

        /// <summary>
        /// Pid of the last hero card accepted by nextFuncProperty. It is used only to build the
        /// placeholder step's event name.
        /// </summary>
        int pid = 0;
        /// <summary>
        /// When the tapped object carries a HeroPetCard whose pet has lv &gt; 0, this method
        /// rewrites the "空" step's nextTypes and reports 1; otherwise it reports 0. The rewrite
        /// changes the shared ListStep[0] entry, so it persists for later getData calls until the
        /// next tap replaces it. Example: pid 1003 turns HeroPet1005 into HeroPet1003.
        /// </summary>
        private void nextFuncProperty(object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            HeroPetCard herocell = ((GameObject)gobj).GetComponent<HeroPetCard>();
            if (herocell != null && herocell.UserPet != null && herocell.UserPet.lv > 0)
            {
                pid = herocell.UserPet.pid;
                for (int a = 0; a < ListStep[0].Count; a++)
                {
                    if (ListStep[0][a].name.Equals("空"))
                    {
                        ListStep[0][a].nextTypes.Clear();
                        ListStep[0][a].nextTypes.Add("HeroPet" + pid);
                        // Setting a to 100 ends the scan after the first placeholder, because the
                        // list holds only five steps.
                        a = 100;
                        continue;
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

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }

        /// <summary>
        /// Returns false once any pet has a god entry that parses to 5 or more, and true otherwise,
        /// including when there are no pets. This threshold is separate from the 4 that nextF
        /// tests.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            //有神灵星级达到5星
            List<User_pet> listpet = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < listpet.Count; i++)
            {
                for (int a = 0; a < listpet[i].god.Length; a++)
                {
                    if (int.Parse(listpet[i].god[a]) >= 5)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
