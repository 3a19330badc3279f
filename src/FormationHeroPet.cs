/*
 * Grid list of formation hero entries. Each reused cell is bound to one FormationOBJ's pet and its
 * index, clicks on a cell are passed up through callBack, and a pet obtained in a cell is written
 * back into dataList so later redraws show it. GuildFightData is a plain holder for a team number,
 * pet strings and a pet list.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DarkTonic.MasterAudio;
using System;

//个人数据
public class GuildFightData
{
    public int curTeam;
    public string[] strPet;
    public List<User_pet> listUserPetG;
}

public class FormationHeroPet : GridDataListController<FormationOBJ>
{
    public Action<User_pet, int> callBack;
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FormationHeroPetCell r = cell.GetComponent<FormationHeroPetCell>();

        // Cells are reused, so the handlers are attached only the first time. index is reset on
        // every update, because the handlers report it back.
        if (r.callBack == null)
        {
            r.callBack = OnClickFormation;
        }
        if (r.callBackGetHeroPet == null)
        {
            r.callBackGetHeroPet = OnClickGetHeroPet;
        }
        r.index = i;
        r.setData(dataList[i].userPet);
    }

    public void OnClickFormation(User_pet _userPet, int index)
    {
        if (callBack != null)
        {
            callBack(_userPet, index);
        }
    }
    /// <summary>
    /// Stores the updated pet at the cell's reported index, so the next redraw of that row uses it.
    /// </summary>
    public void OnClickGetHeroPet(User_pet _userPet, int index)
    {
        dataList[index].userPet = _userPet;
    }

    void OnDestroy()
    {
        callBack = null;
    }
}
