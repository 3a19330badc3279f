/*
 * Previews the next feature unlock. It scans the unlock table upward from the level after the
 * player's current one, builds the list of entries to announce, and shows the first sorted entry's
 * icon, name and level. Start caches level and VIP and subscribes to user and mission changes, and
 * each change re-runs updateUI. When nothing qualifies, the object destroys itself and OnDestroy
 * removes both handlers. onClick passes the whole list to TipFuncTrailer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainFuncTrailer : MonoBehaviour
{

    [SerializeField]
    private Image img;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_lv;

    /// <summary>
    /// Rebuilt by every updateUI call and kept for onClick. FindAll replaces it rather than filling
    /// it.
    /// </summary>
    private List<Base_openFunc> listBaseAll = new List<Base_openFunc>();
    private int ulv = 0;
    private int vipLV;

    // Use this for initialization
    void Start()
    {
        ulv = DataPort.user.data.lv;
        vipLV = DataPort.user.data.vip;

        DataPort.user.onValueChanged += OnChangeLv;
        DataPort.mission.onValueChanged += OnChangeMission;

        updateUI();
    }


    void OnChangeMission(User_mission obj)
    {
        updateUI();
    }

    void OnChangeLv(User _vo)
    {
        // Level and VIP are cached, so user updates that leave both unchanged skip the rebuild.
        if (ulv == DataPort.user.data.lv && vipLV == DataPort.user.data.vip)
            return;

        ulv = DataPort.user.data.lv;
        vipLV = DataPort.user.data.vip;
        updateUI();
    }

    private void updateUI()
    {
        listBaseAll.Clear();
        int lv = DataPort.user.data.lv + 1;
        // The first mid entry is split on '|'. With two or more parts, the first part is read as
        // misType and the second as umid below.
        string[] strMeid = DataPort.user.data.mid[0].ToArray('|');

        if (lv < 100)
        {
            // Walks the levels one at a time and stops at the first level that yields a non-empty
            // list. Example: at user level 10 with no tipNext entries until level 12, i runs 11,
            // then 12, and stops there.
            for (int i = lv; i < 100; i++)
            {
                listBaseAll = OpenFunc.baseList.FindAll(p => p.tipNext == 1 && p.lv == i);
                if (listBaseAll.Count > 0)
                {
                    if (strMeid.Length > 1)
                    {
                        int misType = int.Parse(strMeid[0]);
                        int umid = int.Parse(strMeid[1]);
                        // Re-filters over all levels up to i. It keeps openType 2 entries with mid
                        // above umid, and openType 3 entries with mid at or above umid except mid
                        // equal to umid when misType is 1. It also keeps openType 1 entries whose
                        // level is above the user's and at most i. If nothing survives, the loop
                        // tries the next level.
                        listBaseAll = OpenFunc.baseList.FindAll(p =>
                        {
                            if (p.tipNext == 1 && p.lv <= i)
                            {
                                if (p.openType != 1 && p.mid >= umid)
                                {
                                    if (p.openType == 2)
                                    {
                                        if (p.mid == umid)
                                            return false;
                                        else
                                            return true;
                                    }
                                    else if (p.openType == 3)
                                    {
                                        if (p.mid == umid && misType == 1)
                                            return false;
                                        else
                                            return true;
                                    }
                                }
                                else if (p.openType == 1 && (p.lv > DataPort.user.data.lv && p.lv <= i))
                                    return true;
                            }
                            return false;
                        });
                    }

                    if (listBaseAll.Count > 0)
                        break;
                }
            }
        }

        if (listBaseAll.Count == 0)
        {
            Destroy(gameObject);
            return;
        }
        // Sorted ascending by level, then mid, then id, so index 0 is the nearest unlock.
        listBaseAll.Sort(sortLv);
        img.sprite = MainController.GetIconFunc(listBaseAll[0].tipico);
        txt_name.text = listBaseAll[0].name2;
        txt_lv.text = Language.Get(82, new string[] { listBaseAll[0].lv.ToString() });
    }

    private int sortLv(Base_openFunc a, Base_openFunc b)
    {
        if (a.lv > b.lv)
            return 1;
        else if (a.lv < b.lv)
            return -1;
        else if (a.lv == b.lv)
        {
            if (a.mid < b.mid)
                return -1;
            else if (a.mid > b.mid)
                return 1;
            else if (a.mid == b.mid)
            {
                if (a.id < b.id)
                    return -1;
                else if (a.id > b.id)
                    return 1;
            }
        }
        return 0;
    }
    private int sortVIP(Base_openFunc a, Base_openFunc b)
    {
        if (a.vipLv > b.vipLv)
            return 1;
        else if (a.vipLv < b.vipLv)
            return -1;
        return 0;
    }
    private int sortMis(Base_openFunc a, Base_openFunc b)
    {
        if (a.mid > b.mid)
            return 1;
        if (a.mid < b.mid)
            return -1;
        return 0;
    }
    public void onClick()
    {
        if (listBaseAll == null || listBaseAll.Count == 0)
        {
            return;
        }

        if (DORVILIO.Walk.LocalRoleCreater.singleton != null)
        {
            DORVILIO.Walk.LocalRoleCreater.singleton.stopUserRole();
        }

        TipFuncTrailer.Show(UIController.instance.canvasFront.transform, listBaseAll);
    }


    private void OnDestroy()
    {
        DataPort.user.onValueChanged -= OnChangeLv;
        DataPort.mission.onValueChanged -= OnChangeMission;
    }
}
