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
    /// The best unworn equip of the list (sorted best first), when it beats the one worn at position.
    /// </summary>
    public static Base_equip GetRecommonBaseEquip(List<User_equip> list, int career, int type, int position)
    {
        if (list == null) return null;
        User_equip best = list.Find(d => d.position == 0 && d.BaseEquip.career == career && d.BaseEquip.type == type);
        if (best == null) return null;
        User_equip worn = list.Find(d => d.position == position && d.BaseEquip.type == type);
        if (worn == null || best.SortOrder > worn.SortOrder)
        {
            return best.BaseEquip;
        }
        return null;
    }
}
