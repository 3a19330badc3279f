/*
 * Runs the exchange screen, which shows a sorted list of shop buttons and, once one is picked, a
 * single shop page: common (with four tabs), silver, ladder, guild, point or call-hero.
 * OnBeforeEnter sorts the buttons and reads an optional open request, then Init resets the cell
 * caches and starts a one-second RefreshHander loop. Assigning CurPaging runs SetPaging, which
 * calls every Show* method so that one page is visible and the rest are hidden. Item data arrives
 * through DataPort.exchange callbacks into initSilver, initLadder and initGuild, which are gated
 * by the *NeedGetNew flags. CallAfterLeaveState and OnDestroy clear the money-type flags, stop the
 * loop and destroy the created cells.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using System;
using UnityEngine.UI;

public class Exchange : MonoBehaviour
{
    /// <summary>
    /// Each of these strings matches a case label in ListChoose, so callers can pass a constant
    /// here as typeOpen.
    /// </summary>
    public static string TYPE_NORMAL = "common";
    public static string TYPE_SPAR = "silver";
    public static string TYPE_LADDER = "ladder";
    public static string TYPE_Guild = "guild";
	public static string TYPE_POINT = "point";
	public static string TYPE_PUMPSCORE = "callHero";

    [SerializeField]
    private EBuyCell buyCell;

    [SerializeField]
    private GameObject bg_shop;
    [SerializeField]
    private GameObject titleBG;

    [SerializeField]
    private GameObject shopList;
    [SerializeField]
    private GameObject btnList;

    [SerializeField]
    private GameObject commonShop;
    [SerializeField]
    private GameObject silverShop;
    [SerializeField]
    private GameObject ladderShop;
	[SerializeField]
	private GameObject guildShop;
	[SerializeField]
	private GameObject callPointShopBtn;
	[SerializeField]
    private GameObject callHeroShopBtn;

    [SerializeField]
    private EItemCell commonCell;
    [SerializeField]
    private EItemCell silverCell;
    [SerializeField]
    private EItemCell ladderCell;
	[SerializeField]
	private EItemCell guildCell;

    [SerializeField]
    private LanguageLabel commonTitle;
    [SerializeField]
    private TabController tabCont;


    [SerializeField]
    private UnityEngine.UI.Text SilverRefreshTime;
    [SerializeField]
    private UnityEngine.UI.Text LadderRefreshTime;
    [SerializeField]
    private UnityEngine.UI.Text GuildRefreshTime;


    [SerializeField]
    private UnityEngine.UI.Text SilverRefreshMoney;
    [SerializeField]
    private UnityEngine.UI.Text LadderRefreshMoney;
    [SerializeField]
    private UnityEngine.UI.Text GuildRefreshMoney;
    [SerializeField]
    private UnityEngine.UI.Text SilverRefreshNumTxt;
    [SerializeField]
    private UnityEngine.UI.Text LadderRefreshNumTxt;
	[SerializeField]
	private UnityEngine.UI.Text GuildRefreshNumTxt;
	 [SerializeField]
    private UnityEngine.UI.Text txt_guildSale;
	[SerializeField]
	private Transform pointShopContainer;

    /// <summary>
    /// This property has a setter only, and every assignment re-runs SetPaging. Assigning the
    /// current value again still re-shows that page and requests its data again.
    /// </summary>
    public ExchangeCellType CurPaging
    {
        set
        {
            curPaging = value;
            SetPaging(curPaging);
        }
    }

    private ExchangeCellType curPaging;
    /// <summary>
    /// Holds which common tab is shown. SetCommonPaging compares against it, so it must differ from
    /// the requested tab or nothing is built.
    /// </summary>
    private ExchangeCommonCellType commonCurPaging;

    /// <summary>
    /// When true, the matching init callback accepts incoming data. When false, a load has finished
    /// and RefreshHander may poll for the next timed refresh.
    /// </summary>
    private bool SilverNeedGetNew = true;
    private bool LadderNeedGetNew = true;
    private bool GuildNeedGetNew = true;

    /// <summary>
    /// Keyed by the int value of ExchangeCommonCellType, so each common tab builds its cells once
    /// and is then shown or hidden.
    /// </summary>
    private Dictionary<int, List<EItemCell>> CommonItems;
    private List<EItemCell> SilverItems;
    private List<EItemCell> LadderItems;
	private List<EItemCell> GuildItems;

    private Base_vip vipBase;
    private ExchangeOpenVO beforeObj;
    /// <summary>
    /// Set in OnBeforeEnter and cleared in OnDestroy, which gives other code a handle to the open
    /// screen.
    /// </summary>
    public static Exchange instance;
    /// <summary>
    /// Shop buttons reordered by SortShopBtn. Each one must carry an IExchange_Cell component.
    /// </summary>
    [SerializeField]
    private GameObject[] Objs;
    /// <summary>
    /// Target shop name from the open request. When it is non-empty, Init jumps straight to that
    /// shop through ListChoose.
    /// </summary>
    private string typeOpen = string.Empty;
    protected void Reset()
    {
        
    }



    private void Awake()
    {
        // The point-shop button is shown in both branches, while the call-hero button is shown
        // only for Simplified Chinese.
        if (LanguageConfig.ID == LanguageType.Chinese_Simple)
        {
            callHeroShopBtn.gameObject.SetActive(true);
            callPointShopBtn.gameObject.SetActive(true) ;
        }
        else
        {
			callHeroShopBtn.gameObject.SetActive(false);
			callPointShopBtn.gameObject.SetActive(true) ;
        }

        commonTitle.text = Language.Get(22004, null, '#');
    }

    private void Start()
    {
    }

    /// <summary>
    /// Open shops come first and closed shops last, each group ascending by SortB. For example, A
    /// (open, 3), B (closed, 1) and C (open, 1) become C, A, B as sibling indexes 0, 1, 2.
    /// </summary>
    private void SortShopBtn() 
    {
        List<GameObject> list1 = new List<GameObject>();
        List<GameObject> list2 = new List<GameObject>();
        List<GameObject> list3 = new List<GameObject>();
        for (int i = 0; i < Objs.Length; i++)
        {
            IExchange_Cell cell = Objs[i].GetComponent<IExchange_Cell>();
            if (cell.IsOpen())
            {
                list2.Add(Objs[i]);
            }
            else {
                list3.Add(Objs[i]);
            }     
        }
        list2.Sort((GameObject x,GameObject y)=> {
            IExchange_Cell cx = x.GetComponent<IExchange_Cell>();
            IExchange_Cell cy = y.GetComponent<IExchange_Cell>();
            return cx.SortB().CompareTo(cy.SortB());
        });
        list3.Sort((GameObject x,GameObject y)=> {
            IExchange_Cell cx = x.GetComponent<IExchange_Cell>();
            IExchange_Cell cy = y.GetComponent<IExchange_Cell>();
            return cx.SortB().CompareTo(cy.SortB());
        });
        list1.AddRange(list2);
        list1.AddRange(list3);
        for (int k = 0; k < list1.Count; k++)
        {
            list1[k].transform.SetSiblingIndex(k);
        }

    }

    /// <summary>
    /// Must run before the screen is used, because Init and the other methods depend on instance
    /// and on the state it sets up. Reads any open request queued under "Exchange" in
    /// UIViewPipeline.
    /// </summary>
    public void OnBeforeEnter()
    {
        instance = this;
        SortShopBtn();
        object _obj = UIViewPipeline.Get("Exchange", true);
        beforeObj = null;
        if (_obj == null)
        {
            Init();
        }
        else
        {
            beforeObj = _obj as ExchangeOpenVO;

            string type = beforeObj.typeOpen;
            // A null or empty typeOpen leaves the earlier value in place. CallAfterLeaveState
            // resets it to empty.
            if (type != null && !type.Equals(string.Empty))
            {
                typeOpen = type;
            }
            Init();
        }
    }

    protected void Init()
    {

        // The VIP row for the user's current level supplies the refresh limits (shopTimes,
        // guildTimes) used in the refresh checks and counter text.
        vipBase = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);

        shopList.SetActive(true);
        bg_shop.SetActive(false);
        buyCell.gameObject.SetActive(false);

        // The caches start empty, so the first visit to each shop instantiates cells and later
        // data reuses them.
        CommonItems = new Dictionary<int, List<EItemCell>>();
        SilverItems = new List<EItemCell>();
        LadderItems = new List<EItemCell>();
        GuildItems = new List<EItemCell>();

        SilverNeedGetNew = true;
        LadderNeedGetNew = true;
        GuildNeedGetNew = true;

        // Setting Item first makes the next call see a different tab, so the Hot tab is really
        // built instead of being skipped by the equality check.
        commonCurPaging = ExchangeCommonCellType.Item;
        SetCommonPaging(ExchangeCommonCellType.Hot);

        tabCont.OnSwitchTab(0);
        // Calls RefreshHander every second from now on. CallAfterLeaveState cancels it.
        InvokeRepeating("RefreshHander", 0, 1f);
        if (!typeOpen.Equals(string.Empty))
        {
            ListChoose(typeOpen);
        }

    }

    /// <summary>
    /// Clears the money-type flag for any shop page still active, so the top bar does not keep this
    /// screen's currencies.
    /// </summary>
    protected void OnDestroy()
    {
        if (ladderShop.gameObject.activeSelf)
        {
            MainTop.SetMoneyTypeDic(6, false);
        }

            if (silverShop.gameObject.activeSelf)
            {
                MainTop.SetMoneyTypeDic(9, false);
            }

            if (guildShop.gameObject.activeSelf)
            {
                MainTop.SetMoneyTypeDic(7, false);
            }

        if (PointShopController.Instance != null && PointShopController.Instance.gameObject.activeSelf)
        {
            MainTop.SetMoneyTypeDic(20, false);
        }

        removeCell();
        instance = null;
    }
    /// <summary>
    /// Destroys only the cloned cells. The template cells (commonCell, silverCell, etc.) stay. The
    /// lists are set to null afterwards, so Init must run again before any shop page fills them.
    /// </summary>
    private void removeCell()
    {
        if (CommonItems != null)
        {
            foreach (int key in CommonItems.Keys)
            {
                if (CommonItems.ContainsKey(key) == true)
                {
                    for (int i = 0; i < CommonItems[key].Count; i++) {
                        Destroy(CommonItems[key][i].gameObject);
                    }
                    CommonItems[key].Clear();
                }
            }
            CommonItems.Clear();

        }

        if(SilverItems != null)
        {
            for(int i = 0; i < SilverItems.Count; i++)
            {
                Destroy(SilverItems[i].gameObject);
            }
            SilverItems.Clear();
        }
        if(LadderItems != null)
        {
            for(int i = 0; i < LadderItems.Count; i++)
            {
                Destroy(LadderItems[i].gameObject);
            }
            LadderItems.Clear();
        }
		if(GuildItems != null)
		{
			for(int i = 0; i < GuildItems.Count; i++)
			{
				Destroy(GuildItems[i].gameObject);
			}
			GuildItems.Clear();
		}

        CommonItems = null;
        SilverItems = null;
        LadderItems = null;
		GuildItems = null;
    }
    public void OnBack()
    {
        MainController.CloseUI("Exchange", false);
    }
    /// <summary>
    /// Polls only the current silver, ladder or guild page, and only after its last load finished
    /// (flag false). Once isTimeToRefresh reports true, the flag stays true until initX consumes
    /// new data, so the request is not repeated every second while waiting.
    /// </summary>
    private void RefreshHander()
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        if (curPaging == ExchangeCellType.Silver && SilverNeedGetNew == false)
        {
            SilverNeedGetNew = DataPort.exchange.isTimeToRefresh(curPaging);
            if (SilverNeedGetNew)
            {
                DataPort.exchange.GetPagingSilverItems(initSilver, "2");
                // An open buy panel is closed because its item may no longer be in the refreshed
                // list. A different tip is shown when the panel was open.
                if (buyCell.gameObject.activeSelf)
                {
                    buyCell.gameObject.SetActive(false);
                    showTip(Language.Get(22002, null, '#'));
                }
                else
                {
                    showTip(Language.Get(22003, null, '#'));
                }
            }
        }
        else if (curPaging == ExchangeCellType.Ladder && LadderNeedGetNew == false)
        {
            LadderNeedGetNew = DataPort.exchange.isTimeToRefresh(curPaging);
            if (LadderNeedGetNew)
            {
                DataPort.exchange.GetPagingLadderItems(initLadder, "2");
                if (buyCell.gameObject.activeSelf)
                {
                    buyCell.gameObject.SetActive(false);
                    showTip(Language.Get(22002, null, '#'));
                }
                else
                {
                    showTip(Language.Get(22003, null, '#'));
                }
            }
        }
		else if (curPaging == ExchangeCellType.Guild && GuildNeedGetNew == false)
		{
			GuildNeedGetNew = DataPort.exchange.isTimeToRefresh(curPaging);
			if (GuildNeedGetNew)
			{
				DataPort.exchange.GetPagingGuildItems(initGuild, "2");
				if (buyCell.gameObject.activeSelf)
				{
					buyCell.gameObject.SetActive(false);
					showTip(Language.Get(22002, null, '#'));
				}
				else
				{
					showTip(Language.Get(22003, null, '#'));
				}
			}
		}
    }

    /// <summary>
    /// Switches from the button list to the shop frame, then selects the page by name. An
    /// unrecognised name shows the frame with no page selected.
    /// </summary>
    public void ListChoose(string _curPaging)
    {

        shopList.SetActive(false);
        bg_shop.SetActive(true);
        btnList.SetActive(true);
        titleBG.SetActive(true);
        switch (_curPaging)
        {
            case "common":

                IsChoose(ExchangeCellType.Common);
                // Reopening the common shop always returns its tab bar to the first tab.
                tabCont.OnSwitchTab(0);
                break;
            case "silver":
                IsChoose(ExchangeCellType.Silver);
                break;
            case "ladder":
                IsChoose(ExchangeCellType.Ladder);
                break;
            case "guild":
                IsChoose(ExchangeCellType.Guild);
                break;
			case "point":
				IsChoose(ExchangeCellType.Point);
				break;
			case "callHero":
				IsChoose(ExchangeCellType.CallHero);
				break;
		}
    }

    /// <summary>
    /// When the screen was opened by an external request, this closes the whole UI, with the second
    /// argument set to the inverse of typeCloseToMain. Otherwise it returns to the in-screen button
    /// list.
    /// </summary>
    public void ShopBack()
    {
        if (beforeObj != null)
        {
            MainController.CloseUI("Exchange", (!beforeObj.typeCloseToMain));
            return;
        }
        // With None, SetPaging falls to the default case and hides every page, which also clears
        // their money-type flags.
        CurPaging = ExchangeCellType.None;
        shopList.SetActive(true);
        bg_shop.SetActive(false);
        btnList.SetActive(false);
		if (PointShopController.Instance != null) {
			PointShopController.Instance.gameObject.SetActive(false);
		}
        commonTitle.text = Language.Get(22004, null, '#');

    }

    public void IsChoose(ExchangeCellType _curPaging)
    {
        CurPaging = _curPaging;
    }
    /// <summary>
    /// Every case calls all six Show* methods with exactly one set to true. Hiding has side
    /// effects: the silver, ladder and point pages clear their money flags, and hiding call-hero
    /// destroys its view.
    /// </summary>
    private void SetPaging(ExchangeCellType _curPaging)
    {
        switch (_curPaging)
        {
            case ExchangeCellType.Common:
                ShowCommon(true);
                ShowSilver(false);
                ShowLadder(false);
                ShowGuild(false);
				ShowPoint(false);
				ShowCallHero(false);
                break;
            case ExchangeCellType.Silver:
                ShowCommon(false);
                ShowSilver(true);
                ShowLadder(false);
                ShowGuild(false);
				ShowPoint(false);
				ShowCallHero(false);
                break;
            case ExchangeCellType.Ladder:
                ShowCommon(false);
                ShowSilver(false);
                ShowLadder(true);
                ShowGuild(false);
				ShowPoint(false);
				ShowCallHero(false);
                break;
            case ExchangeCellType.Guild:
                ShowCommon(false);
                ShowSilver(false);
                ShowLadder(false);
                ShowGuild(true);
				ShowPoint(false);
				ShowCallHero(false);
				break;
			case ExchangeCellType.Point:
				ShowPoint(true);
				ShowCommon(false);
				ShowSilver(false);
				ShowLadder(false);
				ShowGuild(false);
				ShowCallHero(false);
				break;
			case ExchangeCellType.CallHero:
				ShowPoint(false);
				ShowCommon(false);
				ShowSilver(false);
				ShowLadder(false);
				ShowGuild(false);
				ShowCallHero(true);
				break;
			default:
                ShowCommon(false);
                ShowSilver(false);
                ShowLadder(false);
				 ShowPoint(false);
                ShowGuild(false);
				ShowCallHero(false);
				break;
        }
    }

    /// <summary>
    /// Maps tab indexes 0 to 3 to the Hot, Item, Clothes and Horse pages. Any other index is
    /// ignored.
    /// </summary>
    public void OnClickTab(int index)
    {
        switch (index)
        {
            case 0:
                SetCommonPaging(ExchangeCommonCellType.Hot);
                break;
            case 1:
                SetCommonPaging(ExchangeCommonCellType.Item);
                break;
            case 2:
                SetCommonPaging(ExchangeCommonCellType.Clothes);
                break;
            case 3:
                SetCommonPaging(ExchangeCommonCellType.Horse);
                break;
        }
    }
    public void SetCommonPaging(ExchangeCommonCellType _curPaging)
    {
        if (commonCurPaging == _curPaging)
            return;
        commonCurPaging = _curPaging;
        // Hides every child of the template's parent, including the inactive template and the
        // cells of other tabs, before showing the chosen tab's cells.
        for (int i = 0; i < commonCell.transform.parent.childCount; i++)
        {
            commonCell.transform.parent.GetChild(i).gameObject.SetActive(false);
        }

        if (!CommonItems.ContainsKey((int)_curPaging))
        {
            EItemCell _cell;
            List<EItemCell> items = new List<EItemCell>();
            // The cells are built from whatever DataPort.exchange holds for this tab. Cached tabs
            // are not rebuilt, so later changes to that data show only through AfterBuy updates.
            List<ExchangeItemData> dataList = DataPort.exchange.GetPagingCommonItems(_curPaging);
            for (int i = 0; i < dataList.Count; i++)
            {
                _cell = Instantiate(commonCell);
                _cell.transform.SetParent(commonCell.transform.parent, false);
                _cell.Show(ExchangeCellType.Common, dataList[i], i);
                _cell.gameObject.SetActive(true);
                items.Add(_cell);
            }
            CommonItems.Add((int)_curPaging, items);

        }
        else
        {
            for (int i = 0; i < CommonItems[(int)_curPaging].Count; i++)
            {
                CommonItems[(int)_curPaging][i].gameObject.SetActive(true);

            }

        }
    }
    public void ShowCommon(bool _isShow = false)
    {
        commonShop.SetActive(_isShow);
        if (_isShow)
        {
            commonTitle.text = Language.Get(22005, null, '#');
        }
    }

    /// <summary>
    /// Data is ignored unless SilverNeedGetNew is true. The first load clones one cell per entry,
    /// and later loads re-show the existing cells in place, so dataList must have at least as many
    /// entries as SilverItems. Extra entries get no cell.
    /// </summary>
    public void initSilver(List<ExchangeItemData> dataList)
    {
        if (SilverNeedGetNew)
        {
            SilverNeedGetNew = false;
            if (SilverItems.Count == 0)
            {
                EItemCell _cell;
                for (int i = 0; i < dataList.Count; i++)
                {
                    _cell = Instantiate(silverCell);
                    _cell.transform.SetParent(silverCell.transform.parent, false);
                    _cell.Show(ExchangeCellType.Silver, dataList[i], i);
                    _cell.gameObject.SetActive(true);
                    SilverItems.Add(_cell);
                }
            }
            else
            {
                for (int i = 0; i < SilverItems.Count; i++)
                {
                    SilverItems[i].Show(ExchangeCellType.Silver, dataList[i], i);
                }
            }
            SilverRefreshTime.text = DataPort.exchange.SilverTimeString;
            SilverRefreshMoney.text = DataPort.exchange.SilverRefreshMoney.ToString() + Language.Get(27, null, '#');
            // The remaining refreshes are the VIP limit minus the refreshes used. For example,
            // shopTimes 10 and SilverRefreshNum 3 show 7/10 after the label.
            SilverRefreshNumTxt.text = Language.Get(22007, null, '#') + (vipBase.shopTimes - DataPort.exchange.SilverRefreshNum) + "/" + vipBase.shopTimes;
        }
    }

    public void ShowSilver(bool _isShow = false)
    {
        if (_isShow)
        {
            // The request happens before the page is activated, and the result arrives through
            // initSilver, which fills the cells only if SilverNeedGetNew is set.
            DataPort.exchange.GetPagingSilverItems(initSilver, "0");
        }
        silverShop.SetActive(_isShow);
        if (_isShow) {
            commonTitle.text = Language.Get(22008, null, '#');
            MainTop.SetMoneyTypeDic(9, true);
        }
        else
        {
            MainTop.SetMoneyTypeDic(9, false);
        }
        
    }

    /// <summary>
    /// Follows the same gated build-or-reuse rule as initSilver for the ladder cells.
    /// </summary>
    public void initLadder(List<ExchangeItemData> dataList)
    {
        if (LadderNeedGetNew)
        {
            LadderNeedGetNew = false;
            if (LadderItems.Count == 0)
            {
                EItemCell _cell;
                for (int i = 0; i < dataList.Count; i++)
                {
                    _cell = Instantiate(ladderCell);
                    _cell.transform.SetParent(ladderCell.transform.parent, false);
                    _cell.Show(ExchangeCellType.Ladder, dataList[i], i);
                    _cell.gameObject.SetActive(true);
                    LadderItems.Add(_cell);
                }
            }
            else
            {
                for (int i = 0; i < LadderItems.Count; i++)
                {
                    LadderItems[i].Show(ExchangeCellType.Ladder, dataList[i], i);
                }
            }
            LadderRefreshTime.text = DataPort.exchange.LadderTimeString;
            LadderRefreshMoney.text = DataPort.exchange.LadderRefreshMoney.ToString() + " " + Language.Get(27, null, '#');
            LadderRefreshNumTxt.text = Language.Get(22007, null, '#') + (vipBase.shopTimes - DataPort.exchange.LadderRefreshNum) + "/" + vipBase.shopTimes;
        }
    }

	/// <summary>
	/// Follows the same gated build-or-reuse rule as initSilver. It also refreshes the guild
	/// discount label first, because that text depends on the guild state and not on the item list.
	/// </summary>
	public void initGuild(List<ExchangeItemData> dataList)
	{
		if (GuildNeedGetNew)
		{
            int num = 0;
            // The discount is 0 when the user has no guild id or no guild data is loaded.
            // Otherwise it is the PRICE science Count, truncated to an int.
            if (DataPort.user.data.gid != 0 && DataPort.guild.userGuild!=null)
            {
                float guildScience = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.PRICE).Count();
                num = (int)guildScience;
            }
            txt_guildSale.text = Language.Get(22006, new string[] { num.ToString() }, '#');
			GuildNeedGetNew = false;
			if (GuildItems.Count == 0)
			{
				EItemCell _cell;
				for (int i = 0; i < dataList.Count; i++)
				{
					_cell = Instantiate(guildCell);
					_cell.transform.SetParent(guildCell.transform.parent, false);
					_cell.Show(ExchangeCellType.Guild, dataList[i], i);
					_cell.gameObject.SetActive(true);
					GuildItems.Add(_cell);
				}
			}
			else
			{
				for (int i = 0; i < GuildItems.Count; i++)
				{
					GuildItems[i].Show(ExchangeCellType.Guild, dataList[i], i);
				}
			}
			GuildRefreshTime.text = DataPort.exchange.GuildTimeString;
			GuildRefreshMoney.text = DataPort.exchange.GuildRefreshMoney.ToString() + " " + Language.Get(27, null, '#');
			// Guild refreshes are limited by guildTimes, not the shopTimes used by silver and
			// ladder.
			GuildRefreshNumTxt.text = Language.Get(22007, null, '#') + (vipBase.guildTimes - DataPort.exchange.GuildRefreshNum) + "/" + vipBase.guildTimes;
		}
	}

    public void ShowLadder(bool _isShow = false)
    {
        if (_isShow)
        {
            DataPort.exchange.GetPagingLadderItems(initLadder, "0");
        }
        ladderShop.SetActive(_isShow);
        if (_isShow)
        {
            MainTop.SetMoneyTypeDic(6, true);
            commonTitle.text = Language.Get(22009, null, '#');
        }
        else
        {
            MainTop.SetMoneyTypeDic(6, false);
        }
    }
	/// <summary>
	/// The first show loads the PointShop view into pointShopContainer, and later shows reactivate
	/// it and scroll it to the top. Hiding keeps the view alive. When it was never loaded, hiding
	/// returns before clearing the money flag.
	/// </summary>
	public void ShowPoint (bool _isShow = false)
    {
        if (_isShow)
        {
            if (PointShopController.Instance == null)
                UIViewSwitcher.LoadToState(pointShopContainer, "PointShop", ViewState.Show);
            else
            {
                PointShopController.Instance.gameObject.SetActive(true);
				PointShopController.Instance.ReloadToTop();
            }
        MainTop.SetMoneyTypeDic(20, true);
        commonTitle.text = Language.Get(22011, null, '#');
        }
        else
        {
            if (PointShopController.Instance == null) return;
            PointShopController.Instance.gameObject.SetActive(false);
			MainTop.SetMoneyTypeDic(20, false);
		}
    }
	/// <summary>
	/// Call-hero loads CardShop into the same container as the point shop. Unlike the point shop,
	/// hiding destroys the view, so each show after that loads it again.
	/// </summary>
	public void ShowCallHero(bool _isShow = false)
	{
		if (_isShow)
		{
            if(CardShopController.Instance==null)
                UIViewSwitcher.LoadToState(pointShopContainer, "CardShop", ViewState.Show);
            else
            {
                CardShopController.Instance.gameObject.SetActive(true);
                CardShopController.Instance.ReloadToTop();
            }
            MainTop.SetMoneyTypeDic(21, true);
        commonTitle.text = Language.Get(50040, null, '#');
		}
		else
		{
            if (CardShopController.Instance == null) return;
            Destroy(CardShopController.Instance.gameObject);
			MainTop.SetMoneyTypeDic(21, false);
		}
	}
    public void ShowGuild(bool _isShow = false)
    {
		if (_isShow)
		{
            // Without guild data, Guild.init is called on the server first, and the items are
            // requested only in its callback, so initGuild can compute the discount.
            if (DataPort.guild.userGuild == null)
            {
                JsonData _json = new JsonData();
                SocketController.api("Guild.init", _json, delegate(JsonData p)
                {
					DataPort.exchange.GetPagingGuildItems(initGuild, "0");
                }, true);
            }
            else
            {
                DataPort.exchange.GetPagingGuildItems(initGuild, "0");
            }
		}
        guildShop.SetActive(_isShow);
        if (_isShow)
        {
            MainTop.SetMoneyTypeDic(7, true);
            commonTitle.text = Language.Get(22010, null, '#');
        }
		else
        {
            // The guild money flag stays on while GuildMain.instance exists, since that screen
            // still shows it.
            if (GuildMain.instance == null)
            {
                MainTop.SetMoneyTypeDic(7, false);
            }
        }
    }

    /// <summary>
    /// The buy panel is told the current page so it can handle the purchase in that shop's terms.
    /// </summary>
    public void ShowBuy(ExchangeItemData data, int index)
    {
        buyCell.Show(curPaging, data, index);
    }

    /// <summary>
    /// For the common shop, only types 2 and 3 update the cell and the stored data. Both are keyed
    /// by the current common tab, so the index must be valid in that tab's list. The other shops
    /// use the index in their own list with group 0.
    /// </summary>
    public void ReFreshOnce(int index, int type = -1)
    {
        if (curPaging == ExchangeCellType.Common)
        {
            if (type == 2 || type == 3)
            {
                CommonItems[(int)commonCurPaging][index].AfterBuy();
                DataPort.exchange.AfterBuy(ExchangeCellType.Common, index, (int)commonCurPaging);
            }

        }
        if (curPaging == ExchangeCellType.Silver)
        {
            SilverItems[index].AfterBuy();
            DataPort.exchange.AfterBuy(ExchangeCellType.Silver, index, 0);
        }
        else if (curPaging == ExchangeCellType.Ladder)
        {
            LadderItems[index].AfterBuy();
            DataPort.exchange.AfterBuy(ExchangeCellType.Ladder, index, 0);
        }
		else if (curPaging == ExchangeCellType.Guild)
		{
			GuildItems[index].AfterBuy();
			DataPort.exchange.AfterBuy(ExchangeCellType.Guild, index, 0);
		}
    }

    /// <summary>
    /// Before requesting a new list, checks that the user's spar covers the refresh cost and that
    /// the VIP refresh limit is not used up. Setting the flag true before the request lets the init
    /// call in the callback accept the returned list.
    /// </summary>
    public void Refresh(string type)
    {
        if (type == "silver")
        {
            // All three shops check the user's spar balance against their own refresh cost.
            if (DataPort.user.data.spar < DataPort.exchange.SilverRefreshMoney)
            {
                showTip(Language.Get(22012, null, '#'));
                return;
            }
            if (DataPort.exchange.SilverRefreshNum >= vipBase.shopTimes)
            {
                showTip(Language.Get(22013, null, '#'));
                return;
            }

            SilverNeedGetNew = true;
            DataPort.exchange.GetPagingSilverItems((List<ExchangeItemData> dataList) =>
            {
                showTip(Language.Get(22014, null, '#'));
                initSilver(dataList);

            }, "1");

        }
        else if (type == "ladder")
        {
            if (DataPort.user.data.spar < DataPort.exchange.LadderRefreshMoney)
            {
                showTip(Language.Get(22012, null, '#'));
                return;
            }
            if (DataPort.exchange.LadderRefreshNum >= vipBase.shopTimes)
            {
                showTip(Language.Get(22013, null, '#'));
                return;
            }

            LadderNeedGetNew = true;
            DataPort.exchange.GetPagingLadderItems((List<ExchangeItemData> dataList) =>
            {
                showTip(Language.Get(22014, null, '#'));
                initLadder(dataList);

            }, "1");

        }
        else if (type == "guild")
        {
            if (DataPort.user.data.spar < DataPort.exchange.GuildRefreshMoney)
            {
                showTip(Language.Get(22012, null, '#'));
                return;
            }
            if (DataPort.exchange.GuildRefreshNum >= vipBase.guildTimes)
            {
                showTip(Language.Get(22013, null, '#'));
                return;
            }

            GuildNeedGetNew = true;
            DataPort.exchange.GetPagingGuildItems((List<ExchangeItemData> dataList) =>
            {
                showTip(Language.Get(22014, null, '#'));
                initGuild(dataList);

            }, "1");
        }
    }

    /// <summary>
    /// Runs once the screen is entered and updates the silver and ladder read markers.
    /// </summary>
    public void CallAfterEnterState() {
        DataPort.redMessage.UpdateShopSilverReadMessage();
        DataPort.redMessage.UpdateShopLadderReadMessage(false);
    }

    /// <summary>
    /// Undoes the state set during the visit: money flags, the remembered open target, the page
    /// choice, the one-second loop and all cloned cells. The next OnBeforeEnter must then run Init
    /// again.
    /// </summary>
    public void CallAfterLeaveState()
    {
        if (ladderShop.gameObject.activeSelf)
        {
            MainTop.SetMoneyTypeDic(6, false);
        }
       

        if (silverShop.gameObject.activeSelf)
        {
            MainTop.SetMoneyTypeDic(9, false);
        }
       

        if (guildShop.gameObject.activeSelf)
        {
            MainTop.SetMoneyTypeDic(7, false);
        }

        typeOpen = string.Empty;
        CurPaging = ExchangeCellType.None;
        shopList.SetActive(true);
        bg_shop.SetActive(false);
        btnList.SetActive(false);

        CancelInvoke("RefreshHander");
        DataPort.redMessage.UpdateShopReadMessage();

        removeCell();
    }

    public void onLadder() 
    {
        
    }
    /// <summary>
    /// Shows the message as a system tip and also prints it to the Unity console.
    /// </summary>
    private void showTip(string info)
    {
        DataPort.tip.ViewSys(info, false);

        print(info);
    }
}
