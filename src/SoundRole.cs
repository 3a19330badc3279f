/*
 * Holds one role's named clips and indexes them in Awake, so a sound name resolves to its clip by
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SoundRoleVo
{
    public string name;
    public AudioClip audio;
}

public class SoundRole : MonoBehaviour
{
    public List<SoundRoleVo> list;

    Dictionary<string,SoundRoleVo> dic;

    bool isChange = false;//防强制改

    void Awake()
    {
        dic = new Dictionary<string, SoundRoleVo>();
        for (int i = 0, length = list.Count; i < length; i++)
        {
            // When names repeat, the first entry wins.
            if (!dic.ContainsKey(list[i].name))
            {
                dic.Add(list[i].name, list[i]);
            }
        }
    }

    public AudioClip GetClip(string soundName)
    {
        // An unknown name returns null, which PlaySound treats as nothing to play.
        if (dic.ContainsKey(soundName))
        {
            return dic[soundName].audio;
        }
        return null;
    }
}
