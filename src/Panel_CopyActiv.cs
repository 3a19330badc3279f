/*
 * Sets up the copy-activity hub panel. It localises the title, orders the entry objects by unlock
 * level and then by function id, and exposes the instance through single once Start has run. While
 * it is open, CopySelectMap effects are turned off in OnBeforeEnter and turned back on in
 * OnDestroy. After entering, it refreshes a fixed set of red-dot keys, and on close it records the
 * read state before hiding the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_CopyActiv : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txt_Title;

    [SerializeField]
    private GameObject[] Objs;

    public static Panel_CopyActiv single;

    void Awake()
    {
        txt_Title.text = Language.Get(43005);
    }


    void Start()
    {

        var temporary = new List<GameObject>();
        for (int i = 0; i < Objs.Length; i++)
        {
            temporary.Add(Objs[i]);
        }
        // Objects sort ascending by openLv, with ties broken by openfuncID. For example, levels 10
        // and 5 put the level-5 object first, and two level-10 objects with ids 3 and 7 come out
        // as 3 then 7. A pair equal on both returns 0, and List.Sort is not stable, so such a pair
        // may end up in either order.
        temporary.Sort(delegate (GameObject a, GameObject b)
        {
            var cell1 = a.GetComponent<IGuildPlay_Cell>();
            var cell2 = b.GetComponent<IGuildPlay_Cell>();
            if (cell1.openLv() < cell2.openLv())
            {
                return -1;
            }
            else if (cell1.openLv() > cell2.openLv())
            {
                return 1;
            }
            else if (cell1.openLv() == cell2.openLv())
            {
                if (cell1.openfuncID() < cell2.openfuncID())
                {
                    return -1;
                }
                else if (cell1.openfuncID() > cell2.openfuncID())
                {
                    return 1;
                }
            }
            return 0;
        });

        // Writing each sorted position as the sibling index reorders the objects that share a
        // parent.
        for (int i = 0; i < temporary.Count; i++)
        {
            temporary[i].transform.SetSiblingIndex(i);
        }

        single = this;
    }

    public void OnBeforeEnter()
    {
        if (CopySelectMap.single)
        {
            CopySelectMap.single.onUISetEffShow(false);
        }
    }
    public void OnAfterEnter()
    {
        UpdateRedMessage();
    }

    /// <summary>
    /// 更新界面上的红点信息  相关此类型
    /// </summary>
    public void UpdateRedMessage()
    {
        // Keys run from the deepest path up to its parents and end with the root "copyAct". A new
        // key follows the pattern by going before its parents.
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/record", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/battle", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/times", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/boar", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/goblin", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/ladder", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/magic", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/chest", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek/awards", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/sweep", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/tower", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/moster", null);
        DataPort.redMessage.UpdateMessageByName("copyAct/therest", null);
        DataPort.redMessage.UpdateMessageByName("copyAct", null);
    }


    public void OnClickClose()
    {
        DataPort.redMessage.UpdateCopyActReadMessage();
        UIViewSwitcher.SetState("CopyActivPanel", ViewState.Hide);
    }

    void OnDestroy()
    {
        if (CopySelectMap.single)
        {
            CopySelectMap.single.onUISetEffShow(true);
        }
        single = null;
    }
}
