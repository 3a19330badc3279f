using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ForgeForluma
{
    public ForgeForluma()
    {
    }

    /// <summary>
    /// Builds the refund text for the cells being broken down. The kind of the first cell picks the
    /// branch: pets use only that first cell, gear sums every cell. An empty list throws, and any
    /// other kind returns an empty string.
    /// </summary>
    public static string DecompRemider(List<CommonCellData> data)
    {
        int num2;
        int num3;
        int num4;
        User_pet pet;
        string str;
        int num6;
        Base_grow base_grow;
        string[] strArray;
        int num7;
        User_skill skill;
        Base_skill_open base_skill;
        int num8;
        Base_item base_item;
        int num9;
        int num10;
        List<Base_item> list2;
        Dictionary<string, int> dictionary;
        int num11;
        JsonData data2;
        int num13;
        string str2;
        int index = 0;
        int num = 0;
        int num15 = 0;
        string input = string.Empty;
        float num16 = 0f;
        num = 0;
        if (data[0].originData.GetType() == typeof(User_pet))
        {
            pet = data[0].originData as User_pet;
            num16 = 0f;
            for (num6 = 1; num6 <= pet.grow; num6++)
            {
                // Find returns null when no row matches a grow level, and the material check would
                // then throw. Entries are comma-separated "key:amount" pairs matched by substring,
                // so the first matching test wins.
                base_grow = DataPort.pet.ListBaseGrow.Find(new Predicate<Base_grow>(d => d.grow == num6));
                if (!string.IsNullOrEmpty(base_grow.material))
                {
                    strArray = StringExtensions.ToArray(base_grow.material, ',', true, true);
                    foreach (string text2 in strArray)
                    {
                        if (text2.Contains("gold"))
                        {
                            num15 += int.Parse(StringExtensions.ToArray(text2, ':', true, true)[1]);
                            continue;
                        }
                        if (text2.Contains("pf"))
                        {
                            index += int.Parse(StringExtensions.ToArray(text2, ':', true, true)[1]);
                            continue;
                        }
                        if (text2.Contains("i_" + 1010))
                        {
                            num += int.Parse(StringExtensions.ToArray(text2, ':', true, true)[1]);
                        }
                    }
                }
            }
            for (num7 = 0; num7 < pet.Skills.Count; num7++)
            {
                skill = pet.Skills[num7];
                base_skill = DataPort.pet.ListBaseSkillOpen.Find(new Predicate<Base_skill_open>(d => (d.sort == skill.BSkill.sort) && (d.type == 1)));
                // Geometric sum of per-level skill cost growing by 1.3x, num*(1-1.3^lv)/(1-1.3).
                // Example: num 100, lv 2 gives 100+130 = 230.
                num8 = (int)((base_skill.num * (1f - Mathf.Pow(1.3f, (float)skill.lv))) / (1f - 1.3f));
                num16 += num8;
            }
            // Gold read from grow materials above is added to the skill sum before scaling.
            num15 = (int)((num15 + num16) * 0.8f);
            index = (int)(index * 0.8f);
            num = (int)(num * 1f);
            base_item = DataPort.item.ListBaseItem.Find(new Predicate<Base_item>(d => d.id == 1010));
            input = ((num15 <= 0) ? string.Empty : ("gold:" + num15 + ", ")) + ((index <= 0) ? string.Empty : ("pf_" + pet.pid + ":" + index + ", ")) + ((num <= 0) ? string.Empty : (string.Empty + LanguageKit.GetLabel(base_item.name) + ":" + num + ", "));
            // Three quarters of held plus level experience, handed back as bottles largest id
            // first. Each bottle takes as many whole units as fit and the remainder passes on to
            // the next. Example: 1000 exp with bottles worth 300 then 50 gives 3 and 2, with
            // nothing left over.
            num2 = (int)((pet.exp + DataPort.pet.GetAchieveLvExp(pet.lv, pet.IsRole())) * 0.75f);
            list2 = Singleton.Instance.DBH.SelectDB<Base_item>("base_item", "`id` IN (" + StringExtensions.ToString<int>(BaseIDSet.ITEM_EXP_BOTTLE, ",") + ")", "`id` DESC");
            dictionary = new Dictionary<string, int>();
            for (num10 = 0; num10 < list2.Count; num10++)
            {
                if (!string.IsNullOrEmpty(list2[num10].property))
                {
                    data2 = JsonMapper.ToObject(list2[num10].property);
                    if (data2.Keys.Contains("pexp"))
                    {
                        num11 = (int)data2["pexp"];
                        num3 = num2 / num11;
                        num2 -= num3 * num11;
                        if (num3 > 0)
                        {
                            // Add would throw if the query returned the same id twice.
                            dictionary.Add("i_" + list2[num10].id, num3);
                        }
                    }
                }
            }
            str = string.Empty;
            foreach (string text4 in dictionary.Keys)
            {
                str = str + LanguageKit.GetLabel(text4) + ":" + dictionary[text4] + ", ";
            }
            input = input + str;
            // Drops the trailing ", " left by the last entry.
            if (input.Length > 0)
            {
                input = input.Remove(input.Length - 2);
            }
        }
        else if (data[0].originData.GetType() == typeof(User_equip))
        {
            Dictionary<string, int> dictionary2 = new Dictionary<string, int>();
            foreach (CommonCellData data3 in data)
            {
                float ecoin = 0f;
                num4 = 0;
                User_equip equip = data3.originData as User_equip;
                Base_equip_lv baseEquipLv = equip.BaseEquipLv;
                num9 = equip.lv - 1;
                // Geometric sum of level-up coin for lv-1 steps with ratio coe. A coe of exactly 1
                // divides by zero and gives NaN.
                ecoin = ecoin + ((((float)baseEquipLv.coin) * (1f - Mathf.Pow(baseEquipLv.coe, (float)num9))) / (1f - baseEquipLv.coe));
                num4 = equip.energy;
                if (equip.rank > 0)
                {
                    // Refine rows are matched on rank-1 and the item's quality. Exp comes from the
                    // single row at the reached rank, but coin is summed over every row up to it.
                    Base_equip_refine refine = DataPort.equip.ListBaseEquipRefine.Find(new Predicate<Base_equip_refine>(d => (d.rank == (equip.rank - 1)) && (d.quality == equip.BaseEquip.quality)));
                    List<Base_equip_refine> list = DataPort.equip.ListBaseEquipRefine.FindAll(new Predicate<Base_equip_refine>(d => (d.rank <= (equip.rank - 1)) && (d.quality == equip.BaseEquip.quality)));
                    list.ForEach(new Action<Base_equip_refine>(d => ecoin = ecoin + d.coin));
                    num4 += refine.exp2;
                }
                // Only three quarters of energy plus refine exp is returned. It is split into dust
                // greedily, largest id first, and the remainder below the smallest dust is lost.
                num4 = (int)(num4 * 0.75f);
                List<Base_item> list3 = Singleton.Instance.DBH.SelectDB<Base_item>("base_item", "`id` IN (" + StringExtensions.ToString<int>(BaseIDSet.ITEM_EQUIP_REFINE_DUST, ",") + ")", "`id` DESC");
                for (num13 = 0; num13 < list3.Count; num13++)
                {
                    if (!string.IsNullOrEmpty(list3[num13].property))
                    {
                        data2 = JsonMapper.ToObject(list3[num13].property);
                        if (data2.Keys.Contains("exp"))
                        {
                            num11 = (int)data2["exp"];
                            num3 = num4 / num11;
                            num4 -= num3 * num11;
                            if (num3 > 0)
                            {
                                string key = "i_" + list3[num13].id;
                                if (dictionary2.ContainsKey(key))
                                {
                                    // Dust counts from every piece of gear are merged under one
                                    // key per item.
                                    dictionary2[key] += num3;
                                }
                                else
                                {
                                    dictionary2.Add(key, num3);
                                }
                            }
                        }
                    }
                }
                num16 += ecoin;
                num += baseEquipLv.stone;
            }
            num15 = (int)(num16 * 0.75f);
            input = (num15 <= 0) ? string.Empty : ("gold:" + num15 + ", ");
            // Unlike the other entries, the crystal count is always written, even when it is zero.
            input = input + "cristal:" + num + ", ";
            str2 = string.Empty;
            foreach (string text5 in dictionary2.Keys)
            {
                str2 = str2 + LanguageKit.GetLabel(text5) + ":" + dictionary2[text5] + ", ";
            }
            input = input + str2;
            if (input.Length > 0)
            {
                input = input.Remove(input.Length - 2);
            }
        }
        return input;
    }
}
