/// <summary>
/// 弱引导
/// 英雄神灵突破
/// </summary>
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step
{
    /// <summary>
    /// Guides a god breakthrough in five steps that mirror the god-upgrade guide. Hero cards are
    /// only accepted when their god data contains "10", and the guide is offered only while some
    /// god entry equals 10.
    /// </summary>
    public class WeakTip_StMisHeroGodsUp : WeakTip_Step
    {
        public WeakTip_StMisHeroGodsUp()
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
            stepvo.soundKey = "30015_02";
            stepvo.findContFunc = findFinger;
            stepvo.destroyFunc = destroyFunc;
            //空还不知道点的是什么
            stepvo.nextFunc = nextFuncProperty;
            list.Add(stepvo);

            // Placeholder step whose HeroPet1005 entry is replaced by nextFuncProperty with the
            // tapped hero's own "HeroPet" plus pid event. It shows neither a circle nor a finger.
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
            stepvo.name = "神灵突破按钮";
            stepvo.nextTypes.Add("H");
            stepvo.findContTrans = "UpGradeObj/Right/BtnUpGrade";
            stepvo.vectFinger = new Vector3(0, -311, 0);
            // The breakthrough step hands clicks to nextF. nextF only acts on the four listed
            // object names, so clicks on other objects produce no callback.
            stepvo.nextFunc = nextF;
            stepvo.soundKey = "30015_05";
            stepvo.msg = Language.Get(49038);
            stepvo.msgPos = new Vector2(54, -310);
            list.Add(stepvo);
            ListStep.Add(list);
        }

        /// <summary>
        /// Ignores anything that is not a GameObject with one of the four listed names. For a
        /// listed name, it calls arg2(0) if any pet's god array holds an entry that parses to 4 or
        /// more, and arg2(2) otherwise. int.Parse throws on an entry that is not a whole number.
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
        /// Sorts the hero list's rows from top to bottom and makes two passes over their cards.
        /// Both passes require lv &gt; 0 and god data containing "10", and the first pass
        /// additionally requires position &gt; 0. The first card that orderNext accepts is handed
        /// to action.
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
                    child1.Sort(sort);
                    for (int c = 0; c < child1.Count; c++)
                    {
                        Transform child = child1[c];
                        for (int i = 0; i < child.childCount; i++)
                        {
                            HeroPetCard cell = child.GetChild(i).GetComponent<HeroPetCard>();
                            // Cards that fail the "10" test are skipped in both passes. If no card
                            // passes, action is never called and no target is reported.
                            if (cell != null && cell.UserPet != null && cell.UserPet.position > 0 && cell.UserPet.lv > 0 && cell.UserPet.god.Contains("10"))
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
                            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0 && cell.UserPet.god.Contains("10"))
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
        /// Comparator that puts larger localPosition.y first. For example, rows at y 50 and -120
        /// are visited 50 first. Rows at equal heights compare as 0, and their order is not
        /// guaranteed.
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
        /// Accepts a card when its parent row sits at canvas y &gt;= -380. It then freezes the
        /// list's TableView until destroyFunc runs, and returns true even when action is null.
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
        /// Re-enables the TableView of HeroPet/card/VerticalTableView, undoing the change orderNext
        /// made while step two was showing.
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

        int pid = 0;
        /// <summary>
        /// Only a tapped card with lv &gt; 0 and god data containing "10" is accepted. Its pid then
        /// rewrites the shared "空" step to wait for "HeroPet" plus that pid, and 1 is reported. Any
        /// other HeroPetCard or GameObject reports 0, and a non-GameObject argument reports
        /// nothing.
        /// </summary>
        private void nextFuncProperty(object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            HeroPetCard herocell = ((GameObject)gobj).GetComponent<HeroPetCard>();
            if (herocell != null && herocell.UserPet != null && herocell.UserPet.lv > 0 && herocell.UserPet.god.Contains("10"))
            {
                pid = herocell.UserPet.pid;
                for (int a = 0; a < ListStep[0].Count; a++)
                {
                    if (ListStep[0][a].name.Equals("空"))
                    {
                        ListStep[0][a].nextTypes.Clear();
                        ListStep[0][a].nextTypes.Add("HeroPet" + pid);
                        // Assigning 100 makes the loop exit after the first placeholder match,
                        // since the step list is far shorter than 100.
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
        /// Unlike the god-upgrade guide, this guide is offered when something exists rather than
        /// when it is missing. It returns true as soon as any pet has a god entry equal to exactly
        /// 10, and false when none does or there are no pets. An entry of 11 does not count.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            //有神灵10星
            List<User_pet> listpet = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < listpet.Count; i++)
            {
                for (int a = 0; a < listpet[i].god.Length; a++)
                {
                    if (int.Parse(listpet[i].god[a]) == 10)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
