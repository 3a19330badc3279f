/*
 * Keeps instantiated pet prefabs alive across fights. AddPet loads and instantiates a pet's prefab
 * from the fight/role bundle once, stores the copy in PreparationManager's persistent store and
 * tracks its key, or refreshes an already tracked key; EndFight destroys the copies whose keys the
 * tracker returns.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 准备角色
/// 场景
/// </summary>
public class RolePreb : BaseISingleton<RolePreb>
{
    Prepare prepareManager = new Prepare(3);
    List<string> keyRemove = new List<string>();

    void _StartFight()
    {
        prepareManager.OnceStart();
    }

    string PetVo2Ab(User_pet vo)
    {
        // Example: a role pet with urlSwf x gives x_1; otherwise the growth phase is appended, so
        // phase 3 gives x_3.
        if (vo.IsRole())
        {
            return vo.BasePet.urlSwf + "_1";
        }
        else
        {
            return vo.BasePet.urlSwf + "_" + vo.BGrow.phase;
        }
    }

    void _AddPet(User_pet pet)
    {
        // OnceStart is called before every add, not only from StartFight.
        prepareManager.OnceStart();
        string ab = PetVo2Ab(pet);
        string key = "fight/role" + "|" + ab;

        if (!prepareManager.Exist(key))
        {
            GameObject prefab = LoadManager.GetBundleAsset("fight/role", ab) as GameObject;
            prefab = GameObject.Instantiate(prefab);
            PreparationManager.Add(key, prefab, true);
            prepareManager.Add(key, prefab);
        }
        else
        {
            prepareManager.Update(key);
        }
    }

    void _EndFight()
    {
        var list = prepareManager.OnceEnd();
        if (list != null)
        {
            foreach (PrepareVo vo in list)
            {
                PreparationManager.Remove(vo.key, true);
            }
        }
    }

    static void _Init()
    {
        if (!IsValid())
        {
            var gobj = new GameObject("PrepareFightRole");
            gobj.AddComponent<RolePreb>();
            DontDestroyOnLoad(gobj);
        }
    }

    public static void StartFight()
    {
        _Init();
        I._StartFight();
    }

    public static void AddPet(User_pet pet)
    {
        _Init();
        I._AddPet(pet);
    }

    public static void EndFight()
    {
        _Init();
        I._EndFight();
    }
}
