/*
 * Builds and drives role models loaded from Resources. Every CreatePersonModel variant goes
 * through Create, which instantiates the prefab and makes sure it has a PersonModel. Create
 * optionally adds steering, applies outfit and ride, starts Idle, and always calls complete,
 * passing null when no prefab loads. Update watches base-layer playback to report the end of a
 * one-shot action and fall back to Run or Idle. A static list tracks walk models so DeleteRemotes
 * can destroy remote avatars.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using DORVILIO.Walk;
using DORVILIO.Walk.Net;

/// <summary>
/// A role model: the body (urlSwf_phase) with its outfit pieces and ride, its animator, and the
/// plate over its head (name, title, auto-walk mark). Walk models (town) also carry the
/// NavMeshAgent and NavMove that steer them; UI models only play actions.
/// A walk role id (user.pet) is pet id * 10 + phase; getRoleId and RoleUrl convert.
/// </summary>
public class PersonModel : MonoBehaviour
{
    /// <summary>
    /// The url is appended directly, so "Leon_2" loads Walk/Role/Leon_2; both bodies and rides use
    /// this folder.
    /// </summary>
    public const string MODEL_DIR = "Walk/Role/";

    public Animator animator;
    public Transform topPro;
    public Text txtName;
    public Text txtTitle;
    public GameObject autoMove;
    public GameObject shadow;

    [HideInInspector]
    public bool isUpRide = false;

    /// <summary>
    /// Fires once per SetAction, when the current state finishes its first pass and before any
    /// return to Run or Idle.
    /// </summary>
    public Action<PersonModel, Animator> AnimationComplete { get; set; }

    /// <summary>
    /// Shared by all instances. InitWalk fills it, and OnDestroy and DeleteRemotes prune it.
    /// </summary>
    static List<PersonModel> walkModels = new List<PersonModel>();

    string bodyUrl = string.Empty;
    string rideUrl = string.Empty;
    string titleId = string.Empty;
    User_pet userPet;
    GameObject rideModel;
    /// <summary>
    /// Maps a part number to an outfit url, with one entry per part, so a new piece on a part
    /// replaces the old one.
    /// </summary>
    Dictionary<int, string> dressParts = new Dictionary<int, string>();

    /// <summary>
    /// backAction is the state to return to (null for looping Idle and Run). isCompleteSent stops
    /// Update from firing twice per play.
    /// </summary>
    string curAction = "Idle";
    string backAction = null;
    bool isCompleteSent = false;

    #region create

    public static void CreatePersonModel(string urlSwf, string _rideUrl, bool isUI, Transform parent, Action<PersonModel> complete, bool showRide = true)
    {
        // Passes no User_pet, so no outfit pieces are applied.
        Create(urlSwf, null, showRide ? _rideUrl : string.Empty, isUI, false, parent, complete);
    }

    public static void CreatePersonModel(User_pet data, Transform parent, bool isUI, Action<PersonModel> complete, bool showRide = true)
    {
        Create(PetUrl(data), data, showRide ? PetRideUrl(data) : string.Empty, isUI, false, parent, complete);
    }

    public static void CreatePersonModelDirect(User_pet data, Transform parent, bool isUI, Action<PersonModel> complete, bool showRide = true)
    {
        Create(PetUrl(data), data, showRide ? PetRideUrl(data) : string.Empty, isUI, false, parent, complete);
    }

    public static void CreatePersonModelWalk(User_pet data, Transform parent, bool isUI, Action<PersonModel> complete, bool showRide = true)
    {
        // Adds steering; with isUI true, the steering stays off.
        Create(PetUrl(data), data, showRide ? PetRideUrl(data) : string.Empty, isUI, true, parent, complete);
    }

    /// <summary>
    /// pet: a walk role id or a model url ("Leon_1").
    /// </summary>
    public static void CreatePersonModelWalk(string pet, string _rideUrl, bool isUI, Transform parent, Action<PersonModel> complete)
    {
        // A numeric id is converted to a url; any other text is used as the url unchanged.
        Create(RoleUrl(pet), null, _rideUrl, isUI, true, parent, complete);
    }

    static void Create(string url, User_pet data, string _rideUrl, bool isUI, bool isWalk, Transform parent, Action<PersonModel> complete)
    {
        PersonModel pm = null;
        // An empty url skips loading. A missing resource also leaves prefab null, and pm then
        // stays null.
        GameObject prefab = string.IsNullOrEmpty(url) ? null : Resources.Load<GameObject>(MODEL_DIR + url);
        if (prefab != null)
        {
            GameObject go = GameObject.Instantiate(prefab);
            go.name = url;
            // false keeps the prefab's local position, rotation and scale under parent.
            go.transform.SetParent(parent, false);
            pm = go.GetComponent<PersonModel>();
            if (pm == null)
                pm = go.AddComponent<PersonModel>();
            pm.bodyUrl = url;
            pm.userPet = data;
            if (isWalk)
                pm.InitWalk(isUI);
            pm.SetTopProShowHide(!isUI);
            if (data != null && data.IsRole())
                pm.SetBodyDress(data.UserDresses);
            if (!string.IsNullOrEmpty(_rideUrl))
                pm.ChangeRideModel(_rideUrl);
            pm.SetAction("Idle");
        }
        // complete runs even when loading failed, so callers receive null then.
        if (complete != null)
            complete(pm);
    }

    /// <summary>
    /// A walk model shown in a panel keeps its steering switched off.
    /// </summary>
    void InitWalk(bool isUI)
    {
        walkModels.Add(this);
        NavMeshAgent agent = gameObject.GetComponent<NavMeshAgent>();
        if (agent == null)
            agent = gameObject.AddComponent<NavMeshAgent>();
        NavMove navMove = gameObject.GetComponent<NavMove>();
        if (navMove == null)
            navMove = gameObject.AddComponent<NavMove>();
        navMove.agent = agent;
        navMove.personModel = this;
        // Panel copies keep their agent but don't move.
        navMove.enabled = !isUI;
    }

    static string PetUrl(User_pet data)
    {
        if (data == null || data.BasePet == null)
            return string.Empty;
        // urlSwf "Leon" at phase 2 gives "Leon_2". With no data, the result is empty and Create
        // loads nothing.
        return data.BasePet.urlSwf + "_" + data.BGrow.phase;
    }

    static string PetRideUrl(User_pet data)
    {
        if (data == null || data.UserRide == null || data.UserRide.BaseRide == null)
            return string.Empty;
        return data.UserRide.BaseRide.urlSwf;
    }

    /// <summary>
    /// "Leon_2" -> id of the pet whose urlSwf is "Leon", times 10, plus 2; 0 when there is none.
    /// </summary>
    public static int getRoleId(string url)
    {
        // Trace of "Leon_2": i is 4 and phase is 2; if pet "Leon" has id 35, the result is 352.
        // "Leon" (i -1), "_3" (i 0), or a non-numeric suffix return 0.
        int i = url.LastIndexOf('_');
        int phase;
        if (i <= 0 || !int.TryParse(url.Substring(i + 1), out phase))
            return 0;
        Base_pet bPet = DataPort.pet.SelectFirstBase(url.Substring(0, i));
        if (bPet == null)
            return 0;
        return bPet.id * 10 + phase;
    }

    public static string RoleUrl(string pet)
    {
        int id;
        // Text that isn't a number is taken as a url already.
        if (!int.TryParse(pet, out id))
            return pet;
        // 352 gives pet id 35 and phase 2, so "Leon_2" when urlSwf is "Leon". An unknown id
        // returns empty, and Create then passes null.
        Base_pet bPet = DataPort.pet.SelectFirstBase(id / 10);
        if (bPet == null)
            return string.Empty;
        return bPet.urlSwf + "_" + (id % 10);
    }

    /// <summary>
    /// Destroys the other players' avatars (the walk models driven by a RemoteRoleCtrl).
    /// </summary>
    public static void DeleteRemotes()
    {
        // Walks backwards so RemoveAt doesn't skip entries. Unity's == also reports destroyed
        // objects as null.
        for (int i = walkModels.Count - 1; i >= 0; i--)
        {
            PersonModel pm = walkModels[i];
            if (pm == null)
            {
                walkModels.RemoveAt(i);
                continue;
            }
            if (pm.GetComponent<RemoteRoleCtrl>() != null)
            {
                // Removed before Destroy, so the later OnDestroy finds nothing to remove.
                walkModels.RemoveAt(i);
                Destroy(pm.gameObject);
            }
        }
    }

    #endregion

    #region action

    /// <summary>
    /// isAction: after the action, go back to "Run" (true) or "Idle" (false).
    /// </summary>
    public void SetAction(string action, bool isAction = false)
    {
        curAction = action;
        backAction = null;
        // Only Idle and Run loop. SetAction("Attack", true) returns to Run afterwards; with false
        // it returns to Idle.
        if (action != "Idle" && action != "Run")
            backAction = isAction ? "Run" : "Idle";
        isCompleteSent = false;
        if (animator != null)
            animator.Play(action, 0, 0f);
    }

    void Update()
    {
        if (animator == null)
            return;
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime reaches 1 at the end of the first pass and keeps rising for loops; the
        // flag limits reporting to once.
        if (info.normalizedTime < 1f || isCompleteSent)
            return;
        isCompleteSent = true;
        if (AnimationComplete != null)
            AnimationComplete(this, animator);
        // The handler may call SetAction. Then curAction no longer matches the state info, and no
        // return happens.
        if (backAction != null && curAction != backAction && info.IsName(curAction))
            SetAction(backAction);
    }

    public void SetStopMove()
    {
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        // Stops by targeting the current position; an inactive agent is skipped.
        if (agent != null && agent.isActiveAndEnabled)
            agent.SetDestination(transform.position);
    }

    string WinSound()
    {
        // Prefers the pet's base data; otherwise the phase is stripped from bodyUrl ("Leon_2" to
        // "Leon"). Pet id 35 gives "35win". An empty result makes Play and Stop do nothing.
        Base_pet bPet = userPet != null ? userPet.BasePet : null;
        if (bPet == null)
        {
            int i = bodyUrl.LastIndexOf('_');
            bPet = DataPort.pet.SelectFirstBase(i > 0 ? bodyUrl.Substring(0, i) : bodyUrl);
        }
        return bPet == null ? string.Empty : bPet.id + "win";
    }

    public void PlayPetWinSound()
    {
        string sound = WinSound();
        if (sound != string.Empty)
            MasterAudio.PlaySound(sound);
    }

    public void StopPetWinSound()
    {
        string sound = WinSound();
        if (sound != string.Empty)
            MasterAudio.StopAllOfSound(sound);
    }

    #endregion

    #region body, dress, ride

    public string GetBodyPartEquipUrl()
    {
        return bodyUrl;
    }

    public void SetBodyPartEquipUrl(string url)
    {
        // Only records the url and renames the object; the loaded body stays as it is.
        if (url == bodyUrl)
            return;
        bodyUrl = url;
        gameObject.name = url;
    }

    /// <summary>
    /// Wears the given pieces; null: the pieces the player's role has on.
    /// </summary>
    public void SetBodyDress(List<User_dress> dresses = null)
    {
        // dressParts is cleared first, so a null list, or a role without pieces, leaves nothing
        // worn.
        if (dresses == null)
            dresses = userPet != null ? userPet.UserDresses : DataPort.user.Role.UserDresses;
        dressParts.Clear();
        if (dresses == null)
            return;
        foreach (User_dress ud in dresses)
        {
            if (ud.BaseDress != null)
                SetShowDress(ud.BaseDress);
        }
    }

    /// <summary>
    /// The outfit a display model of the player's role wears; none before the account has a role
    /// (the role choice of a new account).
    /// </summary>
    public void SetBodyDressUI()
    {
        if (DataPort.user.data == null || DataPort.user.Role == null)
            return;
        SetBodyDress(DataPort.user.Role.UserDresses);
    }

    public void SetShowDress(Base_dress bDress)
    {
        if (bDress == null)
            return;
        dressParts[bDress.part] = bDress.urlSwf;
    }

    /// <summary>
    /// Takes off the piece on part.
    /// </summary>
    public void SetShowDress(int part)
    {
        dressParts.Remove(part);
    }

    public string GetDressUrl(int part)
    {
        string url;
        return dressParts.TryGetValue(part, out url) ? url : string.Empty;
    }

    public void ChangeRideModel(string url, Action onComplete = null)
    {
        if (url == null)
            url = string.Empty;
        // A repeated url reloads nothing, but onComplete still runs, synchronously.
        if (url != rideUrl)
        {
            rideUrl = url;
            if (rideModel != null)
                Destroy(rideModel);
            rideModel = null;
            if (url != string.Empty)
            {
                GameObject prefab = Resources.Load<GameObject>(MODEL_DIR + url);
                if (prefab != null)
                {
                    rideModel = GameObject.Instantiate(prefab);
                    rideModel.name = url;
                    rideModel.transform.SetParent(transform, false);
                }
            }
            // Follows the requested url, not whether a prefab loaded.
            isUpRide = url != string.Empty;
        }
        if (onComplete != null)
            onComplete();
    }

    public void SetShadow(bool isShow)
    {
        if (shadow != null)
            shadow.SetActive(isShow);
    }

    #endregion

    #region top plate

    public void SetPersonTopProperty(string name)
    {
        if (txtName != null)
            txtName.text = name;
    }

    /// <summary>
    /// titleId "0": no special title.
    /// </summary>
    public void SetPersonTtile(string _titleId)
    {
        titleId = _titleId;
        if (txtTitle == null)
            return;
        int id;
        Base_title bTitle = null;
        // "0", negative or non-numeric ids skip the lookup. The title text is hidden then, and
        // also for unknown ids.
        if (int.TryParse(titleId, out id) && id > 0)
            bTitle = Singleton.Instance.DBH.GetBaseData<Base_title>(id);
        txtTitle.text = bTitle == null ? string.Empty : bTitle.name;
        txtTitle.gameObject.SetActive(bTitle != null);
    }

    public void SetShowAutoMove(bool isShow)
    {
        if (autoMove != null)
            autoMove.SetActive(isShow);
    }

    public void SetTopProShowHide(bool isShow)
    {
        if (topPro != null)
            topPro.gameObject.SetActive(isShow);
    }

    public Vector3 GetTopProPosition()
    {
        return topPro != null ? topPro.position : transform.position;
    }

    /// <summary>
    /// Keeps the plate readable when the body is mirrored.
    /// </summary>
    public void SetTopProDir()
    {
        if (topPro == null)
            return;
        Vector3 scale = topPro.localScale;
        // Keeps the plate's x sign equal to the root's. Root x -1 with plate x 1 gives a negative
        // product, so the plate becomes -1.
        if (scale.x * transform.localScale.x < 0)
        {
            scale.x *= -1;
            topPro.localScale = scale;
        }
    }

    #endregion

    void OnDestroy()
    {
        // Keeps walkModels free of destroyed models.
        walkModels.Remove(this);
    }
}
