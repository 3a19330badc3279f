/*
 * Plays clips set in the inspector at object lifecycle points: Awake merges the serialized entries
 * into a lookup per timing, then Awake, OnEnable and OnDisable each play every clip listed for
 * their timing through the shared 2D sound manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;

[System.Serializable]
/// <summary>播放时机</summary>
public class SoundPlayVo
{
    public SoundPlayType type;

    public List<AudioClip> audio;
}

public class SoundPlay : MonoBehaviour
{
    [SerializeField]
    bool unActiveOnAwake = false;
    [SerializeField]
    List<SoundPlayVo> list;

    Dictionary<SoundPlayType, List<AudioClip>> dic = new Dictionary<SoundPlayType, List<AudioClip>>();

    void Awake()
    {
        SetData();
        PlayAudio(SoundPlayType.Awake);
        
        if (unActiveOnAwake)
        {
            gameObject.SetActive(false);
        }
    }


    void SetData()
    {
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            SoundPlayVo v = list[i];
            List<AudioClip> l;
            // Entries that share a type are merged in list order, so one type can appear in
            // several entries.
            if (!dic.ContainsKey(v.type))
            {
                l = new List<AudioClip>();
                dic.Add(v.type, l);
            }
            else
            {
                l = dic[v.type];
            }

            l.AddRange(v.audio);
        }
    }

    void PlayAudio(SoundPlayType t)
    {
        // A timing with no entries plays nothing.
        if (!dic.ContainsKey(t)) return;
        List<AudioClip> l = dic[t];
        for (int i = 0, length = l.Count; i < length; i++)
        {
            BaseISingleton<SoundManager>.I.PlayKeySound2D(l[i]);
        }

    }

    void OnEnable()
    {
        PlayAudio(SoundPlayType.OnEnable);
    }

    void OnDisable()
    {
        PlayAudio(SoundPlayType.OnDisable);
    }
}
