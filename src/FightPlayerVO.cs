/*
 * Fills one opponent record from JSON. An array is walked element by element into this same
 * object, so pets from every element add up, while name and fight keep the last value present.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 对手玩家：名字、战力、出战宠物
/// </summary>
public class FightPlayerVO
{
    public string name;
    public int fight;
    public FightStartTypeEnum type;
    public List<User_pet> listUserPets = new List<User_pet>();

    /// <summary>
    /// 一个玩家 {name, fight, pets:[...]}，或这样的数组
    /// </summary>
    public void SetData(JsonData d, FightStartTypeEnum _type)
    {
        type = _type;
        if (d.IsArray)
        {
            for (int i = 0; i < d.Count; i++)
                SetData(d[i], _type);
            return;
        }
        // Fields missing from the object are left unchanged.
        IDictionary dic = d;
        if (dic.Contains("name"))
            name = d["name"].ToString();
        if (dic.Contains("fight"))
            fight = int.Parse(d["fight"].ToString());
        if (dic.Contains("pets"))
        {
            for (int i = 0; i < d["pets"].Count; i++)
                listUserPets.Add(new User_pet(d["pets"][i]));
        }
    }
}
