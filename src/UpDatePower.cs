/*
 * Tracks the player's fight power, syncs it to the server and shows a power-up tip when it rises.
 * Pet power-change events start a short debounced save that compares against the cached old value
 * and writes the new power into user data. A ten-second timer sends Fight.UpdateFight when a sync
 * is flagged. AddCompAction adds the component only when no instance is registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UpDatePower : MonoBehaviour
{
    public static UpDatePower instance = null;

    /// <summary>
    /// The powerOld setter also writes the user's fight field, while direct writes to _powerOld do
    /// not.
    /// </summary>
    private static int _powerOld = 0;
    private bool isToSever = false;

    public static int powerOld
    {
        get
        {
            return UpDatePower._powerOld;
        }
        set
        {
            UpDatePower._powerOld = value;
            DataPort.user.data.fight = UpDatePower._powerOld;
        }
    }

    public static bool isUpdataFight;

    void Awake()
    {
    }

    void Start()
    {
        _powerOld = User_pet.UserFightPower;

        if (DataPort.user.data.fight != _powerOld)
        {
            isUpdataFight = true;
        }
        else
        {
            isUpdataFight = false;
        }

        DataPort.pet.onUpdateUserFightPower += updatePower;
        updatePower();

        instance = this;

        InvokeRepeating("UpdateTime", 0, 10);
    }

    private int toJavaTime;

    void UpdateTime()
    {
        if (isUpdataFight)
        {
            // Sync is limited to one request per 120 seconds, and the flag stays set until a
            // request goes out.
            if (Singleton.Instance.curServerTime - toJavaTime < 120)
            {
                return;
            }
            this.toJavaTime = Singleton.Instance.curServerTime;

            var jsonData = new JsonData();

            jsonData["fight"] = User_pet.UserFightPower;
            jsonData["lf"] = User_pet.UserLadderPower.ToString();

            SocketController.api("Fight.UpdateFight", jsonData, null);
            isUpdataFight = false;
            print("<color=#ffff00>同步战力" + jsonData["fight"] + "</color>");
        }
    }

    private void updatePower()
    {
        if (DataPort.user == null || !this.gameObject.activeInHierarchy)
        {
            return;
        }
        int powerNew = 0;
        // If computing the power throws, the stored fight value is used instead. That value
        // matches the stored one, so no save starts.
        try
        {
            powerNew = User_pet.UserFightPower;
        }
        catch (Exception)
        {
            powerNew = DataPort.user.data.fight;
        }
        if (!isToSever && powerNew != DataPort.user.data.fight)
        {
            // Restarting by name merges a burst of events into one save, 0.2 seconds after the
            // last event.
            StopCoroutine("toSave");
            StartCoroutine("toSave");
        }

    }

    private IEnumerator toSave()
    {
        yield return new WaitForSeconds(0.2f);
        isUpdataFight = true;
        isToSever = true;

        if (UpDatePower._powerOld != User_pet.UserFightPower)
        {
            UpDatePower._powerOld = DataPort.user.data.fight;
        }
        goFightCB();
        DataPort.user.data.fight = User_pet.UserFightPower;

    }

    private void goFightCB()
    {
        int fightPower = User_pet.UserFightPower;

        isToSever = false;
        // Example: a cache of 1000 and a new power of 1200 shows the tip. A new power of 900
        // lowers the cache to 900 and shows nothing. A cache of 0 is replaced by the current
        // power, so no tip is shown.
        if (UpDatePower.powerOld == 0 || UpDatePower.powerOld > fightPower)
        {
            UpDatePower.powerOld = fightPower;
        }

        print(UpDatePower.powerOld + "  " + fightPower + "   " + DataPort.user.data.fight);

        if (UpDatePower.powerOld < fightPower)
        {
            if (NpcTalkV2.isOpenIng || TipOpenFunc.instance != null)
                return;
            DataPort.tip.ViewPowerUp(null);
        }
    }

    void OnDestroy()
    {
        CancelInvoke();
        DataPort.pet.onUpdateUserFightPower -= updatePower;
        UpDatePower.instance = null;
    }

    public static void AddCompAction(GameObject _parent)
    {
        if (UpDatePower.instance)
            return;
        _parent.AddComponent<UpDatePower>();
    }
}
