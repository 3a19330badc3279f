/*
 * Holds one ride owned by a user, with lazily built, cached views of its base data, level-scaled
 * stats, upgrade stats and skill. SetData merges whichever keys are present and clears the cached
 * skill and stats so they are rebuilt from the new level. The static PerminentProperty sums
 * upgrade stats across ride groups and is rebuilt only after UpdatePerminentProperty clears it.
 */
using System;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

[Serializable]
public class User_ride
{
    private static Property perminentProperty = null;
    public User_ride()
    {
    }

    public User_ride(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }

    /// <summary>
    /// 场景人身上
    /// </summary>
    public int uid { get; set; }

    public int rid { get; set; }

    public XorInt lv { get; set; }

    public int equip { get; set; }

    /// <summary>
    /// 0 买了  1 没买
    /// </summary>
    public int status { get; set; }

    //是否进阶上阵  废弃
    public bool equipTower { get; set; }

    //非云端数据 古塔挡住第一层前 使用该状态
    public bool isUsed { get; set; }

    //非云端数据 镇妖神猪战斗中 投入冲击的战士 挚友
    public bool equipPig { get; set; }

    //非云端数据 镇妖女仆战斗中 投入冲击的战士 挚友
    public bool equipMaid { get; set; }

    //是否投入梯子守财奴战斗中  废弃
    public bool equipLadder { get; set; }

    public int equipGuild { get; set; }

    public int revival { get; set; }

    /// <summary>
    /// 坐骑孵化结束时间
    /// </summary>
    public int hatchTime { get; set; }
    private Base_ride bRide;
    private Property property;
    private Property propertyUp;
    private User_skill userSkill;

    public Base_ride BaseRide
    {
        get
        {
            if (bRide == null)
            {
                bRide = DataPort.ride.SelectFirstBase(rid);
            }
            return bRide;
        }
    }

    /// <summary>
    /// Cached until SetData clears it; reading it requires BaseRide to be found.
    /// </summary>
    public Property Property
    {
        get
        {
            if (property == null)
            {
                Property baseProperty = new Property();
                if (!string.IsNullOrEmpty(BaseRide.property))
                {
                    baseProperty.InitValueFromJson(BaseRide.property);
                }
                property = new Property();
                float ratio = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_RIDE_PROPERTY);
                // des falls along a geometric curve from ratio at level 1 to 1 at lvMax and is
                // rounded to 3 places. With ratio 0.5, lvMax 3 and lv 2 it is 0.5 × 2^(1/2) ≈
                // 0.707.
                float des = (float) System.Math.Round(ratio*
                                                      Mathf.Pow(Mathf.Pow(1/ratio, 1f/(BaseRide.lvMax - 1)),
                                                          (int) lv - 1), 3);
                // Only 95% of the base stats follow the level curve, while the other 5% is kept at
                // every level.
                property = baseProperty*(0.95f*des) + baseProperty*0.05f;
            }
            return property;
        }
    }

    /// <summary>
    /// Built from BaseRide.propertyUp on first read. A missing base ride or empty text yields an
    /// empty Property, which is also cached.
    /// </summary>
    public Property PropertyUp
    {
        get
        {
            if (propertyUp == null)
            {
                propertyUp = new Property();
                if (BaseRide == null)
                {
                    return propertyUp;
                }
                if (!string.IsNullOrEmpty(BaseRide.propertyUp))
                {
                    propertyUp.InitValueFromJson(BaseRide.propertyUp);
                }
            }
            return propertyUp;
        }
    }

    /// <summary>
    /// Created once from the current level, the player's role and the base ride's skill. SetData
    /// clears it, so a new level gives a new skill object.
    /// </summary>
    public User_skill UserSkill
    {
        get
        {
            if (userSkill == null)
            {
                userSkill = new User_skill((int) lv, DataPort.user.data.roleId, BaseRide.skillId, 5);
            }
            return userSkill;
        }
    }

    public void SetData(JsonData data)
    {
        if (((IDictionary)data).Contains("id"))
        {
            id = (int) data["id"];
        }
        if (((IDictionary)data).Contains("uid"))
        {
            uid = (int) data["uid"];
        }
        if (((IDictionary)data).Contains("rid"))
        {
            rid = (int) data["rid"];
        }
        if (((IDictionary)data).Contains("equip"))
        {
            equip = (int) data["equip"];
        }
        if (((IDictionary)data).Contains("equipTower"))
        {
            equipTower = (bool) data["equipTower"];
        }
        if (((IDictionary)data).Contains("isUsed"))
        {
            isUsed = (bool) data["isUsed"];
        }
        if (((IDictionary)data).Contains("equipPig"))
        {
            equipPig = (bool) data["equipPig"];
        }
        if (((IDictionary)data).Contains("equipMaid"))
        {
            equipMaid = (bool) data["equipMaid"];
        }
        if (((IDictionary)data).Contains("equipLadder"))
        {
            equipLadder = (bool) data["equipLadder"];
        }
        if (((IDictionary)data).Contains("equipGuild"))
        {
            equipGuild = (int) data["equipGuild"];
        }
        if (((IDictionary)data).Contains("revival"))
        {
            revival = (int) data["revival"];
        }
        if (((IDictionary)data).Contains("lv"))
        {
            lv = (XorInt)(int) data["lv"];
        }
        if (((IDictionary)data).Contains("status"))
        {
            // status is sent as a JSON boolean and stored as 1 for true and 0 for false.
            status = (bool) data["status"] ? 1 : 0;
        }
        if (((IDictionary)data).Contains("hatchTime"))
        {
            hatchTime = (int) data["hatchTime"];
        }
        // Dropping these caches makes UserSkill and Property pick up the new lv on their next
        // read.
        userSkill = null;
        property = null;
    }

    /// <summary>
    /// Copies id, uid, rid, equip and lv only. Every other field, including status and hatchTime,
    /// and every cache starts at its default in the copy.
    /// </summary>
    public User_ride Copy()
    {
        return new User_ride() {id = id, uid = uid, rid = rid, equip = equip, lv = lv};
    }

    /// <summary>
    /// For each ride group, takes the user's latest ride in that group, if any, and adds its
    /// PropertyUp to the total; groups with no ride add nothing.
    /// </summary>
    public static Property PerminentProperty
    {
        get
        {
            if (perminentProperty == null)
            {
                perminentProperty = new Property();
                List<User_ride> myUserRide = DataPort.ride.GetUserRides(false);
                List<Base_ride_group> listGroup = DataPort.ride.ListBaseRideGroup;
                foreach (Base_ride_group baseRideGroup in listGroup)
                {
                    User_ride tmpUserRide = DataPort.ride.GetLastestUserRide(baseRideGroup.id, myUserRide);
                    if (tmpUserRide != null)
                    {
                        perminentProperty += tmpUserRide.PropertyUp;
                    }
                }
            }
            return perminentProperty;
        }
    }

    /// <summary>
    /// SetData does not clear this static cache; only this method does, and the next read of
    /// PerminentProperty rebuilds it.
    /// </summary>
    public static void UpdatePerminentProperty()
    {
        perminentProperty = null;
    }

    /// <summary>
    /// A hatching ride has level 0 and a positive hatchTime, so level 0 with hatchTime 0 does not
    /// count.
    /// </summary>
    public bool IsHatching()
    {
        return (int)lv == 0 && hatchTime > 0;
    }
}
