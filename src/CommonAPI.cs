using System;
using System.Collections.Generic;

/// <summary>
/// Shared steps of the screens.
/// </summary>
public static class CommonAPI
{
    // A jump put off until the dress or ride screen with unsaved changes has closed.
    public static Action<object> saveCallBack;
    public static object saveCallBackObj;

    /// <summary>
    /// True when a dress or ride screen with unsaved changes is open: it is asked to close (through its
    /// save dialog) and cb runs with obj once it has hidden. False: nothing is in the way, the caller jumps.
    /// </summary>
    public static bool IsHas(Action<object> cb, object obj = null)
    {
        if (DressUpController.isChanged())
        {
            saveCallBack = cb;
            saveCallBackObj = obj;
            DressUpController.Instance.OnClose();
            return true;
        }
        if (RideUpController.isChanged())
        {
            saveCallBack = cb;
            saveCallBackObj = obj;
            RideUpController.Instance.OnClose();
            return true;
        }
        return false;
    }

    public static void clesrCB()
    {
        saveCallBack = null;
        saveCallBackObj = null;
    }

    /// <summary>
    /// The gear the player can craft for that type (its compose names the shards or gear it is made of)
    /// that beats the one worn at position, strongest first (at level 1); null when none does or the
    /// player owns it already (list: the player's gear of that career and type).
    /// </summary>
    public static Base_equip GetRecommonBaseEquip(List<User_equip> list, int career, int type, int position)
    {
        if (list == null) return null;
        User_equip worn = list.Find(d => d.position == position && d.BaseEquip.type == type);
        int wornPower = worn == null ? 0 : worn.SortOrder;
        Base_equip best = null;
        int bestPower = wornPower;
        foreach (Base_equip be in DataPort.equip.ListBaseEquip)
        {
            if (be.career != career || be.type != type || string.IsNullOrEmpty(be.compose)) continue;
            if (list.Exists(d => d.BaseEquip.id == be.id)) continue;
            int power = (int)Formula.Formula_equipProperty(new Property(be), 1).FightPower;
            if (power > bestPower)
            {
                best = be;
                bestPower = power;
            }
        }
        return best;
    }
}
