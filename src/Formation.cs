/*
 * Runs the team-formation screen. OnBeforeShow reads a ForamtionData from UIViewPipeline, sets how
 * many main slots are open (three for guild fight, otherwise three to five depending on the
 * player's level), and fills upFormation from the pets already saved at positions 1..formationNum.
 * Clicking a pet in the list moves it into upFormation, or, in ladder mode once the main slots are
 * full, into the extra slots in listFormationAddPosOBJ. Clicking a placed model moves the pet back
 * into listFormationOBJ. On save or close, each slot is compared with the saved positions and only
 * changed slots are sent to the server; guild fight uses its own request. The formation type picks
 * which pet position field, ride equip field and API key the helpers read.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using System;
using DarkTonic.MasterAudio;


public class Formation : UIViewController
{
    [SerializeField]
    HeroModel[] heroModels;
    [SerializeField]
    Text txt_power;
    [SerializeField]
    RideModel rideModel;
    [SerializeField]
    FormationHeroPet formationHeroPet;
    [SerializeField]
    FormationRide formationRide;
    [SerializeField]
    FormationPosAdd formationPosAdd;
    [SerializeField]
    Button btnComplete;
    [SerializeField]
    Button btnBack;
    [SerializeField]
    GameObject gotoRide;
    [SerializeField]
    GameObject rideAddBtn;
    [SerializeField]
    GameObject rideAddImg;
    [SerializeField]
    Image bgFight;
    [SerializeField]
    GameObject recommendPowerObj;
    [SerializeField]
    Text recommendPower;
    [SerializeField]
    GameObject titleObj;
    [SerializeField]
    Text titleName;
    [SerializeField]
    Text[] txtOpenLv;
    [SerializeField]
    Image[] imgOpenLv;
    [SerializeField]
    GameObject objHero;
    [SerializeField]
    GameObject objHeroTw;
    [SerializeField]
    HeroModel[] heroModelsTW;
    [SerializeField]
    GameObject objRideFight;
    [SerializeField]
    GameObject commonCellIcon;
    List<User_pet> listPet;
    List<User_ride> listRide;
    /// <summary>
    /// Pets in the main slots. LoadHeroPet sorts this list, and then entry i is shown by model i
    /// and compared with saved position i+1. Set to null in OnDestroy so a new instance fills it
    /// again.
    /// </summary>
    List<FormationOBJ> upFormation;
    /// <summary>
    /// Pets shown in the selectable list. GetFormationOBJ rebuilds it, pets are appended when taken
    /// off a slot, and GetFormationSort sorts it in place. formationHeroPet.dataList is assigned
    /// this same list object.
    /// </summary>
    List<FormationOBJ> listFormationOBJ;
    /// <summary>
    /// Extra ladder slots, at most two. Entry 0 is compared with saved position addPos1 and entry 1
    /// with addPos2.
    /// </summary>
    List<FormationAddPosOBJ> listFormationAddPosOBJ = new List<FormationAddPosOBJ>();
    /// <summary>
    /// Pet most recently placed. OnLoadModelComplete plays its sound when a model with the same pid
    /// finishes loading, then clears it.
    /// </summary>
    User_pet curClickPet;
    /// <summary>
    /// Count of open main slots. OnBeforeShow recalculates it before upFormation is filled, and the
    /// loops over slots and models depend on it.
    /// </summary>
    int formationNum = 3;
    /// <summary>
    /// Saved position numbers of the two extra ladder slots. They are also used as the "11" and
    /// "12" keys in the save request.
    /// </summary>
    int addPos1 = 11;
    int addPos2 = 12;
    [HideInInspector]
    public ForamtionData formationData;
    CommonCell commonCell;
    CommonCellData cd;

    /// <summary>
    /// Player levels at which main slots 4 and 5 open. Read only outside guild fight.
    /// </summary>
    int openLv4;
    int openLv5;
    
    /// <summary>
    /// Static handle to the open screen. Set in OnBeforeShow and reset to null in OnDestroy.
    /// </summary>
    public static Formation instance = null;
    #region 事件开始

    /// <summary>
    /// Prepares the screen each time it is shown. formationNum must be set before upFormation is
    /// filled, because filling reads positions 1..formationNum. InitModel runs 0.3 seconds later
    /// through Invoke, so the hero and ride models are filled only after this setup.
    /// </summary>
    protected override void OnBeforeShow()
    {
        instance = this;
        formationData = (ForamtionData)UIViewPipeline.Get("Formation");
        // The lock labels start empty and hidden. In guild fight they stay that way.
        txtOpenLv[0].text = string.Empty;
        txtOpenLv[1].text = string.Empty;
        imgOpenLv[0].gameObject.SetActive(false);
        imgOpenLv[1].gameObject.SetActive(false);
        objRideFight.SetActive(false);

        // Guild fight uses the heroModels group with a fixed three slots. Every other type uses
        // heroModelsTW.
        if (formationData.curFormationType==FormationType.GUILDFIGHT)
        {
            objHero.SetActive(true);
            objHeroTw.SetActive(false);
            formationNum = 3;
        }
        else 
        {
            objHero.SetActive(false);
            objHeroTw.SetActive(true);
            openLv4 = DataPort.pet.FormationPosOpenLv(4);
            openLv5 = DataPort.pet.FormationPosOpenLv(5);

            // A slot stays locked while its open level is above the player's level. Example:
            // openLv4 = 30 at player level 25 shows text 213 filled with "30".
            if (openLv4 > DataPort.user.data.lv)
            {
                txtOpenLv[0].text =Language.Get(213,new string[] {openLv4.ToString()}); 
                imgOpenLv[0].gameObject.SetActive(true);
            }
            if (openLv5 > DataPort.user.data.lv)
            {
                txtOpenLv[1].text = Language.Get(213,new string[] { openLv5.ToString() });
                imgOpenLv[1].gameObject.SetActive(true);
            }

            // Example: with openLv4 = 20 and openLv5 = 40, level 15 gives 3 slots, level 30 gives
            // 4 and level 45 gives 5. If slot 4 is still locked, the count stays at 3 whatever
            // openLv5 is.
            if (openLv4 > DataPort.user.data.lv)
            {
                formationNum = 3;
            }
            else if (openLv4 <= DataPort.user.data.lv && openLv5 > DataPort.user.data.lv)
            {
                formationNum = 4;
            }
            else
            {
                formationNum = 5;
            }
        }

        // Filled only when null, so edits made earlier in the same instance are kept if the screen
        // is shown again.
        if (upFormation==null)
        {
            upFormation = new List<FormationOBJ>();
            FormationOBJ vo;
            User_pet userPet;
            // Empty saved positions are skipped, so the list is packed. Example: pets saved at
            // positions 1 and 3 give a two-entry list.
            for (int i=1; i<=formationNum;i++)
            {
                userPet = userPetFormationType(i);
                if (userPet != null)
                {
                    vo = new FormationOBJ();
                    vo.sortId = 2;
                    vo.userPet = userPet;
                    upFormation.Add(vo);
                }
            }
        }

        // HeroModel.onClickModel is static, so it is set on every show and cleared in OnDestroy.
        formationHeroPet.callBack = OnClickFormation;
        formationRide.callBack = OnClickFormationRide;
        formationPosAdd.callBack = OnClickFormationPosAdd;
        HeroModel.onClickModel = OnClickDownFormation;

        formationHeroPet.gameObject.SetActive(true);
        formationRide.gameObject.SetActive(false);
        btnComplete.gameObject.SetActive(true);
        btnBack.gameObject.SetActive(false);

        if (formationData.bgFight != null)
        {
            bgFight.sprite = formationData.bgFight;
        }
        // recommendPower defaults to string.Empty in ForamtionData. An empty value hides the whole
        // recommendation object.
        if (!formationData.recommendPower.Equals(string.Empty))
        {
            recommendPower.text = formationData.recommendPower;
        }
        else
        {
            recommendPowerObj.SetActive(false);
        }

        // Extra slots are built before the list, and the models come later from InitModel.
        InitCheckPosAdd();
        UpdateUI();

        SetTitle();

        Invoke("InitModel",0.3f);
    }
    /// <summary>
    /// Takes a pet out of an extra ladder slot and returns it to the list. Nothing happens during
    /// teaching. While the ride panel is open, a click only closes that panel.
    /// </summary>
    void OnClickFormationPosAdd(FormationAddPosOBJ obj)
    {
        MasterAudio.PlaySound("Click2");
        if (TeachStepManage.IsTeach())
        {
            return ;
        }
        if (obj.userPet != null)
        {
            if (formationRide.gameObject.activeSelf)
            {
                OnClickBack();
                return ;
            }
            FormationOBJ vo = new FormationOBJ();

            // sortId 2 is the same mark GetFormationOBJ gives leveled pets.
            vo.sortId = 2;                                  
            vo.userPet = obj.userPet;
            vo.sortQuality = obj.userPet.BasePet.quality;
            vo.sortBaseId = obj.userPet.BasePet.id;
            listFormationOBJ.Add(vo);
            formationHeroPet.dataList = GetFormationSort();

            // Finds the slot holding the same pid and empties it. Only the first match is cleared.
            for(int i=0;i<listFormationAddPosOBJ.Count;i++)
            {
                if (listFormationAddPosOBJ[i].userPet!=null&&obj.userPet.pid==listFormationAddPosOBJ[i].userPet.pid)
                {
                    listFormationAddPosOBJ[i].userPet = null;
                    break;
                }
            }
            // Keeps the slots packed from the front. If slot 0 was emptied while slot 1 is filled,
            // a copy of slot 1's pet moves into slot 0 and slot 1 is emptied.
            if (listFormationAddPosOBJ.Count > 1&&listFormationAddPosOBJ[0].userPet==null&&listFormationAddPosOBJ[1].userPet != null)
            {
                listFormationAddPosOBJ[0].userPet = listFormationAddPosOBJ[1].userPet.Copy();
                listFormationAddPosOBJ[1].userPet = null;
            }
            formationPosAdd.dataList = listFormationAddPosOBJ;
            formationPosAdd.Reload();
            formationHeroPet.Reload();
            // The total sums only upFormation, so the extra slots do not change the displayed
            // power.
            UpdateUIUserFightPower();
        }
        
    }
    /// <summary>
    /// Equips the ride (show true) or unequips it (show false, empty rid) on the server right away,
    /// not at save time. keystr names this type's equip field, and guild fight also sends the team.
    /// The reply runs changeRide to refresh the list, model and power.
    /// </summary>
    void OnClickFormationRide(Base_ride arg1,bool show)
    {
        JsonData jd = new JsonData();
        jd["rid"] = show ? arg1.id.ToString() : string.Empty;
        jd["keystr"] = curFormationRideTypeAPI();
        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            jd["teamid"] = formationData.guildFightData.curTeam;
        }

        SocketController.api("Formation.SetRideFormation", jd, (JsonData j) =>
        {
            changeRide();
        }, true);
    }
    void UpdateUI()
    {
        // Rebuilds and sorts listFormationOBJ, then gives it to the list widget.
        formationHeroPet.dataList = GetFormationOBJ();
        formationHeroPet.Reload();
    }
    /// <summary>
    /// Builds the selectable list. Guild fight reads the pets from guildFightData.listUserPetG;
    /// other types read all user pets and leave out the role pet.
    /// </summary>
    List<FormationOBJ> GetFormationOBJ()
    {
        listFormationOBJ = new List<FormationOBJ>();
        List<User_pet> listPet;
        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            listPet = formationData.guildFightData.listUserPetG;
        }
        else
        {
            listPet = DataPort.pet.GetAllUserPet();
        } FormationOBJ vo;
        int postition = 0;
        bool isRole = false;
        for (int i = 0; i < listPet.Count; i++)
        {
            vo = new FormationOBJ();
            // Non-zero when the pet already has a position in this formation type. For guild fight
            // this is 1 if its pid appears in strPet.
            postition = curFormationTypePosition(listPet[i]);
            if (formationData.curFormationType == FormationType.GUILDFIGHT)
            {
                isRole = false;
            }
            else {
                isRole = listPet[i].IsRole();
            }
            if (!isRole)//排除帅哥
            {
                vo.userPet = listPet[i];
                vo.sortQuality = listPet[i].BasePet.quality;
                vo.sortBaseId = listPet[i].BasePet.id;
                // Leveled pets (lv > 0) get sortId 2 and are skipped when they already hold a
                // position. Level 0 pets get sortId 1 and are listed only when card reaches
                // BasePet.need, e.g. card 10 with need 10. Level 0 pets with fewer cards are left
                // out.
                if (listPet[i].lv > 0)
                {
                    vo.sortId = 2;
                    if (postition > 0)
                        continue;
                    listFormationOBJ.Add(vo);
                }
                else if (listPet[i].card >= listPet[i].BasePet.need)
                {
                    vo.sortId = 1;
                    listFormationOBJ.Add(vo);
                }
            }

        }
        return GetFormationSort();

    }
    /// <summary>
    /// Sorts listFormationOBJ in place: higher sortQuality first, then higher FightPower, then
    /// higher lv. Example: two quality 5 pets with power 1200 and 900 put the 1200 one first.
    /// Returns the same list object, not a copy.
    /// </summary>
    List<FormationOBJ> GetFormationSort()
    {
        listFormationOBJ.Sort((FormationOBJ x, FormationOBJ y) =>
            {
                if (x.sortQuality == y.sortQuality)
                {
                    if (x.userPet.FightPower == y.userPet.FightPower)
                        return -x.userPet.lv.CompareTo(y.userPet.lv);
                    return -x.userPet.FightPower.CompareTo(y.userPet.FightPower);
                }
                return -x.sortQuality.CompareTo(y.sortQuality);
            });
        return listFormationOBJ;
    }
    /// <summary>
    /// Called through Invoke from OnBeforeShow. It places the slot models and the ride before
    /// showing the power total.
    /// </summary>
    void InitModel()
    {
       
        LoadHeroPet();
        loadRide();
        UpdateUIUserFightPower();
    }
    /// <summary>
    /// Sums FightPower over the main slots. "N0" adds group separators, e.g. 12345 becomes
    /// "12,345". GetFormationJsGuild strips the commas from this text and sends it as ft, so the
    /// text has to be current before a guild save.
    /// </summary>
    void UpdateUIUserFightPower()
    {
        int power = 0;
        for (int i = 0; i < upFormation.Count; i++)
        {
            power = power + upFormation[i].userPet.FightPower;
        }
           
        txt_power.text = power.ToString("N0");
    }
    /// <summary>
    /// Places a leveled pet from the list; level 0 pets are ignored. When the main slots are full,
    /// ladder mode tries the extra slots and other modes show message 46004 with the slot count.
    /// </summary>
    void OnClickFormation(User_pet _userPet,int index)
    {
         if (_userPet.lv > 0)
        {
            int length = listFormationAddPosOBJ.Count;
            if (upFormation.Count>=formationNum)
            {
                if (formationData.curFormationType == FormationType.LADDER)
                {
                    // Checks extra slots in order. It stops with message 46002 at the first slot
                    // whose openLv is above the player's level, fills the first empty open slot,
                    // and shows 46003 when every slot is taken.
                    for(int i=0;i<length;i++)
                    {
                        if (listFormationAddPosOBJ[i].openLv > DataPort.user.data.lv)
                        {
                            DataPort.tip.ViewSys(Language.Get(46002,new string[] {listFormationAddPosOBJ[i].openLv.ToString()}));
                            return;
                        }
                        else if (listFormationAddPosOBJ[i].userPet==null)
                        {
                            listFormationAddPosOBJ[i].userPet = _userPet;
                            // index is the clicked row in the widget's dataList, so the pet leaves
                            // the list at that row.
                            formationHeroPet.dataList.RemoveAt(index);
                            formationHeroPet.Reload();

                            formationPosAdd.dataList = listFormationAddPosOBJ;
                            formationPosAdd.Reload();

                            curClickPet = _userPet;
                            return ;
                        }
                    }
                    DataPort.tip.ViewSys(Language.Get(46003,new string[] {length.ToString()}));
                    return ;
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(46004,new string[] {formationNum.ToString()}));
                    return;
                }
            }
            
            // Adds the pet to the main slots. LoadHeroPet then re-sorts upFormation and rebinds
            // every model.
            FormationOBJ vo = new FormationOBJ();

            vo.sortId = 2;
            vo.userPet = _userPet;

            upFormation.Add(vo);
            formationHeroPet.dataList.RemoveAt(index);
            formationHeroPet.Reload();
            curClickPet = _userPet;
            LoadHeroPet();
            UpdateUIUserFightPower();
        }
    }
    /// <summary>
    /// Returns a placed pet to the list when its model is clicked. Nothing happens during teaching.
    /// Outside guild fight, the player's role pet (pid equal to roleId) stays and message 46005 is
    /// shown.
    /// </summary>
    void OnClickDownFormation(HeroModel _heroModel)
    {
        MasterAudio.PlaySound("Click2");
        if (TeachStepManage.IsTeach())
        {
            return;
        }
        if (_heroModel.Data != null)
        {
            if (formationData.curFormationType!=FormationType.GUILDFIGHT&&_heroModel.Data.pid == DataPort.user.data.roleId)
            {
                DataPort.tip.ViewSys(Language.Get(46005));
                return;
            }
            if (formationRide.gameObject.activeSelf)
            {
                OnClickBack();
                return;
            }
            int length = upFormation.Count - 1;
            // The loop runs to formationNum, but upFormation can be shorter. The i<=length check
            // keeps the index within the filled entries.
            for (int i = 0; i < formationNum;i++)
            {
                if (i<=length&&upFormation[i].userPet.pid == _heroModel.Data.pid)
                {
                    FormationOBJ vo = new FormationOBJ();
                    vo.sortId = 2;
                    vo.userPet = _heroModel.Data;
                    vo.sortQuality = _heroModel.Data.BasePet.quality;
                    vo.sortBaseId = _heroModel.Data.BasePet.id;
                    // The pet goes back into the sorted list. It is then removed from upFormation
                    // and the models are rebound.
                    listFormationOBJ.Add(vo);
                    formationHeroPet.dataList = GetFormationSort();
                    upFormation.RemoveAt(i);
                    LoadHeroPet();
                    formationHeroPet.Reload();
                    UpdateUIUserFightPower();
                    return;
                }
            }
        }
    }
    #endregion
    #region  ***** 设置编队数据
    /// <summary>
    /// Builds the guild-fight save request for the current team.
    /// </summary>
    JsonData GetFormationJsGuild()
    {
        JsonData jdGuild = new JsonData();
        jdGuild["id"] = formationData.guildFightData.curTeam;
        string str = string.Empty;
        int upformationCount = upFormation.Count;
        for (int i=0;i<formationNum;i++)
        {
            if (upformationCount>i)
            {
                // pid is a comma list with one entry per slot and 0 for empty ones. Example: pets
                // 101 and 205 with three slots give "101,205,0".
                str = (str == string.Empty ? upFormation[i].userPet.pid.ToString() : str + "," + upFormation[i].userPet.pid);
            }
            else
            {
                str = (str == string.Empty ? "0" : str + ",0");
            }
            
        }
        jdGuild["pid"] = str;
        jdGuild["ft"] = txt_power.text.Replace(",", string.Empty);


        // The saved team joined the same way from strPet entries 0 to 2. A match returns null,
        // which callers treat as no change.
        string strParam = formationData.guildFightData.strPet[0] + "," + formationData.guildFightData.strPet[1] + "," + formationData.guildFightData.strPet[2];
        if (jdGuild["pid"].Equals(strParam))
        {
            return null;
        }
        return jdGuild;
    }

    /// <summary>
    /// Builds the save request. Each changed main slot goes under its position key, "1" to "5", and
    /// changed extra slots go under "11" and "12". keystr names the position field. Returns null
    /// when no slot changed, and callers then close without a request.
    /// </summary>
    JsonData GetFormationJs()
    {
        JsonData jd = new JsonData();

        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            // The guild branch checks main slots 1 to 3 and the two extra positions.
            JsonData jd0 = ChectFormationChange(0);
            JsonData jd1 = ChectFormationChange(1);
            JsonData jd2 = ChectFormationChange(2);
            bool isF = true;
            bool isS = true;
            bool isT = true;
            bool isFourth = true;
            bool isFifth = true;
            if (jd0 != null)
                jd["1"] = jd0;
            else
                isF = false;
            if (jd1 != null)
                jd["2"] = jd1;
            else
                isS = false;
            if (jd2 != null)
                jd["3"] = jd2;
            else
                isT = false;

            jd0 = ChectFormationPosAddChange(addPos1);
            jd1 = ChectFormationPosAddChange(addPos2);
            if (jd0 != null)
                jd["11"] = jd0;
            else
                isFourth = false;
            if (jd1 != null)
                jd["12"] = jd1;
            else
                isFifth = false;
            jd["keystr"] = curFormationTypeAPI();
            if (!isF && !isS && !isT && !isFourth && !isFifth)
            {
                return null;
            }
        }
        else 
        {
            // Other types check all five main positions. Positions past the filled count yield an
            // entry only when a pet is saved there.
            JsonData jd0 = ChectFormationChange(0);
            JsonData jd1 = ChectFormationChange(1);
            JsonData jd2 = ChectFormationChange(2);
            JsonData jd3 = ChectFormationChange(3);
            JsonData jd4 = ChectFormationChange(4);
            bool isF = true;
            bool isS = true;
            bool isT = true;
            bool isFourth = true;
            bool isFifth = true;
            if (jd0 != null)
                jd["1"] = jd0;
            else
                isF = false;
            if (jd1 != null)
                jd["2"] = jd1;
            else
                isS = false;
            if (jd2 != null)
                jd["3"] = jd2;
            else
                isT = false;
            if (jd3 != null)
                jd["4"] = jd3;
            else
                isFourth = false;
            if (jd4 != null)
                jd["5"] = jd4;
            else
                isFifth = false;
            JsonData jd5;
            JsonData jd6;
            bool isSixth = true;
            bool isSeven = true;
            jd5 = ChectFormationPosAddChange(addPos1);
            jd6 = ChectFormationPosAddChange(addPos2);
            if (jd5 != null)
                jd["11"] = jd5;
            else
                isSixth = false;
            if (jd6 != null)
                jd["12"] = jd6;
            else
                isSeven = false;
            // keystr tells the server which position field to write, e.g. "positionLadder" for
            // ladder.
            jd["keystr"] = curFormationTypeAPI();
            if (!isF && !isS && !isT && !isFourth && !isFifth&&!isSixth&&!isSeven)
            {
                return null;
            }

        }
        return jd;
    }
    /// <summary>
    /// Compares saved position index+1 with upFormation[index]. Saved pet with no slot entry gives
    /// {remove:1}; a slot entry whose pid differs from the saved one, or with nothing saved, gives
    /// {pid}; same pid or both empty gives null. Example: saved pid 7 at position 2 and
    /// upFormation[1] holding pid 9 gives {pid:9}.
    /// </summary>
    JsonData ChectFormationChange(int index)
    {
        JsonData jd = new JsonData();
        User_pet userPet = userPetFormationType(index + 1);
        int length = upFormation.Count - 1;
        if (userPet != null || index <= length)
        {
            if (userPet != null && index > length)
            {
                jd["remove"] = 1;
            }
            else
            {
                if (userPet != null && index <= length && userPet.pid == upFormation[index].userPet.pid)
                {
                    return null;
                }
                else
                {
                    jd["pid"] = upFormation[index].userPet.pid;
                }
            }
            return jd;
        }
        return null;
    }
    /// <summary>
    /// Same comparison for extra position index (11 or 12), whose list entry is index - addPos1.
    /// Only ladder mode yields an entry, and a missing list entry gives null.
    /// </summary>
    JsonData ChectFormationPosAddChange(int index)
    {
        JsonData jd = new JsonData();
        User_pet userPet = userPetFormationType(index);
        int temIndex = index - addPos1;
        if (temIndex >= listFormationAddPosOBJ.Count)
            return null;
        if (formationData.curFormationType == FormationType.LADDER)
        {
            if (userPet != null || listFormationAddPosOBJ[temIndex].userPet != null)
            {
                // Saved pet and empty slot means remove. Both filled with the same pid means no
                // change. A filled slot otherwise sends its pid.
                if (userPet != null && listFormationAddPosOBJ[temIndex].userPet == null)
                {
                    jd["remove"] = 1;
                }
                else if (userPet != null && listFormationAddPosOBJ[temIndex].userPet != null)
                {
                    if (userPet.pid == listFormationAddPosOBJ[temIndex].userPet.pid)
                    {
                        return null;
                    }
                    else
                    {
                        jd["pid"] = listFormationAddPosOBJ[temIndex].userPet.pid;
                    }
                }
                else if (userPet == null && listFormationAddPosOBJ[temIndex].userPet != null)
                {
                    jd["pid"] = listFormationAddPosOBJ[temIndex].userPet.pid;
                }
                return jd;
            }
        }
        return null;
    }
    #endregion
    #region ***** 加载heropet model
    /// <summary>
    /// Sorts upFormation with GameInfo.SortRoleFormation, then binds slot i to model i of the
    /// active group. Models past the filled count get null data, and their spawned person object is
    /// destroyed. The model arrays must hold at least formationNum entries.
    /// </summary>
    void LoadHeroPet()
    {
        GameInfo.SortRoleFormation(upFormation);
        int length = formationNum;
        int upformationCount = upFormation.Count - 1;
        for (int i = 0; i < length; i++)
        {
            if (i <= upformationCount)
            {
                if (formationData.curFormationType == FormationType.GUILDFIGHT)
                {
                    // The load callback is set before Data, so OnLoadModelComplete can play the
                    // sound for a newly placed pet.
                    heroModels[i].onLoadModelComplete = OnLoadModelComplete;
                    heroModels[i].Data = upFormation[i].userPet;
                }
                else 
                {
                    heroModelsTW[i].onLoadModelComplete = OnLoadModelComplete;
                    heroModelsTW[i].Data = upFormation[i].userPet;
                }
            }
            else
            {
                if (formationData.curFormationType == FormationType.GUILDFIGHT)
                {
                    heroModels[i].Data = null;
                    if (heroModels[i].person != null)
                        GameObject.Destroy(heroModels[i].person.gameObject);
                }
                else 
                {
                    heroModelsTW[i].Data = null;
                    if (heroModelsTW[i].person != null)
                        GameObject.Destroy(heroModelsTW[i].person.gameObject);
                }
            }

        }
    }
    /// <summary>
    /// Plays the win sound only for the pet just placed, matched by pid, then clears curClickPet so
    /// it plays once.
    /// </summary>
    void OnLoadModelComplete(HeroModel obj)
    {
        if (curClickPet != null&&curClickPet.pid==obj.Data.pid)
        {
            obj.person.PlayPetWinSound();
            curClickPet = null;
        }
    }
    /// <summary>
    /// Refreshes after the server confirms a ride change. Guild fight lists the rides for the
    /// current team.
    /// </summary>
    void changeRide()
    {
        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            formationRide.dataList = DataPort.ride.GetLastStatusUserRides(formationData.guildFightData.curTeam);
        }
        else
        {
            formationRide.dataList = DataPort.ride.GetLastStatusUserRides();
        }
       
        formationRide.Reload();
        loadRide();
        UpdateUIUserFightPower();
    }
    /// <summary>
    /// Shows either the add button (no ride) or the ride image. Guild fight passes the ride to
    /// rideModel. Other types show it through one CommonCell under commonCellIcon.
    /// </summary>
    void loadRide()
    {
        Base_ride baseRide = baseRideFormationType();
        rideAddBtn.SetActive(baseRide == null);
        rideAddImg.SetActive(baseRide != null);

        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            rideModel.Data = baseRide;
        }
        else 
        {
            if (commonCell == null)
            {
                // The cell is created once per instance. Clicking it opens the ride panel through
                // OnClickRide.
                commonCell = CommonCell.Create(commonCellIcon.transform);
                commonCell.onPointerClick += (CommonCell cc) =>
                {
                    OnClickRide();
                };
            }
            if (baseRide == null)
            {
                commonCellIcon.SetActive(false);
            }
            else
            {
                commonCellIcon.SetActive(true);
                // objRideFight is turned on when a ride is shown and is only turned off again in
                // OnBeforeShow.
                objRideFight.SetActive(true);
                cd = new CommonCellData(baseRide);
                commonCell.Data = cd;
            }
        }

    }
    #endregion

    #region 阵法
    /// <summary>
    /// Builds the extra slots, in ladder mode only; other modes leave the list empty. ladderPosAdd
    /// is split on ',' into two entries, and each entry is split on '-' into a show level and an
    /// open level.
    /// </summary>
    void InitCheckPosAdd()
    {
        listFormationAddPosOBJ.Clear();
        if (formationData.curFormationType == FormationType.LADDER)
        {
            string[] openlvs = DataPort.BaseInit.ladderPosAdd.ToArray(',',true,true);
            string[] openlvOneS = openlvs[0].ToArray('-',true,true);
            string[] openlvTowS = openlvs[1].ToArray('-',true,true);

            int oneLv = int.Parse(openlvOneS[0]);
            int oneOpen = int.Parse(openlvOneS[1]);
            int towLv = int.Parse(openlvTowS[0]);
            int towOpen = int.Parse(openlvTowS[1]);
            FormationAddPosOBJ posOBJ;
            // A slot appears when the player level reaches its show level, but accepts pets only
            // from its open level. Example: "20-30" shows the slot at level 20, and
            // OnClickFormation refuses pets until level 30.
            if (DataPort.user.data.lv >= oneLv)
            {
                posOBJ = new FormationAddPosOBJ();
                posOBJ.showLv = oneLv;
                posOBJ.openLv = oneOpen;
                posOBJ.userPet = userPetFormationType(addPos1);
                listFormationAddPosOBJ.Add(posOBJ);
            }
            if (DataPort.user.data.lv >= towLv)
            {
                posOBJ = new FormationAddPosOBJ();
                posOBJ.showLv = towLv;
                posOBJ.openLv = towOpen;
                posOBJ.userPet = userPetFormationType(addPos2);
                listFormationAddPosOBJ.Add(posOBJ);
            }
            // The panel is only configured and shown when at least one slot qualifies.
            if (listFormationAddPosOBJ.Count > 0)
            {
                formationPosAdd.gameObject.SetActive(true);
                formationPosAdd.SetData(listFormationAddPosOBJ.Count);
                formationPosAdd.dataList = listFormationAddPosOBJ;
                formationPosAdd.Reload();
            }
        }
    }

    #endregion
    #region ***** 请求阵法
    /// <summary>
    /// Save button handler. Guild fight requires every slot filled (message 173). When the request
    /// builder returns null nothing changed and the screen closes at once; otherwise it closes when
    /// the server replies.
    /// </summary>
    public void OnClickSave()
    {
        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            if (upFormation.Count < formationNum)
            {
                DataPort.tip.ViewSys(Language.Get(173));
                return;
            }
            JsonData dataGuild = GetFormationJsGuild();
            if (dataGuild == null)
            {
                CloseUI();
                return;
            }
            SocketController.api("GuildFight.setFormation", dataGuild, (JsonData j) =>
            {
                CloseUI();
            }, true);
        }
        else
        {
            JsonData data = GetFormationJs();
            if (data == null)
            {
                CloseUI();
                return;
            }
            SocketController.api("Formation.SetFormation", data, (JsonData j) =>
                {
                    CloseUI();
                }, true);

        }
    }

    #endregion

    #region ***** 坐骑变化
    /// <summary>
    /// Switches from the pet list to the ride list if the ride function is open; otherwise shows
    /// message 36. Clicking again while the ride panel is open does nothing.
    /// </summary>
    public void OnClickRide()
    {
        if(!OpenFunc.IsOpen(BtnFuncCellType.z坐骑))
        {
            DataPort.tip.ViewSys(Language.Get(36));
            return;
        }

        if (!formationRide.gameObject.activeSelf)
        {
            formationHeroPet.gameObject.SetActive(false);
            formationRide.gameObject.SetActive(true);
            btnComplete.gameObject.SetActive(false);
            btnBack.gameObject.SetActive(true);
            if (formationData.curFormationType == FormationType.GUILDFIGHT)
            {
                formationRide.dataList = DataPort.ride.GetLastStatusUserRides(formationData.guildFightData.curTeam);
            }
            else
            {
                formationRide.dataList = DataPort.ride.GetLastStatusUserRides();
            }
            formationRide.Reload();
            // The go-to-ride hint appears only for an empty, non-null list.
            if (formationRide.dataList != null && formationRide.dataList.Count <= 0)
            {
                gotoRide.SetActive(true);
            }
            else
            {
                gotoRide.SetActive(false);
            }

        }
    }
    /// <summary>
    /// Restores the pet panel and the save button, and hides the ride hint.
    /// </summary>
    public void OnClickBack()
    {
        formationHeroPet.gameObject.SetActive(true);
        formationRide.gameObject.SetActive(false);
        btnComplete.gameObject.SetActive(true);
        btnBack.gameObject.SetActive(false);
        gotoRide.SetActive(false);
    }
    #endregion
    /// <summary>
    /// Opens the ride dress-up screen. It needs MainController.instance; without it, message 46006
    /// is shown and the screen stays open.
    /// </summary>
    public void OnClickGotoRide()
    {
        if (MainController.instance == null)
        {
            DataPort.tip.ViewSys(Language.Get(46006));
            return;
        }
        CloseUI();
        MainController.OpenUI("RideDressUp");
    }
    #region 形式
    /// <summary>
    /// Finds the ride in use for the current type. NORMAL reads the role's ride; the other types
    /// ask DataPort.ride for the ride equipped for that type, per team in guild fight. Types not
    /// listed return null.
    /// </summary>
    Base_ride baseRideFormationType()
    {
        Base_ride baseRide = null;
        User_ride userRide = null;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                baseRide = DataPort.user.Role.UserRide!=null?DataPort.user.Role.UserRide.BaseRide:null;
                break;
            case FormationType.PIG:
                userRide = DataPort.ride.GetEquipedUserRide(FormationType.PIG);
                if (userRide != null)
                {
                    baseRide = userRide.BaseRide;
                }
                break;
            case FormationType.MAID:
                userRide = DataPort.ride.GetEquipedUserRide(FormationType.MAID);
                if (userRide != null)
                {
                    baseRide = userRide.BaseRide;
                }
                break;
            case FormationType.LADDER:
                userRide = DataPort.ride.GetEquipedUserRide(FormationType.LADDER);
                if (userRide != null)
                {
                    baseRide = userRide.BaseRide;
                }
                break;
            case FormationType.GUILDFIGHT:
                userRide = DataPort.ride.GetEquipedUserRide(FormationType.GUILDFIGHT, formationData.guildFightData.curTeam);
                if (userRide != null)
                {
                    baseRide = userRide.BaseRide;
                }
                break;
        }
        return baseRide;
    }
    /// <summary>
    /// True when the given ride is equipped for the current type. In guild fight, equipGuild must
    /// equal the current team number.
    /// </summary>
    public bool isShowDown(User_ride vo)
    {
        bool isShowDown = false;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                isShowDown = vo.equip == 1;
                break;
            case FormationType.PIG:
                isShowDown = vo.equipPig;
                break;
            case FormationType.MAID:
                isShowDown = vo.equipMaid;
                break;
            case FormationType.LADDER:
                isShowDown = vo.equipLadder;
                break;
            case FormationType.GUILDFIGHT:
                isShowDown = vo.equipGuild == formationData.guildFightData.curTeam ? true : false;
                break;
        }
        return isShowDown;
    }
    /// <summary>
    /// Finds the pet saved at position _index for the current type; Find returns the first match or
    /// null. In guild fight, _index is 1-based into strPet and the pid is parsed from that string,
    /// so _index must be within strPet's length.
    /// </summary>
    User_pet userPetFormationType(int _index)
    {
       User_pet userPet=null;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                userPet = DataPort.pet.GetAllUserPet().Find((User_pet p) => { return p.position == _index; });
                break;
            case FormationType.PIG:
                userPet = DataPort.pet.GetAllUserPet().Find((User_pet p) => { return p.positionPig == _index; });
                break;
            case FormationType.MAID:
                userPet = DataPort.pet.GetAllUserPet().Find((User_pet p) => { return p.positionMaid == _index; });
                break;
            case FormationType.LADDER:
                userPet = DataPort.pet.GetAllUserPet().Find((User_pet p) => { return p.positionLadder == _index; });
                break;
            case FormationType.GUILDFIGHT:
                userPet = DataPort.pet.GetUserPetPID(int.Parse(formationData.guildFightData.strPet[_index - 1]));
                break;
        }
        return userPet;
    }
    /// <summary>
    /// Returns this type's saved position for the pet, 0 meaning not placed.
    /// </summary>
    int curFormationTypePosition(User_pet _userPet)
    {
        int index = 0;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                index = _userPet.position;
                break;
            case FormationType.PIG:
                index = _userPet.positionPig;
                break;
            case FormationType.MAID:
                index = _userPet.positionMaid;
                break;
            case FormationType.LADDER:
                index = _userPet.positionLadder;
                break;
            case FormationType.GUILDFIGHT:
                {
                    // Guild fight has no per-pet field, so membership in strPet stands in for a
                    // position and returns 1.
                    int leg = formationData.guildFightData.strPet.Length;
                    for (int i=0;i<leg;i++)
                    {
                        if (formationData.guildFightData.strPet[i].Equals(_userPet.pid.ToString()))
                        {
                            return 1;
                        }
                    }
                }
                break;
        }
        return index;
    }
    /// <summary>
    /// Position field name sent as keystr. Guild fight has no case and gets an empty string.
    /// </summary>
    string curFormationTypeAPI()
    {
        string str = string.Empty;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                str = "position";
                break;
            case FormationType.PIG:
                str = "positionPig";
                break;
            case FormationType.MAID:
                str = "positionMaid";
                break;
            case FormationType.LADDER:
                str = "positionLadder";
                break;
        }
        return str;
    }
    /// <summary>
    /// Equip field name sent as keystr when a ride changes. Each of the five types has one.
    /// </summary>
    string curFormationRideTypeAPI()
    {
        string str = string.Empty;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                str = "equip";
                break;
            case FormationType.PIG:
                str = "equipPig";
                break;
            case FormationType.MAID:
                str = "equipMaid";
                break;
            case FormationType.LADDER:
                str = "equipLadder";
                break;
            case FormationType.GUILDFIGHT:
                str = "equipGuild";
                break;
        }
        return str;
    }
    #endregion
    #region 界面布局设置

    /// <summary>
    /// Only PIG, MAID and LADDER show a title; the other types hide the title object.
    /// </summary>
    void SetTitle()
    {
        titleObj.SetActive(true);
        switch (formationData.curFormationType)
        {
            case FormationType.PIG:
                titleName.text = Language.Get(46008);
                break;
            case FormationType.MAID:
                titleName.text = Language.Get(46009);
                break;
            case FormationType.LADDER:
                titleName.text = Language.Get(46010);
                break;
            default:
                titleObj.SetActive(false);
                break;
        }
    }
    #endregion
    #region ***** 退出处理
    /// <summary>
    /// Close button handler. If something changed, message 46007 asks whether to save: confirm
    /// sends the request and closes on reply, cancel closes without saving. In guild fight with
    /// unfilled slots, the screen closes at once without asking.
    /// </summary>
    public void OnClickCloseUI()
    {
        if (formationData.curFormationType==FormationType.GUILDFIGHT)
        {
            if (upFormation.Count < formationNum)
            {
                CloseUI();
                return;
            }
            JsonData param = GetFormationJsGuild();
            if (param == null)
            {
                CloseUI();
                return;
            }
            DataPort.tip.ViewAnswer(Language.Get(46007),
             () =>
             {
                 SocketController.api("GuildFight.setFormation", param, (JsonData j) =>
                 {
                     CloseUI();
                 }, true);
             },
             () =>
             {
                 CloseUI();
             });
        }
        else 
        {
            JsonData param = GetFormationJs();
            if (param == null)
            {
                CloseUI();
                return;
            }
            DataPort.tip.ViewAnswer(Language.Get(46007),
             () =>
             {
                 SocketController.api("Formation.SetFormation", param, (JsonData j) =>
                 {
                     CloseUI();
                 }, true);
             },
             () =>
             {
                 CloseUI();
             });
        }
        
    }
    private void CloseUI()
    {
        MainController.CloseUI("Formation");
    }
    /// <summary>
    /// Clears the static click callback and instance so they no longer point at this destroyed
    /// screen. upFormation is set to null so the next instance fills it again.
    /// </summary>
    private void OnDestroy()
    {
        HeroModel.onClickModel = null;
        instance = null;
        listFormationOBJ = null;
        upFormation = null;
        listPet = null;
        listRide = null;

    }
    #endregion

}
/// <summary>
/// Entry of the pet list or a main slot. GetFormationSort orders these by sortQuality, then by the
/// pet's FightPower and lv.
/// </summary>
public class FormationOBJ
{
    /// <summary>
    /// 1 武  2  阵戒
    /// </summary>
    public int sortId;
    /// <summary>
    /// 通用会 排序 数据
    /// </summary>
    public int sortQuality;
    /// <summary>
    /// 通用会 排序 数据
    /// </summary>
    public int sortBaseId;
    /// <summary>
    /// 数据
    /// </summary>
    public User_pet userPet;
}
/// <summary>
/// One extra ladder slot. It is visible from showLv, usable from openLv, and userPet is null when
/// empty.
/// </summary>
public class FormationAddPosOBJ
{
    /// <summary>
    /// 几级显示
    /// </summary>
    public int showLv;
    /// <summary>
    /// 几级开启
    /// </summary>
    public int openLv;
    /// <summary>
    /// 数据
    /// </summary>
    public User_pet userPet;
}
/// <summary>
/// Parameters passed under the key "Formation" through UIViewPipeline and read in OnBeforeShow.
/// </summary>
public class ForamtionData
{
    /// <summary>
    /// 编队类型
    /// </summary>
    public FormationType curFormationType;
    /// <summary>
    /// 背景图
    /// </summary>
    public Sprite bgFight;
    /// <summary>
    /// Read only in guild fight mode, for curTeam, the saved pid strings in strPet, and the pet
    /// list listUserPetG.
    /// </summary>
    public GuildFightData guildFightData;
    /// <summary>
    /// 推荐战斗力
    /// </summary>
    public string recommendPower = string.Empty;
}
