/*
 * Hosts the two guild research tabs. On first use, SwitchPage instantiates the guild-list or
 * personal-list prefab, parents it under LoadContainer and records it in dicGameObject, so that
 * only the chosen page stays active. Each page's onUpgradeData points at UpdateCost, which
 * refreshes the coin and strength labels after a page changes data. OnBeforeShow picks the
 * starting tab from the value passed through UIViewPipeline under GuildScienceList.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuildScienceLibraryController : MonoBehaviour
{
    [SerializeField]
    private GuildScienceListController prefScience;
    [SerializeField]
    private GuildSciencePersonalController prefPerson;

    GuildScienceListController scienceListController; //公会研究列表
    GuildSciencePersonalController personListController; //个人研究列表

    [SerializeField]
    private Transform LoadContainer; //装载area  
    [SerializeField]
    private TabController tab;

    GuildScienceOpenType openType;
    Dictionary<GuildScienceOpenType, GameObject> dicGameObject;

    [SerializeField]
    private Text txt_consCoin;

    [SerializeField]
    private Text txt_strength;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null while no library exists.
    /// </summary>
    public static GuildScienceLibraryController Instance;

     void Awake()
    {
        dicGameObject = new Dictionary<GuildScienceOpenType, GameObject>();
        Instance = this;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateCost()
    {
        txt_consCoin.text = DataPort.user.GetUser().consCoin.ToString("N0");
        txt_strength.text = DataPort.user.GetUser().strength.ToString("N0");
    }

    public void OnBeforeShow()
    {
        object obj = UIViewPipeline.Get("GuildScienceList");
        // If no value was passed, the guild tab opens.
        openType = obj == null ? GuildScienceOpenType.Guild : (GuildScienceOpenType)obj;
        SwitchPage((int)openType, true);
        UpdateCost();
    }

    private void OnDestroy()
    {
        dicGameObject.Clear();
        if (scienceListController != null)  Destroy(scienceListController.gameObject);
        scienceListController = null;
        if (personListController != null) Destroy(personListController.gameObject);
        personListController = null;
        Instance = null;
    }

    public void SwitchPage(int type)
    {
        SwitchPage(type, false);
    }

    public void SwitchPage(int type, bool isFirstEnter)
    {
        // Repeated clicks on the current tab do nothing; isFirstEnter forces the setup when the
        // view opens, even if openType already matches.
        if ((int)openType == type && !isFirstEnter)
        {
            return;
        }

        GuildScienceOpenType k = GuildScienceOpenType.Guild;

        switch (type)
        {
            case 0:
                if (scienceListController == null) { scienceListController = Instantiate(prefScience) as GuildScienceListController; }
                k = openType = GuildScienceOpenType.Guild;
                // Parenting and callback wiring happen only the first time a page is registered,
                // so later switches do not repeat them.
                if (!dicGameObject.ContainsKey(k))
                {
                    dicGameObject.Add(k, scienceListController.gameObject);
                    scienceListController.transform.SetParent(LoadContainer, false);
                    scienceListController.onUpgradeData = UpdateCost;
                }
                break;
            case 1:

                if (personListController == null) { personListController = Instantiate(prefPerson) as GuildSciencePersonalController; }
                k = openType = GuildScienceOpenType.Person;
                if (!dicGameObject.ContainsKey(k))
                {
                    dicGameObject.Add(k, personListController.gameObject);
                    personListController.transform.SetParent(LoadContainer, false);
                    personListController.onUpgradeData = UpdateCost;
                }
                break;
            // An unknown type leaves k as Guild and openType unchanged, so the loop below shows
            // the guild page if it exists and hides the rest.
            default:
                break;
        }
        // Activates the selected page and deactivates every other registered one; pages never
        // created are not touched.
        foreach (var item in dicGameObject.Keys)
        {
            if (item == k)
            {
                dicGameObject[k].SetActive(true);
            }
            else
            {
                dicGameObject[item].SetActive(false);
            }
        }

    }

    public void OnClickClose()
    {
        MainController.CloseUI("GuildScienceList");
    }


}
