/*
 * Opens the game's tip and dialog panels, routing each request to a panel by name through
 * UIViewSwitcher, mostly onto the canvas tagged CanvasFront. Some requests reuse a panel that is
 * already open instead of loading a second one. On the cover scene, several dialogs are built from
 * Resources prefabs and kept as static instances. ViewSys can drop repeats of the same message
 * that arrive close together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class TipPort : IPort
{
	private Transform _tipCanvasTf;
	private Transform tipCanvasTf
	{
		get
		{
			// The canvas is looked up again when the cached transform is null, destroyed (Unity's
			// overloaded ==) or inactive. The search can return null when no object carries the
			// CanvasFront tag.
			if (_tipCanvasTf == null || (_tipCanvasTf != null && (_tipCanvasTf.gameObject == null || !_tipCanvasTf.gameObject.activeSelf)))
			{
				GameObject gameObject = GameObject.FindWithTag("CanvasFront");
				this._tipCanvasTf = ((!gameObject) ? null : gameObject.transform);
			}
			return this._tipCanvasTf;
		}
	}
	/// <summary>
	/// Time.fixedTime of the last TipSys panel shown through UIViewSwitcher. ViewSys reads it
	/// together with _lastContent to suppress repeats.
	/// </summary>
	private float _timeSys;
	private string _lastContent;
	public TipPort()
	{
	}
	public void ShowTipAll(object _data)
	{
		// Equipment and rune objects, whether base or user, open the equip panel. Every other type
		// opens the use/get panel.
		if (_data.GetType() == typeof(Base_equip) || _data.GetType() == typeof(User_equip) || _data.GetType()==typeof(Base_rune) || _data.GetType() == typeof(User_rune))
		{
			DataPort.tip.ViewEquipOrProp(_data);
			return;
		}
		DataPort.tip.ViewGetOrUse(_data);
	}

	public void ViewData(object data, Action<GameObject> callback = null)
	{
		Type type = data.GetType();
		// Each data type maps to a panel name, and some types share a panel. A type that matches
		// no branch opens nothing, and the callback is not invoked.
		if (type == typeof(User_item) || type == typeof(Base_item) || type == typeof(Base_plan_egg_item))
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipItem", ViewState.Show, data, true, false, false, callback, false);
		}
		else if (type == typeof(User_equip) || type == typeof(Base_equip))
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipEquip", ViewState.Show, data, true, false, false, callback, false);
		}
        else if (type == typeof(User_rune) || type == typeof(Base_rune))
        {
            UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipEquip", ViewState.Show, data, true, false, false, callback, false);
        }
		else if (type == typeof(User_pet) || type == typeof(Base_pet))
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipPet", ViewState.Show, data, true, false, false, callback, false);
		}
		else if (type == typeof(Base_dress))
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipDress", ViewState.Show, data, true, false, false, callback, false);
		}
		else if (type == typeof(Base_ride))
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipRide", ViewState.Show, data, true, false, false, callback, false);
		}
		else if (type == typeof(Base_gem))
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipItem", ViewState.Show, data, true, false, false, callback, false);
		}
	}

	public void ViewGoto(TipGotoData vo)
	{
		UIView uIView = UIViewManager.FindPanel("TipGoto");
		// With no TipGoto instance, the panel is loaded onto the main canvas and moved to sibling
		// index 0, which places it first among its siblings. Nothing happens if UIController has
		// no instance either.
		if (TipGoto.instance == null)
		{
			if (UIController.instance != null)
			{
				UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "TipGoto", ViewState.Show, vo, true, false, false, delegate(GameObject o)
				{
					o.transform.SetSiblingIndex(0);
				}, false);
			}
		}
		else
		{
			// When TipGoto is already open, Flower999 requests are queued on it and all other
			// types replace its current content.
			if (vo.tipGotoType == TipGotoType.Flower999)
			{
				TipGoto.instance.EnequeueData(vo);
				return;
			}
			TipGoto.instance.Reset(vo);
		}
	}

	public void ViewBuy(TipBuyVo vo)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipBuy", ViewState.Show, vo, true, false, false, null, false);
	}

	public void ViewTipMenu(TipMenuData vo)
	{
		// The caller's parent transform is used when it is set; otherwise the front canvas is
		// used.
		UIViewSwitcher.LoadToState((!(vo.parent != null)) ? this.tipCanvasTf : vo.parent, "TipMenu", ViewState.Show, vo, true, false, false, null, false);
	}

	public void ViewExplain(int eid)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipExplain", ViewState.Show, eid, true, false, false, null, false);
	}

	public void ViewDialog(string content)
	{
		TipDialogVo tipDialogVo = new TipDialogVo();
		tipDialogVo.content = content;
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipDialog", ViewState.Show, tipDialogVo, true, false, false, null, false);
	}
	public void ViewDialogTop(string content)
	{
		TipDialogVo tipDialogVo = new TipDialogVo();
		tipDialogVo.content = content;
		// On the cover scene, the dialog prefab is instantiated once from Resources, stored in
		// TipDialogTop.instance, and reopened with new content on later calls. It is parented
		// under the Singleton's parent rather than the tip canvas. Other scenes load it through
		// UIViewSwitcher under the same parent.
		if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
		{
			if (TipDialogTop.instance == null)
			{
				GameObject obj = Resources.Load<GameObject>("prefab/AssetBundleResources/TipDialogTop");
				obj = GameObject.Instantiate(obj);
				TipDialogTop.instance = obj.GetComponent<TipDialogTop>();
				obj.transform.SetParent(Singleton.Instance.transform.parent,false);
			}
            TipDialogTop.instance.OpenUI(tipDialogVo);
        }
        else
        {
			UIViewSwitcher.LoadToState(Singleton.Instance.transform.parent, "TipDialogTop", ViewState.Show, tipDialogVo, true, false, false, null, false);
		}
	}

	public void ViewRetry(string content, Action cc)
	{
		TipDialogVo tipDialogVo = new TipDialogVo();
		tipDialogVo.content = content;
		tipDialogVo.isAnswer = true;
		// The confirm caption comes from LanguageCoverData entry 115. The cancel button is hidden,
		// and tapping the background does not close the dialog, so the only way out is the confirm
		// action cc.
		tipDialogVo.enterBtnName = LanguageCoverData.GetCover(115, null, '#');
		tipDialogVo.isClickBackClose = false;
		tipDialogVo.onEnter = cc;
		tipDialogVo.isHidCancel = true;
		if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
		{
			if (TipDialogTop.instance == null)
			{
				GameObject obj = Resources.Load<GameObject>("prefab/AssetBundleResources/TipDialogTop");
				obj = GameObject.Instantiate(obj);
				TipDialogTop.instance = obj.GetComponent<TipDialogTop>();
				obj.transform.SetParent(Singleton.Instance.transform.parent,false);
			}
			TipDialogTop.instance.OpenUI(tipDialogVo);
		}
		else
		{
			UIViewSwitcher.LoadToState(Singleton.Instance.transform.parent, "TipDialogTop", ViewState.Show, tipDialogVo, true, false, false, null, false);
		}
	}

	public void ViewAnswer(string content, Action onEnter, Action onCancel = null)
	{
		TipDialogVo tipDialogVo = new TipDialogVo();
		tipDialogVo.content = content;
		tipDialogVo.isAnswer = true;
		tipDialogVo.onEnter = onEnter;
		tipDialogVo.onCancel = onCancel;
		// Unlike the top-level dialogs, this one is parented to the tip canvas, both when it is
		// built on the cover scene and when it is loaded elsewhere.
		if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
		{
			if (TipDialog.instance == null)
			{
				GameObject obj = Resources.Load<GameObject>("prefab/AssetBundleResources/TipDialog");
				obj = GameObject.Instantiate(obj);
				TipDialog.instance = obj.GetComponent<TipDialog>();
				obj.transform.SetParent(this.tipCanvasTf, false);
			}
			TipDialog.instance.OpenUI(tipDialogVo);
		}
		else
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipDialog", ViewState.Show, tipDialogVo, true, false, false, null, false);
		}
	}

	public void ViewAnswerGo(string content, string enterBtnName = "确认", Action onEnter = null, Action onCancel = null)
	{
		// A null or empty caption falls back to the Language entry 152 text. The default parameter
		// value is used only when the argument is omitted.
		if (enterBtnName == null || enterBtnName == string.Empty)
		{
			enterBtnName = Language.Get(152, null, '#');
		}
		TipDialogVo tipDialogVo = new TipDialogVo();
		tipDialogVo.content = content;
		tipDialogVo.isAnswer = true;
		tipDialogVo.onEnter = onEnter;
		tipDialogVo.onCancel = onCancel;
		tipDialogVo.enterBtnName = enterBtnName;
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipDialog", ViewState.Show, tipDialogVo, true, false, false, null, false);
	}

	public void ViewSysErr(string content, Action onCancel, bool isClickBackClose = true)
	{
		TipDialogVo tipDialogVo = new TipDialogVo();
		tipDialogVo.content = content;
		// This is an information-only dialog with no confirm handler; onCancel is the single
		// callback it carries.
		tipDialogVo.isAnswer = false;
		tipDialogVo.onCancel = onCancel;
		tipDialogVo.isClickBackClose = isClickBackClose;
		if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
		{
			if (TipDialogTop.instance == null)
			{
				GameObject obj = Resources.Load<GameObject>("prefab/AssetBundleResources/TipDialogTop");
				obj = GameObject.Instantiate(obj);
				TipDialogTop.instance = obj.GetComponent<TipDialogTop>();
				obj.transform.SetParent(Singleton.Instance.transform.parent,false);
			}
			TipDialogTop.instance.OpenUI(tipDialogVo);
		}
		else
		{
			UIViewSwitcher.LoadToState(Singleton.Instance.transform.parent, "TipDialogTop", ViewState.Show, tipDialogVo, true, false, false, null, false);
		}
	}

	public void ViewDialog(TipDialogVo vo)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipDialog", ViewState.Show, vo, true, false, false, null, false);
	}

	public void ViewDialog(TipDialogVo vo, Action<GameObject> loaded)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipDialog", ViewState.Show, vo, true, false, false, loaded, false);
	}

	public void ViewSys(string content, bool isWait = false)
	{
		// On the cover scene, the TipSys instance is reset with the content every time, and no
		// repeat filtering applies.
		if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
		{
			if (TipSys.instance == null)
			{
				GameObject obj = Resources.Load<GameObject>("prefab/AssetBundleResources/TipSys");
				obj = GameObject.Instantiate(obj);
				TipSys.instance = obj.GetComponent<TipSys>();
				obj.transform.SetParent(this.tipCanvasTf, false);
			}
			TipSys.instance.Reset(content);
		}
		else
		{
			bool canView = true;
			// Repeat filter: when isWait is set, the same text within 2 seconds of the last shown
			// tip is dropped. For example, a tip shown at 10.0 and repeated at 11.5 is skipped,
			// while a repeat at 12.0 is shown. The timestamp updates only when a tip is actually
			// shown, so a skipped repeat does not extend the window.
			if (isWait && Time.fixedTime - this._timeSys < 2f && content.Equals(this._lastContent))
			{
				canView = false;
			}
			if (canView)
			{
				this._timeSys = Time.fixedTime;
				this._lastContent = content;
				UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipSys", ViewState.Show, content, true, false, false, null, false);
			}
		}
	}

	public void ViewEquipOrProp(object vo)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipEquip", ViewState.Show, vo, true, false, false, null, false);
	}

	public void ViewGetOrUse(object vo)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipUseGet", ViewState.Show, vo, true, false, false, null, false);
	}

	public void ViewAwardList(string award, Action<GameObject> loaded = null)
	{
		// An existing TipManage instance receives the award string directly. Otherwise the TipUp
		// panel is loaded with it.
		if (TipManage.Instance == null)
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipUp", ViewState.Show, award, true, false, false, null, false);
		}
		else
		{
			TipManage.Instance.SetData(award);
		}
	}

	public void ViewPowerUp(object vo, Action<GameObject> loaded = null)
	{
		// When a MainController exists, the power-up tip goes on UIController's front canvas;
		// otherwise it goes on the tagged tip canvas.
		if ((bool)MainController.instance)
		{
			TipPowerUpV2.ShowTip(UIController.instance.canvasFront.transform);
		}
		else
		{
			TipPowerUpV2.ShowTip(this.tipCanvasTf);
		}
	}

	public void ViewAwardsDrop(TipAwardsDropVO vo)
	{
		UIView view = UIViewManager.FindPanel("TipAwardsDrop");
		// An open TipAwardsDrop panel is reused by assigning its Data. Only when none is found is
		// a new one loaded, and that load passes true in the seventh argument, unlike most calls
		// here.
		if (view == null)
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipAwardsDrop", ViewState.Show, vo, true, false, true, null, false);
		}
		else
		{
			TipAwardsDrop TipAwardsDrop = view.GetComponent<TipAwardsDrop>();
			TipAwardsDrop.Data = vo;
		}
	}

	public void ViewTeamLvUp(int oldlv)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipTeamLvUp", ViewState.Show, oldlv, true, false, false, null, false);
	}

	public void ViewGetWayTo(object award)
	{
		// If GetWayTo is already open, any Raids view is closed first. GetWayTo's sibling index is
		// then set to the value of its parent's own sibling index, and it receives the new award.
		// Otherwise the panel is loaded fresh.
		if (GetWayTo.GetWayTo.instance)
		{
			UIView view = UIViewManager.FindPanel("Raids");
			if ((bool)view)
			{
				MainController.CloseUIToView("Raids", true, true, false);
			}
			GetWayTo.GetWayTo.instance.transform.SetSiblingIndex(GetWayTo.GetWayTo.instance.transform.parent.GetSiblingIndex());
			GetWayTo.GetWayTo.instance.setData(award);
		}
		else
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "GetWayTo", ViewState.Show, award, true, false, false, null, false);
		}
	}

	public void ViewOpenFunc(List<Base_openFunc> vo)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipOpenFunc", ViewState.Show, vo, true, false, false, null, false);
	}

	public void ViewBriefShow(TipBriefVO vo)
	{
		TipBrief.Show(this.tipCanvasTf, vo);
	}

	public void ViewBriefHide()
	{
		TipBrief.Hide();
	}

	public void ViewBlock()
	{
		Tip_Block.Show(this.tipCanvasTf);
	}

	public void ViewUnblock()
	{
		Tip_Block.Hide();
	}

	public void ViewNoTouchShow()
	{
		UIViewNoTouch.OnShow(this.tipCanvasTf);
	}

	public void ViewNoTouchUnLock()
	{
		UIViewNoTouch.OnHide();
	}
	
	public void ViewMaterial(Action<List<CommonCellData>> onAddMats, int limit, params TipMaterialData[] mats)
	{
		// The panel receives a dictionary with a "limit" entry and a "data" entry holding a new
		// list copied from the params array. This load passes true in the sixth argument.
		Dictionary<string, object> dictionary = new Dictionary<string, object>(){
            {
                "limit",
                limit
            },
            {
                "data",
                new List<TipMaterialData>(mats)
            }
        };
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipMaterial", ViewState.Show, dictionary, true, true, false, delegate (GameObject o)
        {
            TipMaterial component = o.GetComponent<TipMaterial>();
            component.onConfirmAddMaterial = onAddMats;
        }, false);
	}

	public void ViewUserInfo(TipUserInfoVo vo)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipUserInfo", ViewState.Show, vo, true, false, false, null, false);
	}

	public void ViewUserInfoCity(TipUserInfoCityVo vo)
	{
		UIView view = UIViewManager.FindPanel("TipUserInfoCity");
		// An open TipUserInfoCity panel is updated through its Vo property instead of being loaded
		// again.
		if (view == null)
		{
			UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipUserInfoCity", ViewState.Show, vo, true, false, false, null, false);
		}
		else
		{
			TipUserInfoCity TipUserInfoCity = view.GetComponent<TipUserInfoCity>();
			TipUserInfoCity.Vo = vo;
		}
	}

	public void ViewTipUp(string award)
	{
		UIViewSwitcher.LoadToState(this.tipCanvasTf, "TipUp", ViewState.Show, award, true, false, false, null, false);
	}
	public void Destroy()
	{
	}
}
