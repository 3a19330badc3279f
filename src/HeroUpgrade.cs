/*
 * Drives the red-dot hints on the hero upgrade screen: slot 0 of redMessage marks level-up, slot 1
 * marks skill study and slot 2 marks growth. Each update method reads one pet's state from
 * DataPort and switches its slot on or off. The static instance is set in OnAfterEnter and cleared
 * in OnDestroy.
 */
using DORVILIO.Walk;
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;

public class HeroUpgrade : MonoBehaviour
{
    public GameObject[] redMessage;
    public static HeroUpgrade instance;

    public void OnAfterEnter()
    {
        instance = this;
    }

    public void UpdateUIRed()
    {
    }

    private void UpdateRoleUpgradeRedByUserPet(User_pet up)
    {
        bool value = false;
        // The hint needs both a pet that can level up and at least one exp bottle with a count
        // above zero.
        bool canRoleLevelUp = DataPort.pet.IsPetCanUpgrade(up);
        bool bHaveExpBottle = false;
        List<User_item> items = DataPort.item.GetAllExpBottle();
        if (items != null)
        {
            foreach (User_item item in items)
            {
                if (item.num > 0)
                {
                    bHaveExpBottle = true;
                    break;
                }
            }
        }
        if (canRoleLevelUp && bHaveExpBottle)
        {
            value = true;
        }
        this.redMessage[0].SetActive(value);
    }

    public void UpdateSkillUIRedByUserPet(User_pet up)
    {
        this.redMessage[1].SetActive(DataPort.pet.IsPetCanStudySkill(up, -1L));
    }

    public void UpdateGrowUIRedByUserPet(User_pet up)
    {
        // Growth cost is read from the next stage, so a copy one stage higher is looked up. A null
        // result means there is no further stage, and the hint is hidden.
        User_pet pet = up.Copy();
        pet.grow++;
        Base_grow bgrow = pet.BGrow;
        if (bgrow != null)
        {
            // Below the next stage's level limit this slot is not touched and keeps its earlier
            // state.
            if (up.lv >= bgrow.lvLimit)
            {
                int needGold = 0;
                int needCard = 0;
                int needStoneNum = 0;
                int stoneid = 0;
                int myStoneNum = 0;
                string material = bgrow.material;
                // The material string holds comma-separated key:count pairs. For example,
                // "gold:500,pf:10" needs 500 gold and 10 cards. A repeated key makes dic.Add
                // throw, and a non-numeric count makes Convert throw.
                string[] materials = material.ToArray(',', true, true);
                Dictionary<string, int> dic = new Dictionary<string, int>();
                for (int i = 0; i < materials.Length; i++)
                {
                    string[] mat = materials[i].ToArray(':', true, true);
                    dic.Add(mat[0], Convert.ToInt32(mat[1]));
                }
                foreach (string mk in dic.Keys)
                {
                    if (mk == "gold")
                    {
                        needGold += dic[mk];
                        continue;
                    }
                    if (mk == "pf")
                    {
                        needCard += dic[mk];
                        continue;
                    }
                    // Keys other than the three handled ones are ignored. For the stone key, the
                    // item id is parsed from the text after its two-character prefix.
                    if (mk == "i_1010")
                    {
                        needStoneNum += dic[mk];
                        stoneid = Convert.ToInt32(mk.Substring(2));
                    }
                }
                // If the stone is not in the bag, the owned count stays 0, so any stone
                // requirement hides the hint.
                User_item stone = DataPort.item.GetAllUserBag().Find(d => stoneid == d.iid);
                if (stone != null)
                {
                    myStoneNum += stone.num;
                }
                if ((DataPort.user.GetUser().gold >= needGold) && (up.card >= needCard) && (myStoneNum >= needStoneNum))
                {
                    this.redMessage[2].SetActive(true);
                }
                else
                {
                    this.redMessage[2].SetActive(false);
                }
            }
        }
        else
        {
            this.redMessage[2].SetActive(false);
        }
    }

    public void OnClickClose()
    {
        WeakTip.NextStep("XXOOa", false);
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
