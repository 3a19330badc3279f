/*
 * Opponent data for a challenge card, read from a JSON object in which every key is optional, so
 * missing keys keep their defaults. The "pets" array becomes a list of User_pet objects; an empty
 * array still gives an empty list but first shows a top dialog (text 25026). level returns the
 * player's current level for low challengers.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class LadderPlayerChallengeVo
{
    public string type;
    public string uid;
    public string name;
    private int _level;
    public int rank;
    public int fight;
    /// <summary>
    /// Can come from the JSON or be forced by the two-argument SetData, which applies after parsing
    /// and overrides it.
    /// </summary>
    public bool isLowChallenge = false;
    public List<User_pet> pets = new List<User_pet>();
    public int level
    {
        set
        {
            _level = value;
        }
        get
        {
            if (isLowChallenge)
            {
                return DataPort.user.GetUser().lv;
            }
            return _level;
        }
    }
    public void SetData(JsonData data)
    {
        if (((IDictionary)data).Contains("uid"))
        {
            uid = (string)data["uid"];
        }
        if (((IDictionary)data).Contains("name"))
        {
            name = (string)data["name"];
        }
        if (((IDictionary)data).Contains("lv"))
        {
            _level = (int)data["lv"];
        }
        if (((IDictionary)data).Contains("rank"))
        {
            rank = (int)data["rank"];
        }
        if (((IDictionary)data).Contains("fight"))
        {
            fight = (int)data["fight"];
        }
        if (((IDictionary)data).Contains("isLowChallenge"))
        {
            isLowChallenge = (bool)data["isLowChallenge"];
        }
        if (((IDictionary)data).Contains("pets"))
        {
            setPets(data["pets"]);
        }
    }
    /// <summary>
    /// The explicit flag is assigned after parsing, so it wins over any "isLowChallenge" key in the
    /// data.
    /// </summary>
    public void SetData(JsonData data, bool isLowChallenge)
    {
        SetData(data);
        this.isLowChallenge = isLowChallenge;
    }
    private void setPets(JsonData jsonData)
    {
        pets = getUserPet(jsonData);
    }

    private List<User_pet> getUserPet(JsonData jd)
    {
        List<User_pet> data = new List<User_pet>();
        if (jd.Count == 0)
        {
            DataPort.tip.ViewDialogTop(Language.Get(25026, null, '#'));
        }
        for (int i = 0; i < jd.Count; i++)
        {
            User_pet p = new User_pet(jd[i]);
            data.Add(p);
        }
        return data;
    }
    /// <summary>
    /// pets is set to null afterwards, so any later reader must check for null.
    /// </summary>
    public void remove()
    {
        if (pets != null)
        {
            pets.Clear();
        }
        pets = null;
    }
}
