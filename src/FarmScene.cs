/*
 * Runs the 3D farm scene. It fills the plot objects from base and user farm data, moves the camera
 * between the start, seed and wish positions with iTween, and turns clicks on plots into planting,
 * harvesting or watering requests. Other components reach it through a static instance, which
 * Awake sets and OnDestroy clears while also cancelling the once-per-second timer that ticks every
 * plot. After each server reply, the affected plot re-reads its record from DataPort and calls
 * setPro to redraw. Whether the player owns a plot decides between harvesting and watering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using DarkTonic.MasterAudio;

public class FarmScene : MonoBehaviour
{
    /// <summary>
    /// Animator state names passed to SetAction, which compares them to choose the camera target.
    /// </summary>
    public const string SEEDB = "Base Layer.farm_begin";
    public const string SEEDE = "Base Layer.farm_close";
    public const string WISHB = "Base Layer.farm1_begin";
    public const string WISHE = "Base Layer.farm1_close";

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private FarmLand[] farmLands;
    [SerializeField]
    private GameObject[] wishEffect;

    public Camera cameraFarm;

    /// <summary>
    /// Overwritten in Awake with farmLands.Length.
    /// </summary>
    private int landNum = 8;
    private int landI = 0;

    public static FarmScene instance;

    private List<Base_farm> baseFarms;
    /// <summary>
    /// The plots currently shown, own or a friend's. setFarmLandTip iterates over its count.
    /// </summary>
    private List<User_farm> userFarm = new List<User_farm>();

    [SerializeField]
    private GameObject cameraObj;
    [SerializeField]
    private GameObject initObj;
    [SerializeField]
    private GameObject endSeedObj;
    [SerializeField]
    private GameObject endWishObj;

    /// <summary>
    /// Camera move durations in seconds: into the seed or wish view, and back out.
    /// </summary>
    float inTheTime = 0.35f;
    float outTheTime = 0.15f;

    void Awake()
    {
        instance = this;
        landNum = farmLands.Length;

        // Ticks every plot's landShowtime at once and then every second, until OnDestroy cancels
        // it.
        InvokeRepeating("landShowtime", 0f, 1f);

        wishEffectController();
    }

    void landShowtime()
    {
        for (landI = 0; landI < landNum; landI++)
        {
            farmLands[landI].landShowtime();
        }
    }

    void Start()
    {
        setFarmLands();
        // Waits briefly, then glides the camera to its start position over 0.5 s.
        Invoke("gotoFarm", 0.3f);
    }

    void gotoFarm()
    {
        playAnimation(initObj.transform.localPosition, 0.5f);
    }

    /// <summary>
    /// SEEDB moves the camera to the seed view, and SEEDE or WISHE move it back to the start. Any
    /// other string, WISHB included, moves it to the wish view.
    /// </summary>
    public void SetAction(string _action)
    {
        Vector3 _v3;
        float _curTime;

        if (_action == SEEDB)
        {
            _v3 = endSeedObj.transform.localPosition;
            _curTime = inTheTime;
        }
        else if (_action == SEEDE || _action == WISHE)
        {
            _v3 = initObj.transform.localPosition;
            _curTime = outTheTime;
        }
        else
        {
            _v3 = endWishObj.transform.localPosition;
            _curTime = inTheTime;
        }

        playAnimation(_v3, _curTime);

    }

    /// <summary>
    /// Moves cameraObj linearly to _v3 over _curTime seconds.
    /// </summary>
    private void playAnimation(Vector3 _v3, float _curTime)
    {
        Hashtable _hash = new Hashtable();
        _hash.Clear();
        _hash.Add("position", _v3);
        _hash.Add("easetype", iTween.EaseType.linear);
        _hash.Add("time", _curTime);
        iTween.MoveTo(cameraObj, _hash);
    }

    /// <summary>
    /// Per-frame nudge while dragging. The distance is frame time times dir (+1 or -1) times 0.15.
    /// </summary>
    public void moveCamera(int dir)
    {
        cameraObj.transform.Translate(Vector3.right * Time.deltaTime * dir * 0.15f);
    }

    public void moveCameraToInit()
    {
        playAnimation(initObj.transform.localPosition, 0.2f);
    }

    /// <summary>
    /// Shows exactly one of three effects. The first shows when no wish exists (wid and wishET both
    /// 0), and the second while wishET is still ahead of server time. The third covers the rest,
    /// for example a wishET that has already passed. The array needs at least three entries.
    /// </summary>
    public void wishEffectController()
    {
        wishEffect[0].gameObject.SetActive(false);
        wishEffect[1].gameObject.SetActive(false);
        wishEffect[2].gameObject.SetActive(false);

        if (DataPort.farm.wishData.wid == 0 && DataPort.farm.wishData.wishET == 0)
        {
            wishEffect[0].gameObject.SetActive(true);
        }
        else if (DataPort.farm.wishData.wishET != 0 && DataPort.farm.wishData.wishET > Singleton.Instance.curServerTime)
        {
            wishEffect[1].gameObject.SetActive(true);
        }
        else
        {
            wishEffect[2].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Base farm rows load once and are cached. With no list passed, user plots come from
    /// DataPort's own farm and are looked up by land id i + 1; a passed list is searched instead.
    /// Indices at or beyond the user plot count get a null UserFarm, so with 8 base rows and 5 user
    /// plots, indices 5 to 7 stay empty.
    /// </summary>
    public void setFarmLands(List<User_farm> userFarmList = null)
    {
        if (baseFarms == null)
            baseFarms = Singleton.Instance.DBH.SelectDB<Base_farm>("base_farm", "1");

        userFarm = (userFarmList == null) ? DataPort.farm.GetAllUserFarm() : userFarmList;

        int _length = baseFarms.Count;
        int _userFarmCount = userFarm.Count;
        for (int i = 0; i < _length; i++)
        {
            farmLands[i].BaseFarm = baseFarms[i];
            farmLands[i].UserFarm = null;
            if (_userFarmCount > i)
            {
                farmLands[i].UserFarm = (userFarmList == null) ? DataPort.farm.GetUserFarmLandId(i + 1) : DataPort.farm.GetUserFarmLandId(i + 1, userFarm);
            }
            farmLands[i].setPro();
        }
    }

    /// <summary>
    /// The object name is split by ToArray on '_', and its second part is the plot index, so a name
    /// like land_3 targets farmLands[3]. Planting is sent only for the player's own empty plot
    /// (seedid 0); otherwise nothing happens.
    /// </summary>
    public void setFarmLand(string _name, object _obj)
    {
        string[] _stringS = _name.ToArray('_', true);
        int farmIndex = int.Parse(_stringS[1]);

        if (farmLands[farmIndex].UserFarm != null && farmLands[farmIndex].UserFarm.seedid == 0 && farmLands[farmIndex].UserFarm.uid == DataPort.user.data.uid)
        {
            WeakTip.NextStep("farmUp".ToString(), false);
            JsonData _js = new JsonData();
            _js["farmid"] = farmLands[farmIndex].UserFarm.farmid;
            _js["seedid"] = (_obj as Base_item).id;
            // After the crop reply, the plot re-reads its record by id from DataPort and redraws.
            SocketController.api("Farm.Crop", _js, delegate(JsonData j)
            {
                farmLands[farmIndex].UserFarm = DataPort.farm.GetUserFarm(farmLands[farmIndex].UserFarm.id);
                farmLands[farmIndex].setPro();
            });
        }
    }

    /// <summary>
    /// Covers only the indices below the current user plot count.
    /// </summary>
    public void setFarmLandTip(bool _type = true)
    {
        int _length = userFarm.Count;
        for (int i = 0; i < _length; i++)
        {
            farmLands[i].setTipShow(_type);
        }
    }


    /// <summary>
    /// Called from Update with the clicked collider's name, parsed the same way as in setFarmLand.
    /// An own planted plot is harvested once matureET has passed; before that, a time tip shows. A
    /// friend's planted plot can be watered only before maturity, and only if the player's uid is
    /// not already in waterids. A plot with no record or no seed opens the wasteland action, but
    /// only on the player's own farm.
    /// </summary>
    void Gather(string _name)
    {
        string[] _stringS = _name.ToArray('_', true);
        int farmIndex = int.Parse(_stringS[1]);

        if (farmLands[farmIndex].UserFarm != null && farmLands[farmIndex].UserFarm.seedid != 0)
        {
            JsonData _js = new JsonData();

            if (farmLands[farmIndex].UserFarm.uid == DataPort.user.data.uid)
            {
                if (farmLands[farmIndex].UserFarm.matureET > Singleton.Instance.curServerTime)
                {
                    farmLands[farmIndex].setShowTimeTip();
                    return;
                }
                _js["farmid"] = farmLands[farmIndex].UserFarm.farmid;
                // The sound plays as the request goes out, before the reply arrives.
                MasterAudio.PlaySound("Gather");
                SocketController.api("Farm.Gather", _js, delegate(JsonData j)
                {
                    farmLands[farmIndex].UserFarm = DataPort.farm.GetUserFarm(farmLands[farmIndex].UserFarm.id);
                    farmLands[farmIndex].setPro();

                    if (j.Contains("addWards"))
                    {
                        Farm.instance.showGetPrizeAni(j["addWards"].ToString(), farmIndex);
                        DataPort.tip.ViewAwardList(j["addWards"].ToString());
                    }

                });
            }
            else
            {
                if (farmLands[farmIndex].UserFarm.matureET <= Singleton.Instance.curServerTime)
                {
                    return;
                }
                else if (farmLands[farmIndex].UserFarm.waterids.Contains(DataPort.user.data.uid.ToString()))
                {
                    return;
                }
                _js["farmid"] = farmLands[farmIndex].UserFarm.farmid;
                _js["fid"] = farmLands[farmIndex].UserFarm.uid;
                SocketController.api("Farm.Watering", _js, delegate(JsonData j)
                {
                    // Friend plots are re-read with GetFriendFarm rather than GetUserFarm, and
                    // their tip is shown again.
                    farmLands[farmIndex].UserFarm = DataPort.farm.GetFriendFarm(farmLands[farmIndex].UserFarm.id);
                    farmLands[farmIndex].setPro();
                    farmLands[farmIndex].setTipShow();

                    if (j.Contains("addWards"))
                    {
                        Farm.instance.showGetPrizeAni(j["addWards"].ToString(), farmIndex);
                        DataPort.tip.ViewAwardList(j["addWards"].ToString());
                    }
                });
            }
        }
        else if (Farm.instance.farmPlant.curGotoFriendId == null)
        {
            Farm.instance.openWasteland(farmIndex);
        }
    }

    /// <summary>
    /// Used by the gather-all replay in FarmPlant. The plot must already hold a record, because its
    /// id is read.
    /// </summary>
    public void refreshUserLand(int _farmIndex)
    {
        farmLands[_farmIndex].UserFarm = DataPort.farm.GetUserFarm(farmLands[_farmIndex].UserFarm.id);
        farmLands[_farmIndex].setPro();
    }

    void OnDestroy()
    {
        CancelInvoke();
        instance = null;
    }

    /// <summary>
    /// Clicks over UI are skipped through UIController's raycast check. Otherwise, a physics ray
    /// from cameraFarm picks an object, which is handled only while Farm.curView is "seeds" and the
    /// hit is not easytouchBox.
    /// </summary>
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            if (UIController.instance != null && UIController.instance.CheckGuiRaycastObjects())
            {
                return;
            }
            
            
            Ray ray = instance.cameraFarm.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Debug.Log("RaycastHitRaycastHitRaycastHit" + hit.collider.gameObject.name);
                if (Farm.curView == "seeds" && hit.collider.gameObject.name != "easytouchBox")
                    Gather(hit.collider.gameObject.name);
            }

        }

    }
}
