using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;
using DORVILIO.Walk;
using DORVILIO.Walk.Net;

/// <summary>
/// Root of a town scene: names the scene ("scene_" + town) and the walk room, plays the town
/// music, enters the walk room once the local role exists, and hides or shows the town under
/// full-screen panels.
/// </summary>
public class ControllerScene : MonoBehaviour
{
    public static ControllerScene instance;
    public static string curSceneType = string.Empty;
    public static int roomId;

    public GameObject scene;
    public string playlistName;

    void Awake()
    {
        instance = this;
        roomId = ControllerMap.curSence;
        curSceneType = "scene_" + roomId;
    }

    void Start()
    {
        PlaySceneSound();
        StartCoroutine(EnterRoom());
    }

    IEnumerator EnterRoom()
    {
        NavMove navMove = null;
        while (navMove == null)
        {
            yield return null;
            if (LocalRoleCreater.singleton != null)
                navMove = LocalRoleCreater.singleton.GetComponentInChildren<NavMove>();
        }
        EquieData equie = new EquieData();
        equie.dress = DataPort.user.data.dress;
        equie.ride = DataPort.user.data.ride;
        WalkServerAPI.EnterRoom(navMove.walk_data, equie);
    }

    /// <summary>
    /// isSound: on showing, start the town music again.
    /// </summary>
    public void setShowHideScene(bool isShow, bool isSound = true)
    {
        if (scene != null)
            scene.SetActive(isShow);
        if (LocalRoleCreater.singleton != null && LocalRoleCreater.singleton.mainCamera != null)
            LocalRoleCreater.singleton.mainCamera.enabled = isShow;
        if (isShow && isSound)
            PlaySceneSound();
    }

    public void PlaySceneSound()
    {
        if (!string.IsNullOrEmpty(playlistName))
            MasterAudio.StartPlaylist(playlistName);
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
        WalkServerAPI.LeaveRoom(true);
    }
}
