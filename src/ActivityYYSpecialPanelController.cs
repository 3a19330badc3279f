/*
 * Hosts one activity sub-panel at a time inside content, chosen by the plan's type. SetData
 * destroys any existing panels, fires and clears the previous callback, instantiates prefPanel at
 * the type index, and passes the plan to the matching panel component. The title background is
 * sized from the plan name. Instance exposes the live controller statically; Awake sets it and
 * OnDestroy clears it. Closing hides the controller, destroys the panels and tells
 * ActivityYYController to show its content again.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ActivityYYSpecialPanelController : MonoBehaviour {
    [SerializeField]
    GameObject[] prefPanel;
    [SerializeField]
    Transform content;
    [SerializeField]
    Text txt_title;
    [SerializeField]
    RectTransform titleBg;
    [SerializeField]
    RectTransform contentBg;

    ActivityPanelSignMth panel_sum;
    ActivityPlanPanelSnatch panel_snatch;
    ActivityPlanPanelShop panel_shop;
    LuckyGameController panel_luckyGame;
    ActivityPlanPanelTreasure panel_treasure;
    EggGameController panel_egg;
    public static ActivityYYSpecialPanelController Instance;

    Action _callBack;

    void Awake()
    {
        Instance = this;
    }

	void Start () {
	
	}

    void Update()
    {
    }

    public void AfterShow()
    {
    }

    public void OpenDaySign()
    {
        if (panel_sum == null)
        {
            // Uses prefab index 6 directly and builds the panel only if none exists; otherwise it
            // just refreshes the data.
            GameObject go = Instantiate(prefPanel[6]);
            
            panel_sum = go.GetComponent<ActivityPanelSignMth>();
            panel_sum.transform.SetParent(content, false);
        }
        panel_sum.setData();
    }

    public void SetData(Base_plan basePlan, Action callBack)
    {
        // Runs before _callBack is replaced, so it is the previous plan's callback that fires, not
        // the new one.
        CloseAllPanel();
        _callBack = callBack;
        // The prefab index is the plan type itself, so prefPanel needs an entry at each type used,
        // e.g. index 12 for the egg panel.
        GameObject go = Instantiate(prefPanel[basePlan.type]);
		// Default top inset of 54; the egg case raises it to 195.
		contentBg.SetTop(54);
		switch (basePlan.type)
		{
		case 6:

			// CloseAllPanel has just nulled every panel field, so each case takes the new instance
			// and parents it under content.
			if (panel_sum == null)
			{
				
				panel_sum = go.GetComponent<ActivityPanelSignMth>();
				
				panel_sum.transform.SetParent(content, false);
			}
			panel_sum.gameObject.SetActive(true);
			panel_sum.setData();
			break;
		case 4: //一元夺宝
			if (panel_snatch == null)
			{
				panel_snatch = go.GetComponent<ActivityPlanPanelSnatch>();
				panel_snatch.transform.SetParent(content, false);
			}
			panel_snatch.gameObject.SetActive(true);
			panel_snatch.setData(basePlan);
			break;
		case 5: //折扣商店 商品
			if (panel_shop == null)
			{
				panel_shop = go.GetComponent<ActivityPlanPanelShop>();
				panel_shop.transform.SetParent(content, false);
			}
			panel_shop.gameObject.SetActive(true);
            panel_shop.SetData(basePlan);
			break;
		case 8: //幸运大抽奖
			if (panel_luckyGame == null)
			{
				panel_luckyGame = go.GetComponent<LuckyGameController>();
				panel_luckyGame.transform.SetParent(content, false);
			}
			panel_luckyGame.gameObject.SetActive(true);
			panel_luckyGame.SetData(basePlan);
			break;
		case 11://# 聚宝盆
			if (panel_treasure == null)
			{
				panel_treasure = go.GetComponent<ActivityPlanPanelTreasure>();
				panel_treasure.transform.SetParent(content, false);
			}
			panel_treasure.gameObject.SetActive(true);
			panel_treasure.setData(basePlan);
			break;
		case 12: //# 砸蛋获羽毛
			if (panel_egg == null)
			{
				panel_egg = go.GetComponent<EggGameController>();
				panel_egg.transform.SetParent(content, false);
				contentBg.SetTop(195);
			}
			panel_egg.gameObject.SetActive(true);
			// The egg panel is the only one that also receives the callback.
			panel_egg.SetData(basePlan,callBack);
			break;
		default:
			break;

		}
        
        txt_title.text = basePlan.name;
        // Width is 25 per name character plus 40, e.g. a 4-character name gives 140.
        titleBg.SetWdith(basePlan.name.Length * 25f + 40);
    }

    void CloseAllPanel()
    {
        if (panel_sum != null)
        {
            Destroy(panel_sum.gameObject);
        }
        if (panel_snatch != null)
        {
            Destroy(panel_snatch.gameObject);
        }
        if (panel_shop != null)
        {
            Destroy(panel_shop.gameObject);
        }
        if (panel_luckyGame != null)
        {
            Destroy(panel_luckyGame.gameObject);
        }
        if (panel_treasure != null)
        {
            Destroy(panel_treasure.gameObject);
        }
        if (panel_egg != null)
        {
            Destroy(panel_egg.gameObject);
        }
        panel_sum = null;
        panel_snatch = null;
        panel_shop = null;
        panel_luckyGame = null;
        panel_treasure = null;
		panel_egg = null;
        // The callback runs at most once, then is cleared.
        if (_callBack != null)
            {
                _callBack();
            }
        _callBack = null;
    }

    public void OnClickCloseUI()
    {
        gameObject.SetActive(false);
        CloseAllPanel();
        if (ActivityYYController.Instance != null)
            ActivityYYController.Instance.SetContent(true);
    }

    void OnDestroy()
    {
        // Cleared first so that destroying the controller does not fire the pending callback.
        _callBack = null;
        CloseAllPanel();
        Instance = null;
    }
}
