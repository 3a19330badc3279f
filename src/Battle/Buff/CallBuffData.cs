/*
 * Holds one summon entry's settings parsed from the JSON in buffData: the list under "call", with
 * one object per role to spawn, and an optional callMax cap that stays at 0 when absent.
 * GetResources reads the same JSON and, for each call entry, looks up the base_enemy row by its
 * eid.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Battle.Buff
{
    public class CallBuffData : BaseBuff.BaseBuffData
    {
        public List<JsonData> listDatas;

        public int callMax;

        public User_skill_buff userSkillBuff;

        public override void ResolveData(BaseBuff buff)
        {
            JsonData data = JsonMapper.ToObject(buffData);
            // A new list is built each time, so re-resolving replaces the previous call entries
            // instead of adding to them.
            listDatas = new List<JsonData>();
            for (int i = 0, length = data["call"].Count; i < length; i++)
            {
                listDatas.Add(data["call"][i]);
            }

            // callMax is set only when the key is present, so on a re-resolve an earlier value
            // stays if the key is gone.
            if (((IDictionary)data).Contains("callMax"))
            {
                callMax = (int)data["callMax"];
            }
        }

        public static List<string> GetResources(string jsonData)
        {
            List<string> tmp = new List<string>();
            JsonData data = JsonMapper.ToObject(jsonData);
            for (int i = 0, length = data["call"].Count; i < length; i++)
            {
                Base_enemy be = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy",
                    "id=" + data["call"][i]["eid"], string.Empty);


                // Each call entry adds three strings in a fixed order: "fight/role", the enemy's
                // urlSwf, and its eid.
                tmp.Add("fight/role");
                tmp.Add(be.urlSwf);
                tmp.Add(data["call"][i]["eid"].ToString());
            }

            return tmp;
        }
    }
}
