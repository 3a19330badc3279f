/*
 * Builds one friend entry from server JSON: name, love, uid, power, role and friend flag, plus the
 * friend's pets parsed by PetPort.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class CellFriendVo
{
    public string name = string.Empty;
    public int love;
    public int uid;
    public int power;
    public int roleID;
    public bool isFriend;
    public bool isSelect;

    public List<User_pet> listPet;

    public CellFriendVo(JsonData _objList)
    {
        name = (string)_objList["name"];
        love = int.Parse(_objList["love"].ToString());
        uid = int.Parse(_objList["uid"].ToString());
        // The JSON key fight fills power; numeric fields are parsed from their text form.
        power = int.Parse(_objList["fight"].ToString());
        roleID = int.Parse(_objList["roleId"].ToString());
        isFriend = (bool)_objList["isFriend"];

        listPet = PetPort.GetUserPetsFromJson(_objList["user_pet"]);
    }
}
