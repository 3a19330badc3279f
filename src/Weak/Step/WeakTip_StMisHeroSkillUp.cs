/*
 * Builds a five-step guided tip sequence on the HeroPet view. It leads to a hero card whose skills
 * can be upgraded, then to the skill tab and the first skill's upgrade button. Card choice and
 * checks use DataPort.pet.IsPetCanUpgradeSkills instead of a level limit. findFinger picks an
 * on-screen card through orderNext, which here only disables the card table and points at the
 * card. The pid and the placeholder step "空" are rewritten only when nextFuncProperty accepts a
 * click. destroyFunc re-enables the table that orderNext disabled.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Weak.Step
{
	public class WeakTip_StMisHeroSkillUp : WeakTip_Step
	{
        /// <summary>
        /// Pet id of the last card accepted by nextFuncProperty, used to build the placeholder
        /// step's "HeroPet"+pid key.
        /// </summary>
        private int pid = 0;

        public WeakTip_StMisHeroSkillUp() : base()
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
            temp.name = "点击柱男";
            temp.delayShow = 0.1f;
            temp.nextTypes.Add("HeroPetAwake");
            // Besides the "h" path, this step sets the card finder, the table re-enable and the
            // click check below as its callbacks.
            temp.findContTrans = "h";
            temp.findContFunc = findFinger;
            temp.destroyFunc = destroyFunc;
            temp.nextFunc = nextFuncProperty;                   //类型为Action<object, System.Action<int>>  object为任意值，System.Action返回next所在位置
            data.Add(temp);

            //1.2 最后一排时需要
            temp = new WeakTip_Vo();
            temp.name = "空";
            // Kept only until nextFuncProperty replaces it with the clicked card's key; "空" is the
            // name that method searches for.
            temp.nextTypes.Add("HeroPet1005");
            temp.isCricle = false;
            temp.isFinger = false;
            data.Add(temp);

            //2
            temp = new WeakTip_Vo();
            temp.name = "技能按钮";
            temp.nextTypes.Add("HeroPetSkill");
            temp.findContTrans = "BaseListFrame/BtnSkill";
            temp.vectFinger = new Vector3(-99, 255, 0);
            data.Add(temp);

            //3
            temp = new WeakTip_Vo();
            temp.name = "技能升级按钮";
            temp.nextTypes.Add("H");
            temp.findContTrans = "BtnLongBlue";
            // The target button is also looked up through findSkillBtn, not only through the
            // "BtnLongBlue" path.
            temp.findContFunc = findSkillBtn;
            temp.msg = Language.Get(49040, null, '#');
            temp.msgPos = new Vector2(0f, -246);
            data.Add(temp);

			ListStep.Add(data);
		}

        /// <summary>
        /// Points at the upgrade button in the skill table's first child row, chosen by child order
        /// rather than screen position. If the table is missing or empty, or that row has no such
        /// button, obj is not called.
        /// </summary>
        void findSkillBtn(System.Action<GameObject> obj)
        {
            GameObject tableSkill = GameObject.Find("HeroUp.Skill(Clone)/Content/VerticalTableView/Content");
            if (tableSkill && tableSkill.transform.childCount > 0)
            {
                Transform findContTrans = tableSkill.transform.GetChild(0).FindChild("SkillBriefPanel/BtnLongBlue");
                if (findContTrans != null)
                {
                    obj(findContTrans.gameObject);
                }
            }
        }

        /// <summary>
        /// Same two-pass, top-row-first search as the level-up sequence: first cards with position
        /// above 0, then any card. Each card needs a level above 0 and IsPetCanUpgradeSkills true;
        /// the first card orderNext accepts ends the search.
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
                    // Rows are sorted by descending y so the search runs from the top of the
                    // screen down.
                    list.Sort(sort);

                    for (int i = 0; i < list.Count; i++)
                    {
                        Transform allLineTrans = list[i];
                        for (int j = 0; j < allLineTrans.childCount; j++)
                        {
                            HeroPetCard cell = allLineTrans.GetChild(j).GetComponent<HeroPetCard>();
                            if (cell != null && cell.UserPet != null && cell.UserPet.position > 0 && cell.UserPet.lv > 0 && DataPort.pet.IsPetCanUpgradeSkills(cell.UserPet))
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
                            // The second pass drops the position check, so cards in any slot are
                            // considered.
                            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0 && DataPort.pet.IsPetCanUpgradeSkills(cell.UserPet))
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
        /// Descending-y comparator; equal y gives 0.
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
        /// Accepts a card only if its row's canvas y is at least -380; for example, -200 passes and
        /// -500 fails. On accept it disables the TableView until destroyFunc runs and points at the
        /// card. Unlike the level-up version, it leaves pid and the placeholder step alone.
        /// </summary>
        bool orderNext(HeroPetCard cell, GameObject b, System.Action<GameObject> action)
        {
            Vector2 vect = cell.transform.parent.TransformToCanvasLocalPosition(UIController.instance.canvasMain);
            if (vect.y >= -380)
            {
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
        /// <summary>
        /// Re-enables the card table's TableView after the card step ends; it has no effect if the
        /// view can no longer be found.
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
        /// Click check for the card step. A GameObject whose HeroPetCard has a level above 0 and
        /// can upgrade skills is accepted: its pid goes into the first step named "空" as
        /// "HeroPet"+pid, and 1 is reported. Other GameObjects report 0, and non-GameObjects get no
        /// callback.
        /// </summary>
        void nextFuncProperty(object gobj, System.Action<int> act)
        {
            if (gobj.GetType() != typeof(GameObject))
            {
                return;
            }
            HeroPetCard cell = (gobj as GameObject).GetComponent<HeroPetCard>();
            if (cell != null && cell.UserPet != null && cell.UserPet.lv > 0 && DataPort.pet.IsPetCanUpgradeSkills(cell.UserPet))
            {
                pid = cell.UserPet.pid;
                for (int i = 0; i < ListStep[0].Count; i++)
                {
                    if (ListStep[0][i].name.Equals("空"))
                    {
                        ListStep[0][i].nextTypes.Clear();
                        ListStep[0][i].nextTypes.Add("HeroPet" + pid);
                        // Moves i past the five-entry list so only the first "空" step is changed.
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
        /// Returns the only list addData built, for any mainAgain.
        /// </summary>
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
        //判断是否需要已经通过任务完成很多支线工作
        public override bool isCanStep(Base_openFunc _data = null)
        {
            // Offers the sequence only while no non-role pet has a skill above level 1. A pet with
            // skills at levels 1 and 2 makes it return false; all skills at level 1, or no pets,
            // return true.
            List<User_pet> petList = DataPort.pet.GetAllUserPet();
            User_pet cell = petList.Find((d) => { return !d.IsRole() && d.Skills.Find((s) => { return s.lv > 1; }) != null; });
            if (cell != null)
            {
                return false;
            }
            return true;
        }
    }
}
