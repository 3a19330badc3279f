/*
 * Drives a pet's equipment panel, in practice the role's. UpdateUI fills six slot cells from
 * Data.Equips, picks a selected slot type (curPosition), hands that item to equipInfoCell, moves
 * the selection ring and refreshes gem red dots. Click handlers open other views (EquipList,
 * EquipMaster, EquipsStone, EquipsRefine, EquipsStrengthen) through UIViewSwitcher. Each registers
 * listeners that hide the hero model and this panel when the new view enters its first state, and
 * call OnOtherUIHide when it enters its second state, which reactivates the panel and reloads the
 * role's data. OnClickEquipNull equips the top candidate for an empty slot through a socket call.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class HeroEquipController : UIDataController<User_pet> {
	/// <summary>
	/// One cell per slot, indexed by equipment type minus one; UpdateUI creates the list with six
	/// null entries and then fills it lazily.
	/// </summary>
	private List<CommonCell> commonCells;
	/// <summary>
	/// Slot anchors. imgequips, imgequipsIcon, addEquips and red are parallel arrays indexed the
	/// same way, so slot i holds equipment type i + 1.
	/// </summary>
	[SerializeField]
	private Transform[] equipsTrans;
	[SerializeField]
	private Image[] imgequips;
	[SerializeField]
	private Image[] imgequipsIcon;
	[SerializeField]
	private GameObject[] addEquips;
	[SerializeField]
	private HeroModel heroModel;
	[SerializeField]
	private EquipInfoCell equipInfoCell;
	[SerializeField]
	private Button btn_equipMaster;
	[SerializeField]
	private GameObject fx_circle;
	[SerializeField]
	private GameObject[] red;
	[SerializeField]
	private GameObject fx_circle_container;
	[SerializeField]
	private GameObject fx_eff_equip;

	/// <summary>
	/// Set to true at the end of the first UpdateUI selection pass.
	/// </summary>
	private bool enterUI;
	public static HeroEquipController instance;
	/// <summary>
	/// 1-based type of the selected slot, or -1 before any slot is chosen; the stone, refine and
	/// strengthen handlers show a tip and stop while it is -1.
	/// </summary>
	private int curPosition = -1;
	private int beforeGrow = -1;
	private int beforePhase = -1;
	/// <summary>
	/// Lets the master effect spawn only when the count first reaches six. Nothing in this class
	/// resets it to false, so the effect plays at most once per instance.
	/// </summary>
	private bool isAllEquiped;

	/// <summary>
	/// Server time of the last stone, refine or strengthen open. All three share it, so any open
	/// blocks the others until curServerTime has advanced by at least 1.
	/// </summary>
	private int currTime;

	/// <summary>
	/// Seeds isAllEquiped from the role's current count, so a role that already has six items does
	/// not trigger the master effect.
	/// </summary>
	private void Awake() {
		instance = this;
		equipInfoCell.changeEquip = OnClickChangeEquip;
		isAllEquiped = DataPort.user.Role.Equips.Count == 6 ? true : false;
	}

	private bool firstEnter;
	void OnEnable() {
	}

	/// <summary>
	/// Resetting firstEnter means the next UpdateUI passes the check that reassigns heroModel.Data.
	/// </summary>
	void OnDisable() {
		fx_circle.SetActive(false);
		heroModel.gameObject.SetActive(false);
		firstEnter = false;
	}

	private void OnRoleUpdate(User_pet up) {
		if (up.IsRole()) {
			heroModel.Data = up;
		}
	}

	void Start() {

	}

	/// <summary>
	/// Opens EquipList filtered by this pet's position and by the career and type of the shown
	/// item.
	/// </summary>
	private void OnClickChangeEquip(User_equip equip) {
		Base_equip baseData = equip.BaseEquip;
		UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "EquipList", ViewState.Show,
		new Dictionary<string, int> {
		   { "position", Data.position }, //1.主角
			{ "career", baseData.career }, //1基本职业
		        { "type", baseData.type } //1 基本类型
		}, true,true,false, (GameObject o) => {
			// Before state 0 is entered, the model and then this panel are hidden; entering state
			// 1 restores them through OnOtherUIHide.
			UIView view = o.GetComponent<UIView>();
			view.stateTransform[0].callBeforeEnterState.AddListener(() => {
				SetHeroModel(false);
			});

			view.stateTransform[0].callBeforeEnterState.AddListener(() => {
				HideUI();
			});

			view.stateTransform[1].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// 其他UI没有依赖该UI的时候主动调用
	/// </summary>
	private void OnOtherUIHide() {
		//刷新甜心穿装备
		gameObject.SetActive(true);
		// The panel is reactivated first, then the model. Data is then reset to
		// DataPort.user.Role, so the panel comes back showing the role even if it held another
		// pet.
		heroModel.gameObject.SetActive(true);
		Data = DataPort.user.Role;
		if (HeroUpgrade_MainRole.instance != null)
			HeroUpgrade_MainRole.instance.SetPanel(true);//直接改成刷新数据，先打开再刷新会不流畅
	}

	/// <summary>
	/// Clears every cell and then empties the list; it does nothing if UpdateUI never ran.
	/// </summary>
	void clearCommonCells() {
		if (commonCells != null) {
			foreach (CommonCell t in commonCells) {
				t.Clear();
			}

			commonCells.Clear();
		}
	}

	/// <summary>
	/// 立即刷新UI
	/// </summary>
	public override void UpdateUI() {
		base.UpdateUI();

		// The list is padded with nulls so that it can be indexed by type - 1 before any cell
		// exists.
		if (commonCells == null) {
			commonCells = new List<CommonCell>(6);
			for (int i = 0; i < 6; i++) {
				commonCells.Add(null);
			}
		}
		for (int i = 0; i < equipsTrans.Length; i++) {
			if (commonCells[i] == null) {
				// A new cell is scaled to zero so it stays invisible until an equipped item fills
				// it.
				CommonCell cc = CommonCell.Create(equipsTrans[i]);
				cc.transform.localScale = Vector3.zero;
				commonCells[i] = cc;
			}

			User_equip userequip = Data.Equips.Find((User_equip d) => {
				return d.BaseEquip.type == i + 1;
			});

			// Candidates of this slot's type for the pet's career; it only decides whether the "+"
			// marker shows.
			List<User_equip> list = DataPort.equip.GetUserEquipList(Data.BasePet.career, i + 1, false);
			if (userequip != null) {
				// BaseEquip.type - 1 equals i here because the match was on type == i + 1.
				CommonCell cc = commonCells[userequip.BaseEquip.type - 1];
				cc.Data = new CommonCellData(userequip, 0);
				cc.onPointerClick = OnClickSelectOtherEquip;
				cc.transform.localScale = Vector3.one;
				// A filled slot hides its placeholder frame and icon.
				imgequips[i].enabled = false;
				imgequipsIcon[i].enabled = false;
			}
			else {
				imgequips[i].enabled = true;
				imgequipsIcon[i].enabled = true;
			}
			// The "+" marker shows only for an empty slot that has candidates. For example, if
			// slot 3 is empty and two spare items are available, addEquips[2] is shown.
			addEquips[i].transform.localScale = (userequip == null && list.Count > 0) ? Vector3.one : Vector3.zero;
		}

		// The master button appears only at exactly six equipped items.
		btn_equipMaster.transform.localScale = Data.Equips.Count == 6 ? Vector3.one : Vector3.zero;

		//每次到人物页面的时候都要调用更新装备大师一次
		UpdateStrengthMaster();
		// The model is refreshed when firstEnter is false or beforePhase differs from Data.grow.
		if (!firstEnter || beforePhase != Data.grow) {
			heroModel.Data = Data;
		}
		// Both branches use the same rule. During tutorial step 2 of
		// WeakTip_StMisFirstRoleEquipStrong, type 1 is chosen if it is equipped. Otherwise the
		// first type in GameConfig.SORT_EQUIPS that is equipped is chosen. If nothing is equipped,
		// curPosition keeps its old value.
		if (!enterUI) {
			int index = -1;
			if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null) {
				if (WeakTip.instances.STEP_VO.GetType() == typeof(Weak.Step.WeakTip_StMisFirstRoleEquipStrong)) {
					if (WeakTip.instances.CurrStep == 2) {
						index = Data.Equips.FindIndex((User_equip d) => {
							return d.BaseEquip.type == 1;
						});

						if (index != -1) {
							curPosition = 1;
						}
						else {
							// For example, if the first listed type is empty and the second is
							// equipped, the loop stops at the second.
							for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
								index = Data.Equips.FindIndex((User_equip d) => {
									return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
								});

								if (index != -1) {
									curPosition = GameConfig.SORT_EQUIPS[i];
									break;
								}
							}
						}
					}
					else {
						for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
							index = Data.Equips.FindIndex((User_equip d) => {
								return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
							});

							if (index != -1) {
								curPosition = GameConfig.SORT_EQUIPS[i];
								break;
							}
						}
					}
				}
				else {
					for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
						index = Data.Equips.FindIndex((User_equip d) => {
							return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
						});

						if (index != -1) {
							curPosition = GameConfig.SORT_EQUIPS[i];
							break;
						}
					}
				}
			}
			else {
				for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
					index = Data.Equips.FindIndex((User_equip d) => {
						return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
					});

					if (index != -1) {
						curPosition = GameConfig.SORT_EQUIPS[i];
						break;
					}
				}
			}

			enterUI = true;
			// This is null when no equipped item has type curPosition, for example while it is
			// still -1.
			equipInfoCell.Data = Data.Equips.Find((User_equip d) => {
				return d.BaseEquip.type == curPosition;
			});
		}
		else {
			int index = -1;
			if (WeakTip.instances != null && WeakTip.instances.STEP_VO != null) {
				if (WeakTip.instances.STEP_VO.GetType() == typeof(Weak.Step.WeakTip_StMisFirstRoleEquipStrong)) {
					if (WeakTip.instances.CurrStep == 2) {
						index = Data.Equips.FindIndex((User_equip d) => {
							return d.BaseEquip.type == 1;
						});

						if (index != -1) {
							curPosition = 1;
						}
						else {
							for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
								index = Data.Equips.FindIndex((User_equip d) => {
									return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
								});

								if (index != -1) {
									curPosition = GameConfig.SORT_EQUIPS[i];
									break;
								}
							}
						}
					}
					else {
						for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
							index = Data.Equips.FindIndex((User_equip d) => {
								return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
							});

							if (index != -1) {
								curPosition = GameConfig.SORT_EQUIPS[i];
								break;
							}
						}
					}
				}
				else {
					for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
						index = Data.Equips.FindIndex((User_equip d) => {
							return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
						});

						if (index != -1) {
							curPosition = GameConfig.SORT_EQUIPS[i];
							break;
						}
					}
				}
			}
			else {
				for (int i = 0; i < GameConfig.SORT_EQUIPS.Length; i++) {
					index = Data.Equips.FindIndex((User_equip d) => {
						return d.BaseEquip.type == GameConfig.SORT_EQUIPS[i];
					});

					if (index != -1) {
						curPosition = GameConfig.SORT_EQUIPS[i];
						break;
					}
				}
			}

			// This re-selects even after the user clicked another slot, so each refresh returns to
			// the rule's choice.
			User_equip t = Data.Equips.Find((User_equip d) => {
				return d.BaseEquip.type == curPosition;
			});
			equipInfoCell.Data = t;
		}
		// Converts to a 0-based index; curPosition -1 gives -2, which hides the ring.
		SetCurrentFxPosition(curPosition - 1);
		heroModel.gameObject.SetActive(true);
		// Red dots are refreshed last, after all slot cells reflect Data.Equips.
		UpdateRedMessage();
	}

	/// <summary>
	/// 装备达到6件时候进行装备大师的计算
	/// </summary>
	void UpdateStrengthMaster() {
		// The effect spawns on the master button with 2f as its last argument, only on the
		// transition to six or more.
		int num = Data.Equips.Count;
		if (!isAllEquiped && num >= 6) {
			ObjectPoolManager.Spawn(fx_eff_equip, btn_equipMaster.gameObject.transform, 2f);
			isAllEquiped = true;

		}
	}

	/// <summary>
	///   主角装填提醒：宝石精炼等
	/// </summary>
	private void UpdateRedMessage(int index = -1) {
		// A dot turns on only when all of these hold: the gem feature is open, the player owns
		// gems, the item has an empty slot, the item already holds at least one gem, and some
		// owned gem with num > 0 has a type not yet socketed in it. For example, if type 3 is
		// socketed and the player holds type 5 with num 2, the dot shows; if the player holds only
		// type 3, it does not.
		List<User_gem> ugs = DataPort.gem.GetAllUserGem();
		bool check1 = OpenFunc.IsOpen(BtnFuncCellType.z主角宝石) ? true : false;

		foreach (User_equip userequip in Data.Equips) {
			if (check1) {
				if (ugs.Count != 0) {
					if (userequip.HasEmptySlot()) {
						if (userequip.Gems.Count == 0) {
							red[userequip.BaseEquip.type - 1].SetActive(false);
						}
						else {
							List<int> checkType = new List<int>();
							foreach (User_gem gemtype in userequip.Gems.Values) {
								checkType.Add(gemtype.BaseGem.type);
							}
							List<User_gem> _ugs = ugs.FindAll((User_gem d) => { return d.num > 0 && checkType.IndexOf(d.BaseGem.type) == -1; });
							if (_ugs.Count > 0) {
								red[userequip.BaseEquip.type - 1].SetActive(true);
							}
							else {
								red[userequip.BaseEquip.type - 1].SetActive(false);
							}
						}
					}
					else {
						red[userequip.BaseEquip.type - 1].SetActive(false);
					}
				}
				else {
					red[userequip.BaseEquip.type - 1].SetActive(false);
				}
			}
			else {
				//先全部隐藏
				red[userequip.BaseEquip.type - 1].SetActive(check1);
			}
		}

		// The three role/equip children are refreshed before role/equip and role.
		DataPort.redMessage.UpdateMessageByName("role/equip/stone");
		DataPort.redMessage.UpdateMessageByName("role/equip/refine");
		DataPort.redMessage.UpdateMessageByName("role/equip/strengthen");
		DataPort.redMessage.UpdateMessageByName("role/equip");
		DataPort.redMessage.UpdateMessageByName("role");
	}

	/// <summary>
	/// 当前装备选中
	/// </summary>
	/// <param name="value"></param>
	void SetCurrentFxPosition(int value) {
		// Takes a 0-based slot index. Any negative value hides the ring; otherwise the ring moves
		// to that slot's world position.
		if (value < 0) {
			fx_circle.SetActive(false);
		}
		else {
			fx_circle.SetActive(true);
			fx_circle.transform.position = equipsTrans[value].position;
		}
	}

	/// <summary>
	/// 点击装备大师
	/// </summary>
	public void OnClickEquipMaster() {
		// Unlike the other views, this one goes on the front canvas, receives the equip list for
		// position 1, and hides this panel after state 0 is entered rather than before.
		List<User_equip> userequips = DataPort.equip.GetUserEquipList(1);
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipMaster", ViewState.Show, userequips, true, true, false, (GameObject o) => {
			UIView view = o.GetComponent<UIView>();
			view.stateTransform[0].callBeforeEnterState.AddListener(() => {
				if (HeroUpgrade_MainRole.instance != null)
					HeroUpgrade_MainRole.instance.SetPanel(false);

				SetHeroModel(false);
			});

			view.stateTransform[0].callAfterEnterState.AddListener(() => {
				HideUI();
			});

			view.stateTransform[1].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// Acts only when the clicked type differs from the current one. When teachID equals 25, it
	/// advances the Teach step before moving the selection.
	/// </summary>
	void OnClickSelectOtherEquip(CommonCell obj) {
		User_equip userequip = obj.Data.originData as User_equip;
		if (curPosition != userequip.BaseEquip.type) {
			//2016.2.26 v_1.1.0 战士引导到武器强化
			if (DataPort.user.data.teachID == 25) {
				Teach.StepNext(-1, -1);
			}
			curPosition = userequip.BaseEquip.type;
			equipInfoCell.Data = userequip;
			SetCurrentFxPosition(curPosition - 1);
		}
	}

	void Update() {

	}

	/// <summary>
	/// Releases the static instance and the change-equip callback so the info cell keeps no
	/// reference to this destroyed panel.
	/// </summary>
	void OnDestroy() {
		clearCommonCells();
		commonCells = null;
		instance = null;
		equipInfoCell.changeEquip = null;
	}

	/// <summary>
	/// position is a 1-based type, used only if that slot is empty. It equips list[0] of the
	/// fight-power-ordered candidates, and does nothing if there are none. The reply plays a sound,
	/// spawns the slot effect, advances the tutorial and redraws the panel.
	/// </summary>
	public void OnClickEquipNull(int position) {
		int index = position;

		User_equip userequip = Data.Equips.Find((User_equip d) => {
			return d.BaseEquip.type == index;
		});
		if (userequip == null) {
			List<User_equip> list = DataPort.equip.GetUserEqlipListOrderByFightPower(Data.BasePet.career, index, false);
			if (list.Count >= 1) {
				JsonData jd = new JsonData();
				jd.SetJsonType(JsonType.Object);
				jd["position"] = Data.position;
				jd["eids"] = list[0].id;
				SocketController.api("Equip.equip", jd, (j) => {
					DarkTonic.MasterAudio.MasterAudio.PlaySound("OneKeyEquip");
					SetEffEquip(index);
					Teach.StepNext(-1, -1);
					UpdateUI();
				});
			}
		}
	}
	void UpdateUIBack() {
		heroModel.gameObject.SetActive(true);
		UpdateUI();
	}
	/// <summary>
	/// 打开宝石界面
	/// </summary>
	public void OnClickOpenStone() {
		// Order of gates: feature open, then slot selected, then the shared time throttle.
		if (!OpenFunc.IsOpen(BtnFuncCellType.z主角宝石)) {
			DataPort.tip.ViewSys(Language.Get(174, null, '#'));
			return;
		}
		if (curPosition == -1) {
			DataPort.tip.ViewSys(Language.Get(175, null, '#'));
			return;
		}
		if (Singleton.Instance.curServerTime - currTime < 1) {
			return;
		}

		currTime = Singleton.Instance.curServerTime;
		List<User_equip> userequiplist = DataPort.equip.GetUserEquipList(Data.position);
		Dictionary<string, object> dt = new Dictionary<string, object>();
		// The view receives a 0-based index; curPosition 3 is sent as 2.
		dt.Add("position", curPosition - 1);
		dt.Add("equips", userequiplist);
		UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "EquipsStone", ViewState.Show, dt, true, true, false, (GameObject o) => {
			UIView view = o.GetComponent<UIView>();
			view.stateTransform[0].callBeforeEnterState.AddListener(() => {
				SetHeroModel(false);
			});

			view.stateTransform[0].callAfterEnterState.AddListener(() => {
				HideUI();
			});

			view.stateTransform[1].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// 打开精炼界面
	/// </summary>
	public void OnClickRefineOpen() {
		// Same gates and payload as the stone view, keyed on the refine feature.
		if (!OpenFunc.IsOpen(BtnFuncCellType.z主角精炼)) {
			DataPort.tip.ViewSys(Language.Get(174, null, '#'));
			return;
		}
		if (curPosition == -1) {
			DataPort.tip.ViewSys(Language.Get(175, null, '#'));
			return;
		}
		if (Singleton.Instance.curServerTime - currTime < 1) {
			return;
		}

		currTime = Singleton.Instance.curServerTime;
		List<User_equip> userequiplist = DataPort.equip.GetUserEquipList(Data.position);
		Dictionary<string, object> dt = new Dictionary<string, object>();
		dt.Add("position", curPosition - 1);
		dt.Add("equips", userequiplist);
		UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "EquipsRefine", ViewState.Show, dt, true, true, false, (GameObject o) => {
			UIView view = o.GetComponent<UIView>();
			view.stateTransform[0].callBeforeEnterState.AddListener(() => {
				SetHeroModel(false);
			});

			view.stateTransform[0].callAfterEnterState.AddListener(() => {
				HideUI();
			});

			view.stateTransform[1].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}
	/// <summary>
	/// 在开启精炼界面
	/// </summary>
	public void OpenRefinethenUI(int position) {
		// Skips every gate. position is 1-based and is sent minus one.
		List<User_equip> userequiplist = DataPort.equip.GetUserEquipList(Data.position);
		Dictionary<string, object> dt = new Dictionary<string, object>();
		dt.Add("position", position - 1);
		dt.Add("equips", userequiplist);
		UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "EquipsRefine", ViewState.Show, dt, true, true, false, (GameObject o) => {
			UIView view = o.GetComponent<UIView>();
			view.stateTransform[0].callBeforeEnterState.AddListener(() => {
				SetHeroModel(false);
			});

			view.stateTransform[0].callAfterEnterState.AddListener(() => {
				HideUI();
			});

			view.stateTransform[1].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}
	/// <summary>
	/// 打开强化界面
	/// </summary>
	public void OnClickStrengthenOpen() {
		// Has no feature check, unlike stone and refine; it shares the currTime throttle.
		if (curPosition == -1) {
			DataPort.tip.ViewSys(Language.Get(175, null, '#'));
			return;
		}
		if (Singleton.Instance.curServerTime - currTime < 1) {
			return;
		}

		currTime = Singleton.Instance.curServerTime;
		OpenStrengthenUI(curPosition);
	}
	/// <summary>
	/// 开启强化界面
	/// </summary>
	/// <param name="position"></param>
	public void OpenStrengthenUI(int position) {
		// Takes a 1-based position, like OpenRefinethenUI.
		List<User_equip> userequiplist = DataPort.equip.GetUserEquipList(Data.position);
		Dictionary<string, object> dt = new Dictionary<string, object>();
		dt.Add("position", position - 1);
		dt.Add("equips", userequiplist);
		UIViewSwitcher.LoadToState(UIController.instance.canvasMain.transform, "EquipsStrengthen", ViewState.Show, dt, true, true, false, (GameObject o) => {
			UIView view = o.GetComponent<UIView>();
			view.stateTransform[0].callBeforeEnterState.AddListener(() => {
				SetHeroModel(false);
			});

			view.stateTransform[0].callAfterEnterState.AddListener(() => {
				HideUI();
			});

			view.stateTransform[1].callAfterEnterState.AddListener(OnOtherUIHide);
		});
	}

	/// <summary>
	/// type is 1-based and indexes equipsTrans[type - 1]; nothing happens if no effect prefab is
	/// assigned.
	/// </summary>
	public void SetEffEquip(int type) {
		if (fx_eff_equip != null) {
			ObjectPoolManager.Spawn(fx_eff_equip, equipsTrans[type - 1].transform, 2);
		}
	}

	public void SetHeroModel(bool value) {
		heroModel.gameObject.SetActive(value);
	}

	/// <summary>
	/// Hides this panel and, if present, the upgrade panel; OnOtherUIHide shows them again.
	/// </summary>
	private void HideUI() {
		gameObject.SetActive(false);
		if (HeroUpgrade_MainRole.instance != null) {
			HeroUpgrade_MainRole.instance.SetPanel(false);
		}
	}
}
