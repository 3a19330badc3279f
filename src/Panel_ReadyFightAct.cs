/*
 * Shows the pre-battle panel for an activity stage, with its data taken from the "ReadyFightActiv"
 * pipeline entry in BefofEnter and its changes tracked through DataPort.copyAct. init fills the
 * reward list, loads the hero, refreshes the texts and subscribes copyChange; OnDestroy
 * unsubscribes and resets the main bar status. OnClickFight checks isCanFight, locks the button
 * with a 6-second fallback timer and sends GoFightApi, whose reply in goFightCB stores the awards
 * and loads the battle scene. ClickSweep does not sweep; it shows a tip.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using CustomLitJson;
using System.Collections.Generic;

public class Panel_ReadyFightAct : MonoBehaviour 
{

	[SerializeField]
	private Image bgMap;
	private Vo_CellCopy vo;
	[SerializeField]
	private Text txt_sweep;
	[SerializeField]
	private Text txt_action;
	[SerializeField]
	private Text txt_power1;
	[SerializeField]
	private Text txt_power;
	[SerializeField]
	private CellItemList cellItemList;
	[SerializeField]
	private GameObject raidsCont;
	[SerializeField]
	private GameObject topBar;
	[SerializeField]
	private Button btnFight;
	[SerializeField]
	private CopyLoadHeroCH loadHeroCH;
	[SerializeField]
	private CopyLoadHeroTW loadHeroTW;
	private CopyLoadHero currLoad;
	
	/// <summary>
	/// Set by init; showPanel returns early while it refers to a live panel.
	/// </summary>
	public static Panel_ReadyFightAct instance;
	private bool isGoFight;
	/// <summary>
	/// False from a fight request until a failed reply or the 6-second timeout; while false,
	/// copyChange stores new data but skips redrawing.
	/// </summary>
	private bool isCanClickFight = true;

	public Panel_ReadyFightAct() { }
	
	/// <summary>
	/// The TW hero loader is chosen and the CH one hidden; every later hero call goes through
	/// currLoad.
	/// </summary>
	private void Awake () 
	{
		loadHeroCH.gameObject.SetActive(false);
		loadHeroTW.gameObject.SetActive(true);
		currLoad = loadHeroTW;
	}
	
	private void Start () 
	{
		
	}

	public void BefofEnter()
	{
		// The GetType comparison is exact, so a missing entry or any other type, including a
		// subclass, leaves the panel without init.
		object obj = UIViewPipeline.Get("ReadyFightActiv");
		if (obj == null)
			return;
		if (obj.GetType() != typeof(Vo_CellCopy))
			return;
		init(obj as Vo_CellCopy);
	}

	public void AfterEnter()
	{
		if (vo.isFightClick == true)
		{           
			Battle.InGameManager.I.CloseMainCamera();
		}
	}
	private void init(Vo_CellCopy _vo)
	{
		topBar.gameObject.SetActive(_vo.isFightClick);
		DataPort.note.View(false);
		if (Copy.single) Copy.single.setShow(false);
		if (MainController.instance) MainController.instance.FloorBtns.gameObject.SetActive(false);
		instance = this;
		vo = _vo;
		// The whole awardShow string goes to the list with ',' as separator, with no career
		// filtering.
		cellItemList.setData(vo.dataUserActiv.baseData.awardShow, ',');
		currLoad.loadRide();
		currLoad.loadHero();
		updataUI();
		DataPort.copyAct.onValueChanged += copyChange;
	}

	private void copyChange(User_copyActivity cp)
	{
		// While a battle is loading and not yet ended, updates are dropped entirely.
		if ((GameInfo.isLoadFight == true) && (GameInfo.isFightEnd == false))
			return;

		if (cp != null)
			vo.dataUserActiv = cp;
		if (isCanClickFight)
			updataUI();
	}
	///<summary>
	///更新ui
	///</summary>
	private void updataUI()
	{
		bgMap.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", vo.dataUserActiv.baseData.part + "_1");
		txt_power.text = User_pet.UserFightPower.ToString("N0");
		string[] parList;
		if (vo.dataBaseActiv.info.Contains("："))
		{
			parList = vo.dataBaseActiv.info.ToArray('：', true, true);
		}
		else
		{
			parList = vo.dataBaseActiv.info.ToArray(':', true, true);
		}
		// The recommended text is the label, a full-width colon and the piece after the first
		// colon of the info text, or "0" when there is none.
		txt_power1.text = Language.Get(49) + "：" + (parList.Length > 1 ? parList[1] : "0");

		isGoFight = false;
		// The attempt count comes from the chapter record, so stages of one chapter show the same
		// number.
		txt_sweep.text = Language.Get(43021) + DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter).num;
		txt_action.text = vo.dataUserActiv.baseData.needAction.ToString();
	}

	///<summary>
	///c击go按o
	///</summary>
	public void OnClickFight()
	{
		// Clicks are ignored before init, during a pending request, or when isCanFight fails;
		// isCanFight shows the tip.
		if (vo == null)
			return;
		if (!isCanClickFight)
			return;
		if (!isCanFight(vo.dataUserActiv.baseData.id, true))
			return;

		isCanClickFight = false;
		btnFight.interactable = false;
		StopCoroutine("delaySetBtnClick");
		StartCoroutine("delaySetBtnClick");

		DataPort.copyAct.GoFightApi(vo.dataUserActiv.baseData.id, goFightCB);
	}
	
	private IEnumerator delaySetBtnClick()
	{
		yield return new WaitForSeconds(6);
		isCanClickFight = true;
		btnFight.interactable = true;
	}
	private void goFightCB(JsonData p)
	{
		// An "ok" other than 1 reopens the button, and a reply without "ok" counts as accepted.
		// The battle loads with fight type 0.
		if(p.Contains("ok"))
		{
			if ((int)p["ok"] != 1) 
			{
				isCanClickFight = true;
				btnFight.interactable = true;
				return;
			}
		}
		StopCoroutine("delaySetBtnClick");
		isCanClickFight = false;
		btnFight.interactable = false;

		GameInfo.listAwards = new List<string>(p["halfAward"].ToString().ToArray('&', true, true));
		GameInfo.LoadBattleScene(vo.dataUserActiv, 0);
	}

	///<summary>
	///前往扫
	///</summary>
	public void ClickSweep()
	{
		DataPort.tip.ViewSys(Language.Get(43029));
	}

	/// <summary>
	/// Unlike the stage panel, there is no click throttle. The callback re-shows and reloads the
	/// hero after the Formation view's second state has entered.
	/// </summary>
	public void ClickFormat()
	{
		currLoad.gameObject.SetActive (false);
		ForamtionData data = new ForamtionData ();
		data.curFormationType = FormationType.NORMAL;
		data.recommendPower=txt_power1.text;
		data.bgFight = bgMap.sprite;
		
		UIViewSwitcher.LoadToState(
			this.transform.parent, "Formation", ViewState.Show, data, true, isAdjustClickView: false, isLoadMask:false, callBack:(obj)=>{
				UIView _obj = obj.GetComponent<UIView>();
				_obj.stateTransform[1].callAfterEnterState.AddListener(() =>
				{
					formatCB();
				});
			}
		);
	}
	
	private void formatCB()
	{
		currLoad.gameObject.SetActive (true);
		currLoad.loadRide();
		currLoad.loadHero();
		txt_power.text = User_pet.UserFightPower.ToString ("N0");
	}

	///<summary>
	///c击P]按o
	///</summary>
	public void ClickClose()
	{
		if (CopySelectMap.single) CopySelectMap.single.setYunEffVisable(false);

		// With Copy.single present, this view is hidden and the activity list is shown again;
		// otherwise the UI is closed through MainController.
		if (Copy.single)
		{
			UIViewSwitcher.SetState("ReadyFightActiv", ViewState.Hide);
			Copy.single.setShowActiv(true);
		}
		else{
			MainController.CloseUI("ReadyFightActiv");
		}

		if (vo.isFightClick == true)
		{
			GameInfo.CloseBattleScene(isOrder: false);
		}
	}

	///<summary>
	///@示面板
	///</summary>
	///<param name="_vo">Vo_CellCopy</param>
	public static void showPanel(Vo_CellCopy _vo)
	{
		// A Vo without activity data shows a tip. The panel opens in the copy container when
		// Copy.single exists, and through MainController otherwise.
		if (_vo.dataUserActiv == null)
		{
			DataPort.tip.ViewSys(Language.Get(43014));
			return;
		}
		if (instance)
			return;
		if (Copy.single)
		{
			UIViewSwitcher.LoadToState(
                Copy.single.ContainerList.transform,
				"ReadyFightActiv", ViewState.Show, _vo);
		}
		else
		{
			MainController.OpenUI("ReadyFightActiv", null, _vo);
		}
	}

	///<summary>
	///判嗑蛊鹗欠裼凶砍
	///</summary>
	///<param name="cid">卡片id</param>
	///<param name="isTip">_null:不A提示</param>
	///<return>true:足砍</return>
	public static bool isCanFight(int cid, bool isTip = false)
	{
		// Checks the record, open level and the chapter's attempt count in that order. Action
		// points are not checked, and no dialog is opened when attempts run out.
		User_copyActivity uc = DataPort.copyAct.GetCopyBuyID(cid);
		if (uc == null)
		{
			if (isTip)
			{
				if (cid == 0)
				{
					DataPort.tip.ViewSys(Language.Get(43026));
				}
				else
				{
					Base_copyActivity bc = Singleton.Instance.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "id=" + cid, "");
					if (bc == null)
					{
						DataPort.tip.ViewSys(Language.Get(43027));
					}
					else
					{
						DataPort.tip.ViewSys(Language.Get(43014));
					}
				}
			}
			return false;
		}
		if (uc.baseData.openLv > DataPort.user.data.lv)
		{
			if (isTip) DataPort.tip.ViewSys(Language.Get(58, new string[] { uc.baseData.openLv.ToString() }));
			return false;
		}
		
		User_copyActNum ucan = DataPort.copyAct.GetCopyNumBuyChapter(uc.chapter);
		if (ucan.num < 1)
		{
			if (isTip)
			{
				DataPort.tip.ViewSys(Language.Get(43025));
			}
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Removes the store handler and the pending timer, and resets both main bar status entries for
	/// this view.
	/// </summary>
	private void OnDestroy()
	{
		vo = null;
		DataPort.copyAct.onValueChanged -= copyChange;
		StopCoroutine("delaySetBtnClick");

		MainBarShowHide.SetStatus ("ReadyFightActiv", false);
		MainBarShowHide.SetStatusScene ("ReadyFightActiv", false);
    }
}
