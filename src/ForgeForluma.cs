/*
 * Estimates what the player gets back from decomposing pets or equipment and formats it as a
 * comma-separated reminder string. The single static method branches on the runtime type of the
 * first cell's originData. For a pet, it totals grow materials and skill upgrade costs and turns
 * scaled experience into exp bottles. For equipment, it loops over every cell, summing level and
 * refine coins, stones and refine-dust counts. Amounts are refunded at fixed rates (0.8, 0.75 or
 * 1) and truncated by int casts, and any other originData type yields an empty string.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ForgeForluma
{
    /// <summary>
    /// An empty list throws at data[0]. Only the first cell chooses the branch, and in the pet
    /// branch only that first pet is counted.
    /// </summary>
    public static string DecompRemider(List<CommonCellData> data)
    {
        // Locals are declared once up front and reused by both branches, so loop counters and json
        // are shared state within a call.
        int petExp;
        int itemCount;
        int dustExp;
        User_pet pet;
        string bottleText;
        int growLv;
        Base_grow base_grow;
        string[] materials;
        int skillIndex;
        User_skill skill;
        Base_skill_open base_skill;
        int skillCoin;
        Base_item base_item;
        int lvSteps;
        int bottleIndex;
        List<Base_item> bottles;
        Dictionary<string, int> bottleCounts;
        int unitExp;
        JsonData json;
        int dustIndex;
        string dustText;
        int fragment = 0;
        int crystal = 0;
        int gold = 0;
        string reminder = string.Empty;
        float coinSum = 0f;
        crystal = 0;
        if (data[0].originData.GetType() == typeof(User_pet))
        {
            pet = data[0].originData as User_pet;
            coinSum = 0f;
            // Walks every grow level from 1 up to the pet's current grow, so each reached level's
            // material cost is refunded once.
            for (growLv = 1; growLv <= pet.grow; growLv++)
            {
                base_grow = DataPort.pet.ListBaseGrow.Find(d => d.grow == growLv);
                if (!string.IsNullOrEmpty(base_grow.material))
                {
                    // Materials form a comma list of key:amount pairs. The amount after the colon
                    // goes to gold, fragment or crystal depending on which key substring matches
                    // first, in that order, and other keys are ignored.
                    materials = StringExtensions.ToArray(base_grow.material, ',', true, true);
                    foreach (string material in materials)
                    {
                        if (material.Contains("gold"))
                        {
                            gold += int.Parse(StringExtensions.ToArray(material, ':', true, true)[1]);
                            continue;
                        }
                        if (material.Contains("pf"))
                        {
                            fragment += int.Parse(StringExtensions.ToArray(material, ':', true, true)[1]);
                            continue;
                        }
                        if (material.Contains("i_" + 1010))
                        {
                            crystal += int.Parse(StringExtensions.ToArray(material, ':', true, true)[1]);
                        }
                    }
                }
            }
            for (skillIndex = 0; skillIndex < pet.Skills.Count; skillIndex++)
            {
                skill = pet.Skills[skillIndex];
                base_skill = DataPort.pet.ListBaseSkillOpen.Find(d => (d.sort == skill.BSkill.sort) && (d.type == 1));
                // This is the geometric series num·(1 + 1.3 + … + 1.3^(lv-1)), the total cost of
                // every skill level reached so far. For example, num 100 at lv 2 gives about 230
                // before the int cast truncates.
                skillCoin = (int)((base_skill.num * (1f - Mathf.Pow(1.3f, skill.lv))) / (1f - 1.3f));
                coinSum += skillCoin;
            }
            // Gold read from grow materials above is added to the skill sum before scaling.
            gold = (int)((gold + coinSum) * 0.8f);
            // Fragments are refunded at 80% and crystals in full. Casts truncate, so 9 fragments
            // give 7.
            fragment = (int)(fragment * 0.8f);
            crystal = (int)(crystal * 1f);
            base_item = DataPort.item.ListBaseItem.Find(d => d.id == 1010);
            // Each part is included only when positive and always ends with ", ", so the trailing
            // separator can be stripped at the end.
            reminder = ((gold <= 0) ? string.Empty : ("gold:" + gold + ", ")) + ((fragment <= 0) ? string.Empty : ("pf_" + pet.pid + ":" + fragment + ", ")) + ((crystal <= 0) ? string.Empty : (string.Empty + LanguageKit.GetLabel(base_item.name) + ":" + crystal + ", "));
            // The experience to refund is 75% of the pet's current exp plus what GetAchieveLvExp
            // returns for its level and role flag.
            petExp = (int)((pet.exp + DataPort.pet.GetAchieveLvExp(pet.lv, pet.IsRole())) * 0.75f);
            bottles = Singleton.Instance.DBH.SelectDB<Base_item>("base_item", "`id` IN (" + StringExtensions.ToString<int>(BaseIDSet.ITEM_EXP_BOTTLE, ",") + ")", "`id` DESC");
            bottleCounts = new Dictionary<string, int>();
            // Bottles are visited in descending id order and filled greedily: each takes as many
            // whole bottles as its pexp allows and passes the remainder on. For example, 1250 exp
            // with pexp 500 then 100 gives 2 and 2, and the last 50 is not refunded.
            for (bottleIndex = 0; bottleIndex < bottles.Count; bottleIndex++)
            {
                if (!string.IsNullOrEmpty(bottles[bottleIndex].property))
                {
                    json = JsonMapper.ToObject(bottles[bottleIndex].property);
                    if (json.Keys.Contains("pexp"))
                    {
                        unitExp = (int)json["pexp"];
                        itemCount = petExp / unitExp;
                        petExp -= itemCount * unitExp;
                        if (itemCount > 0)
                        {
                            bottleCounts.Add("i_" + bottles[bottleIndex].id, itemCount);
                        }
                    }
                }
            }
            bottleText = string.Empty;
            foreach (string itemKey in bottleCounts.Keys)
            {
                bottleText = bottleText + LanguageKit.GetLabel(itemKey) + ":" + bottleCounts[itemKey] + ", ";
            }
            reminder = reminder + bottleText;
            if (reminder.Length > 0)
            {
                // Strips the final ", " left by the last part.
                reminder = reminder.Remove(reminder.Length - 2);
            }
        }
        else if (data[0].originData.GetType() == typeof(User_equip))
        {
            // Dust counts are shared across all equipment, so the same dust item from several
            // pieces is summed under one key.
            Dictionary<string, int> dustCounts = new Dictionary<string, int>();
            foreach (CommonCellData cell in data)
            {
                float ecoin = 0f;
                dustExp = 0;
                User_equip equip = cell.originData as User_equip;
                Base_equip_lv baseEquipLv = equip.BaseEquipLv;
                lvSteps = equip.lv - 1;
                // This is the geometric sum coin·(1 + coe + … + coe^(lv-2)) over lv-1 upgrades, so
                // a level-1 item contributes 0.
                ecoin = ecoin + ((baseEquipLv.coin * (1f - Mathf.Pow(baseEquipLv.coe, lvSteps))) / (1f - baseEquipLv.coe));
                dustExp = equip.energy;
                if (equip.rank > 0)
                {
                    // Refine exp comes from the single row for the previous rank, while refine
                    // coins add every row from rank 0 through rank-1 of the same quality.
                    Base_equip_refine refine = DataPort.equip.ListBaseEquipRefine.Find(d => (d.rank == (equip.rank - 1)) && (d.quality == equip.BaseEquip.quality));
                    List<Base_equip_refine> refines = DataPort.equip.ListBaseEquipRefine.FindAll(d => (d.rank <= (equip.rank - 1)) && (d.quality == equip.BaseEquip.quality));
                    refines.ForEach(d => ecoin = ecoin + d.coin);
                    dustExp += refine.exp2;
                }
                dustExp = (int)(dustExp * 0.75f);
                List<Base_item> dusts = Singleton.Instance.DBH.SelectDB<Base_item>("base_item", "`id` IN (" + StringExtensions.ToString<int>(BaseIDSet.ITEM_EQUIP_REFINE_DUST, ",") + ")", "`id` DESC");
                for (dustIndex = 0; dustIndex < dusts.Count; dustIndex++)
                {
                    if (!string.IsNullOrEmpty(dusts[dustIndex].property))
                    {
                        json = JsonMapper.ToObject(dusts[dustIndex].property);
                        if (json.Keys.Contains("exp"))
                        {
                            unitExp = (int)json["exp"];
                            // This uses the same greedy split as the pet bottles, but per item:
                            // each item's leftover after the last dust is dropped rather than
                            // pooled with the next item.
                            itemCount = dustExp / unitExp;
                            dustExp -= itemCount * unitExp;
                            if (itemCount > 0)
                            {
                                string key = "i_" + dusts[dustIndex].id;
                                if (dustCounts.ContainsKey(key))
                                {
                                    dustCounts[key] += itemCount;
                                }
                                else
                                {
                                    dustCounts.Add(key, itemCount);
                                }
                            }
                        }
                    }
                }
                coinSum += ecoin;
                crystal += baseEquipLv.stone;
            }
            // Gold is 75% of the summed level and refine coins, while stones are counted in full.
            gold = (int)(coinSum * 0.75f);
            reminder = (gold <= 0) ? string.Empty : ("gold:" + gold + ", ");
            // The crystal part is written even when zero, so this branch never returns an empty
            // string.
            reminder = reminder + "cristal:" + crystal + ", ";
            dustText = string.Empty;
            foreach (string itemKey in dustCounts.Keys)
            {
                dustText = dustText + LanguageKit.GetLabel(itemKey) + ":" + dustCounts[itemKey] + ", ";
            }
            reminder = reminder + dustText;
            if (reminder.Length > 0)
            {
                reminder = reminder.Remove(reminder.Length - 2);
            }
        }
        return reminder;
    }
}
