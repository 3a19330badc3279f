/*
 * Runs the chapter-select screen. It holds the 3D map spawned from mapRes, the mode tabs, and the
 * nested stage and activity panels. Awake stops all playlists and publishes the instance through
 * single. Start spawns the map once and selects a tab, and OnAfterShow starts this screen's music.
 * UpdateUI reads an optional Vo_CopySelect request and either rejects it, opens an activity view,
 * opens the ready-fight panel for a stage, or opens the chapter list. The tab handlers switch the
 * map's mode through CopySelectMap.setEliteEff. OnDestroy restores the scene and audio, then
 * destroys the map.
 */
using DarkTonic.MasterAudio;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Copy : UIViewController<object>
{
	[SerializeField]
	private GameObject mapRes;

	[SerializeField]
	private Panel_CopyList copyList;

	[SerializeField]
	private GameObject containerPanel;

	[SerializeField]
	private GameObject containerPanel2;

	[SerializeField]
	private GameObject barBG;

	[SerializeField]
	private BtnManager btnManage;

	[SerializeField]
	private AudioClip bgm;

	[SerializeField]
	private GameObject containerList;

	/// <summary>
	/// Set only by newMap and destroyed in OnDestroy. While it is non-null, newMap does nothing, so
	/// at most one map exists per screen.
	/// </summary>
	private CopySelectMap map3D;

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy, so it is non-null only while a screen is alive.
	/// </summary>
	public static Copy single;

	public GameObject ContainerList
	{
		get
		{
			return this.containerList;
		}
	}

	public GameObject ContainerPanel
	{
		get
		{
			return this.containerPanel;
		}
	}

	public GameObject ContainerPanel2
	{
		get
		{
			return this.containerPanel2;
		}
	}

	protected override void Awake()
	{
		WeakTip.onClickBtnNext(base.gameObject, "CopyOpen");
		MasterAudio.StopAllPlaylists();
		Copy.single = this;
		base.Awake();
	}

	private void Start()
	{
		// With no request, the screen opens on tab 0, and the map effects are set for the main
		// mode.
		if (this.data == null)
		{
			this.btnManage.selectIndex(0);
			if (CopySelectMap.single)
			{
				CopySelectMap.single.setEliteEff(Base_copy.TYPE_MAIN, null);
			}
		}
		this.newMap();
		MainBarShowHide.SetStatus("CopySelect", true);
	}

	protected override void OnAfterShow()
	{
		// The guide step advances only when UIViewPipeline returns nothing for "CopySelect".
		object obj = UIViewPipeline.Get("CopySelect", false);
		if (obj == null)
		{
			WeakTip.NextStep("copyChapter", false);
		}
		MasterAudio.StopAllPlaylists();
		// The earlier StopAllPlaylists call leaves only this screen's bgm clip playing.
		BaseISingleton<Common.SoundManager>.I.StartPlaylist("PlaylistController", this.bgm, null, null, true, true);
		DataPort.tip.ViewUnblock();
	}

	protected override void OnBeforeHide()
	{
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		Teach.StepNext(2, -1);
		// Requests are routed only when data is present and teachID is above 10. Every other case
		// falls through to the reset to tab 0 at the end of the method.
		if (this.data != null && DataPort.user.data.teachID > 10)
		{
			Vo_CopySelect d = this.data as Vo_CopySelect;
			// An elite request whose function is still locked is discarded: data is nulled, the
			// main tab is selected and a message is shown.
			if (d.typePass == Base_copy.TYPE_ELITE && !OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
			{
				this.data = null;
				this.btnManage.selectIndex(0);
				if (CopySelectMap.single)
				{
					CopySelectMap.single.setEliteEff(Base_copy.TYPE_MAIN, null);
				}
				DataPort.tip.ViewSys(Language.Get(43011, null), false);
			}
			else
			{
				// An activity request takes precedence over chapter routing. An empty openViewName
				// opens the default "CopyActivPanel"; any other name opens that view with
				// openViewData. The tabs go back to main, and the return skips the chapter checks.
				if (d.orderActivVo != null)
				{
					if (d.orderActivVo.openViewName.Equals(string.Empty))
					{
						MainController.OpenUI("CopyActivPanel", null, null, false, false);
					}
					else
					{
						MainController.OpenUI(d.orderActivVo.openViewName, null, d.orderActivVo.openViewData, false, false);
					}
					MainController.IsCopyClickAct = true;
					this.btnManage.selectIndex(0);
					if (CopySelectMap.single)
					{
						CopySelectMap.single.setEliteEff(Base_copy.TYPE_MAIN, null);
					}
					return;
				}
				// isOpen stays true only if the ordered chapter, and the stage when cid is nonzero,
				// are open. A chapter id of -1 skips both checks.
				bool isOpen = true;
				if (d.orderVo != null && d.orderVo.id_chapter != -1)
				{
					if (!DataPort.copy.isOpenChapterID(d.orderVo.id_chapter, 1))
					{
						isOpen = false;
						// A locked chapter shows message 43012 when partType is 2 and 43013
						// otherwise.
						if (d.orderVo.partType == 2)
						{
							DataPort.tip.ViewSys(Language.Get(43012, null), false);
						}
						else
						{
							DataPort.tip.ViewSys(Language.Get(43013, null), false);
						}
					}
					else if (d.orderVo.cid != 0 && !DataPort.copy.isOpenCopyID(d.orderVo.cid))
					{
						isOpen = false;
						DataPort.tip.ViewSys(Language.Get(43014, null), false);
					}
				}
				if (isOpen)
				{
					// A nonzero cid opens the ready-fight panel for that stage inside
					// ContainerList. Otherwise the chapter list opens with the whole request. In
					// both branches, any partType other than main selects tab 1.
					if (d.orderVo != null && d.orderVo.cid != 0)
					{
						this.btnManage.selectIndex((d.orderVo.partType != Base_copy.TYPE_MAIN) ? 1 : 0);
						if (CopySelectMap.single)
						{
							CopySelectMap.single.setEliteEff(d.orderVo.partType, null);
						}
						Panel_ReadyFight.showPanel(d.orderVo.cid, this.ContainerList);
					}
					else
					{
						WeakTip.onClickBtnNext(base.gameObject, "CopyChapter");
						this.btnManage.selectIndex((d.orderVo.partType != Base_copy.TYPE_MAIN) ? 1 : 0);
						if (CopySelectMap.single)
						{
							CopySelectMap.single.setEliteEff(d.orderVo.partType, null);
						}
						UIViewSwitcher.SetState("Panel_CopyList", ViewState.Show, this.data, true, true, false, null);
					}
				}
				else
				{
					this.btnManage.selectIndex(0);
					if (CopySelectMap.single)
					{
						CopySelectMap.single.setEliteEff(Base_copy.TYPE_MAIN, null);
					}
				}
			}
			return;
		}
		this.btnManage.selectIndex(0);
		if (CopySelectMap.single)
		{
			CopySelectMap.single.setEliteEff(Base_copy.TYPE_MAIN, null);
		}
	}

	/// <summary>
	/// Hides the scene background before spawning the map. The map receives the current request, or
	/// null. onClickMap is registered as the MapDrag callback, so mapRes must carry both
	/// CopySelectMap and MapDrag.
	/// </summary>
	private void newMap()
	{
		if (this.map3D)
		{
			return;
		}
		this.closeSceneBG(false);
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.mapRes);
		this.map3D = gameObject.GetComponent<CopySelectMap>();
		this.map3D.setData((this.data == null) ? null : (this.data as Vo_CopySelect));
		this.map3D.GetComponent<MapDrag>().setFuncCB(this.onClickMap);
	}

	/// <summary>
	/// Names split on '_' into exactly two parts count as chapters: "x_3" gives chapter 3. mode is
	/// the tab index plus one, so tab 0 gives mode 1. int.Parse throws if the second part is not an
	/// integer. Of all other names, only "touchActiv" does anything.
	/// </summary>
	private void onClickMap(GameObject obj)
	{
		string[] array = obj.name.ToArray('_', true, true);
		if (array.Length == 2)
		{
			int mode = this.btnManage.CurrIndex + 1;
			int chapter = int.Parse(array[1]);
			MasterAudio.PlaySound("Click2", 1f, null, 0f, null, false, false);
			WeakTip.onClickBtnNext(base.gameObject, "CopyChapter" + chapter);
			// Opens the chapter list only for an unlocked chapter. A locked chapter shows a
			// message that depends on whether mode is elite.
			if (DataPort.copy.isOpenChapterID(chapter, mode))
			{
				Vo_CopySelect data = new Vo_CopySelect(int.Parse(array[1]), mode, null);
				WeakTip.NextStep(obj.name, false);
				UIViewSwitcher.SetState("Panel_CopyList", ViewState.Show, data, true, true, false, null);
			}
			else
			{
				if (mode == Base_copy.TYPE_ELITE)
				{
					DataPort.tip.ViewSys(Language.Get(43012, null), false);
				}
				else
				{
					DataPort.tip.ViewSys(Language.Get(43013, null), false);
				}
			}
		}
		else
		{
			if (obj.name == "touchActiv")
			{
				WeakTip.onClickBtnNext(base.gameObject, "CopyChapter");
				MainController.OpenUI("CopyActivPanel", null, null, false, false);
				MainController.IsCopyClickAct = true;
				MasterAudio.PlaySound("Click2", 1f, null, 0f, null, false, false);
			}
		}
	}

	/// <summary>
	/// With isShow false, the scene is hidden behind the map. With true, the scene is restored and
	/// the map is deactivated. The note view follows isShow even when no ControllerScene exists.
	/// </summary>
	public void closeSceneBG(bool isShow = false)
	{
		if (ControllerScene.instance)
		{
			ControllerScene.instance.setShowHideScene(isShow, true);
			if (this.map3D && isShow)
			{
				this.map3D.gameObject.SetActive(false);
			}
		}
		DataPort.note.View(isShow);
	}

	public void OnClickClose()
	{
		// The scene comes back and nested panels close before the view itself closes.
		this.closeSceneBG(true);
		this.onCloseOther();
		MainController.CloseUI("CopySelect", false);
	}

	public void OnClickNormal()
	{
		this.btnManage.selectIndex(0);
		if (CopySelectMap.single)
		{
			// The map reload runs inside the callback, so it waits for setEliteEff's transition.
			// The nested panels close at once.
			CopySelectMap.single.setEliteEff(Base_copy.TYPE_MAIN, delegate
			{
				this.map3D.setData(Base_copy.TYPE_MAIN);
			});
		}
		this.onCloseOther();
	}

	public void OnClickElit()
	{
		this.btnManage.selectIndex(1);
		if (CopySelectMap.single)
		{
			CopySelectMap.single.setEliteEff(Base_copy.TYPE_ELITE, delegate
			{
				this.map3D.setData(Base_copy.TYPE_ELITE);
			});
		}
		this.onCloseOther();
	}

	public void OnClickHard()
	{
		this.btnManage.selectIndex(2);
		if (CopySelectMap.single)
		{
			CopySelectMap.single.setEliteEff(Base_copy.TYPE_HARD, delegate
			{
				this.map3D.setData(Base_copy.TYPE_HARD);
			});
		}
		this.onCloseOther();
	}

	public void OnClickActiv()
	{
		// Opens nothing while either activity panel already exists, so a second copy is never
		// created.
		if (Panel_CopyActiv.single || Panel_CopyActivList_boar.single)
		{
			return;
		}
		MainController.OpenUI("CopyActivPanel", this.containerPanel, null, false, false);
		MainController.IsCopyClickAct = true;
	}

	/// <summary>
	/// Closes each of the four copy panels that exists and is active. Inactive or missing panels
	/// are skipped.
	/// </summary>
	private void onCloseOther()
	{
		if (Panel_CopyList.single && Panel_CopyList.single.gameObject.activeSelf)
		{
			Panel_CopyList.single.OnClickClose();
		}
		if (Panel_CopyActivList_boar.single && Panel_CopyActivList_boar.single.gameObject.activeSelf)
		{
			Panel_CopyActivList_boar.single.OnClickClose();
		}
		if (Panel_CopyActiv.single && Panel_CopyActiv.single.gameObject.activeSelf)
		{
			Panel_CopyActiv.single.OnClickClose();
		}
		if (Panel_CopyActivList.single && Panel_CopyActivList.single.gameObject.activeSelf)
		{
			Panel_CopyActivList.single.OnClickClose();
		}
	}

	public void onClickSelectMap()
	{
		MainController.OpenUI("SelectMap", null, null, false, false);
	}

	public void setShowActiv(bool isShow = true)
	{
		if (this.map3D)
		{
			this.map3D.gameObject.SetActive(isShow);
		}
	}

	public void setShow(bool isShow)
	{
		if (this.map3D)
		{
			this.map3D.gameObject.SetActive(isShow);
		}
		// When the map is shown again and the chapter list exists, the list is re-shown with data
		// 0.
		if (this.copyList && isShow && Panel_CopyList.single)
		{
			UIViewSwitcher.SetState("Panel_CopyList", ViewState.Show, 0, false, false, false, null);
		}
	}

	private void OnDestroy()
	{
		Copy.single = null;
		this.closeSceneBG(true);
		// Music stops and the main audio is restored unless a ready-fight panel exists with
		// isGoFight set. In that case the playlists are left as they are.
		if (Panel_ReadyFight.single == null || (Panel_ReadyFight.single && !Panel_ReadyFight.single.isGoFight))
		{
			MasterAudio.StopAllPlaylists();
			if (MainController.instance)
			{
				MainController.instance.setAudio();
			}
		}
		// The map was instantiated without a parent, so it would outlive this screen unless
		// destroyed here.
		if (this.map3D != null && this.map3D.gameObject)
		{
			UnityEngine.Object.Destroy(this.map3D.gameObject);
		}
		this.map3D = null;
	}
}
