/*
 * Shows and hides the main UI bars, the scene and farm content, a shared background and four floor
 * buttons, based on which named views are currently open. Callers report each view opening or
 * closing through the static SetStatus and SetStatusScene. Those calls pass through the single
 * registered instance, which records open view names in several dictionaries, one per UI element.
 * After each change the affected element is refreshed. An element is hidden or shown according to
 * whether its dictionary holds at least one open view.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;


/// <summary>
/// MainBar是不是显示隐藏
/// </summary>
public class MainBarShowHide : MonoBehaviour
{
    [SerializeField]GameObject contMain;
    [SerializeField]GameObject bar_Main;
    [SerializeField]GameObject bar_Menu;
    [SerializeField]GameObject bar_Farm;
    [SerializeField]GameObject cont_Farm;
    [SerializeField]GameObject bar_Floor;
    [SerializeField]GameObject bar_Top;
    [SerializeField]GameObject commonBg;
    [SerializeField]Button[] btns;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. While it is null, the static entry points ignore all
    /// reports.
    /// </summary>
    public static MainBarShowHide instance;
    /// <summary>
    /// Each dictionary maps a view name to true for as long as that view is open. A closed view is
    /// removed rather than stored as false.
    /// </summary>
    Dictionary<string, bool> dictMenu = new Dictionary<string, bool>();
    Dictionary<string, bool> dictTop = new Dictionary<string, bool>();
    Dictionary<string, bool> dictFloor = new Dictionary<string, bool>();
    Dictionary<string, bool> dictScene = new Dictionary<string, bool>();
    Dictionary<string, bool> dictBtnFloors = new Dictionary<string, bool>();
    Dictionary<string, bool> dictCommBG = new Dictionary<string, bool>();

    void Awake()
    {
        MainBarShowHide.instance = this;
    }

    // Use this for initialization
    void Start()
    {
        updateUI();
    }


    /// <summary>
    /// Opening a view also forwards to SetStatusScene, but closing one does not. A view tracked in
    /// the scene or background sets must therefore be closed with a separate SetStatusScene call.
    /// </summary>
    public static void SetStatus(string viewName, bool isAwake)
    {
        if (MainBarShowHide.instance)
        {
            MainBarShowHide.instance.setStatus(viewName, isAwake);
        }
        if(isAwake) SetStatusScene(viewName, isAwake);
    }
    public static void SetStatusScene(string viewName, bool isAwake)
    {
        if (MainBarShowHide.instance)
        {
            MainBarShowHide.instance.setStatusScene(viewName, isAwake);
        }
    }

    /// <summary>
    /// Keeps each dictionary holding only true values. A close removes the name, and removing an
    /// absent name does nothing. Reopening an already open name leaves a single entry.
    /// </summary>
    void addKey(Dictionary<string, bool> dict, bool isAwake, string viewName)
    {
        if (!isAwake)
        {
            dict.Remove(viewName);
        }
        else if (dict.ContainsKey(viewName))
        {
            dict[viewName] = true;
        }
        else
        {
            dict.Add(viewName, true);
        }
    }
    //启动的界面大于零，则返回正数，否则返回零
    int ShowOrHide(Dictionary<string, bool> dict)
    {
        int px = 0;
        foreach (string key in dict.Keys)
        {
            if (dict[key]) px++;
            else px--;
        }
        return px;
    }

    void updateUI()
    {
        // In the city, the top bar replaces the main bar while any top-set view is open. For
        // example, opening Bag and then Mission gives a count of 2. Closing Bag leaves 1, so the
        // top bar stays. Closing Mission leaves 0, so the main bar returns. In the farm the top
        // bar is always shown. In any other scene neither bar is touched.
        if (MainController.curScene == "city")
        {
            if (ShowOrHide(dictTop) > 0)
            {
                bar_Top.gameObject.SetActive(true);
                bar_Main.gameObject.SetActive(false);
            }
            else
            {
                bar_Top.gameObject.SetActive(false);
                bar_Main.gameObject.SetActive(true);
            }

        }
        else if (MainController.curScene == "farm")
        {
            bar_Top.gameObject.SetActive(true);
            bar_Main.gameObject.SetActive(false);
        }
        // The floor bar and menu bar are hidden while their sets hold any open view.
        bar_Floor.gameObject.SetActive(ShowOrHide(dictFloor) <= 0);

        bar_Menu.gameObject.SetActive(ShowOrHide(dictMenu) <= 0);


        if (MainController.instance)
        {
            MainController.instance.setFloorBtnInteractable("SuperEquip", floorBtnStatus("SuperEquip"));
            MainController.instance.setFloorBtnInteractable("Mission", floorBtnStatus("Mission"));
            MainController.instance.setFloorBtnInteractable("HeroUpgradeMainRole", floorBtnStatus("HeroUpgradeMainRole"));
            MainController.instance.setFloorBtnInteractable("HeroPet", floorBtnStatus("HeroPet"));
        }

    }

    /// <summary>
    /// A floor button is interactable only while its own view is not open. Names never reported
    /// default to interactable.
    /// </summary>
    bool floorBtnStatus(string _viewName)
    {
        if (dictBtnFloors.ContainsKey(_viewName))
        {
            return !dictBtnFloors[_viewName];
        }
        return true;
    }
    void upDataSceneCTRL()
    {

        // The scene, and the farm container if assigned, stay visible only while no scene-set view
        // is open.
        bool isActive = ( ShowOrHide(dictScene) <= 0 );

        if (ControllerScene.instance != null)
        {
            ControllerScene.instance.setShowHideScene(isActive, false);
        }

        if (cont_Farm != null && cont_Farm.gameObject != null)
        {
            cont_Farm.gameObject.SetActive(isActive);
            // When the farm content is hidden, the chest effects are hidden as well.
            if( GulfTreasure.instance != null &&  !isActive )
            {
                GulfTreasure.instance.HideChestAllEff();
            }
        }
    }
    void upDataCommBG_CTRL()
    {

        bool isActive = (ShowOrHide(dictCommBG) <= 0);

        if (commonBg != null)
        {
            // Inverted compared with the scene: the shared background appears only while at least
            // one background-set view is open.
            commonBg.SetActive(!isActive);
        }
     }
    void OnDestroy()
    {
        dictTop.Clear();
        dictFloor.Clear();
        dictScene.Clear();
        dictCommBG.Clear();
        MainBarShowHide.instance = null;
    }

    void setStatusScene(string viewName, bool isAwake)
    {
        // Without a MainController, the scene and background sets are emptied and nothing is
        // refreshed.
        if (MainController.instance == null)
        {
            dictScene.Clear();
            dictCommBG.Clear();
            return;
        }

        // A view name can belong to both lists below. Each list then updates its own set and
        // refreshes its own element.
        switch (viewName)
        {
            case "ReadyFightActivBoar":
            case "ReadyFightActiv":
            case "TowerPanel":
            case "MaidLive2D":
            case "CopySelect":
            case "ChouCardV2":
            case "DressUp":
            case "Ladder":
            case "RideDressUp":
            case "GuildMain":
            case "HeroUpgradeMainRole":
            case "HeroPet":
            case "Mission":
            case "Bag":
            case "EquipsStrengthen":
            case "EquipsRefine":
            case "EquipsStone":
            case "MonsterCard":
            case "SuperEquip":
            case "ActivityYY":
                addKey(dictScene, isAwake, viewName);
                upDataSceneCTRL();
                break;
        }

        switch (viewName)
        {
            case "HeroUpgradeMainRole":
            case "HeroPet":
            case "Mission":
            case "Bag":
            case "EquipsStrengthen":
            case "EquipsRefine":
            case "EquipsStone":
            case "Chat":
            case "ActivityYY":
                addKey(dictCommBG, isAwake, viewName);
                upDataCommBG_CTRL();
                break;
        }
    }

    void setStatus(string viewName, bool isAwake)
    {
        // Without a MainController, the bar and button sets are emptied and the UI is left as it
        // is.
        if ( MainController.instance == null)
        {
            dictMenu.Clear();
            dictTop.Clear();
            dictFloor.Clear();
            dictBtnFloors.Clear();
            return;
        }

        // These four names are the ones whose floor buttons updateUI refreshes. Each of them also
        // falls through to the top-bar case below, so updateUI runs twice for a single report.
        switch (viewName)
        {
            case "SuperEquip":
            case "Mission":
            case "HeroUpgradeMainRole":
            case "HeroPet":
                addKey(dictBtnFloors, isAwake, viewName);
                updateUI();
                break;
        }

        switch (viewName)
        {
            case "NpcTalkV2":
            case "WorldBoss":
                addKey(dictFloor, isAwake, viewName);
                updateUI();
                break;
        }
        switch (viewName)
        {
            // These views hide the floor bar and also take over the top bar.
            case "ReadyFightActivBoar":
            case "ReadyFightActiv":
            case "TowerPanel":
            case "MaidLive2D":
            case "CopySelect":
            case "GuildMain":
            case "MonsterCard":
                addKey(dictFloor, isAwake, viewName);
                addKey(dictTop, isAwake, viewName);
                updateUI();
                break;

            case "ReadyFight":
            case "Hero":
            case "HeroUpgrade":
            case "HeroUpgradeMainRole":
            case "ChouCardV2":
            case "DressUp":
            case "Ladder":
            case "RideDressUp":
            case "Exchange":
            case "Activity":
            case "HeroPet":
            case "EquipsStone":
            case "EquipsRefine":
            case "EquipsStrengthen":
            case "Mission":
            case "Bag":
            case "SuperEquip":
            case "ActivityYY":
                addKey(dictTop, isAwake, viewName);
                updateUI();
                break;
            case "GulfTreasure":
                addKey(dictMenu, isAwake, viewName);
                updateUI();
                break;
        }
    }
}
