/*
 * Shows a confirmation panel for the dresses and rides in the view's data that the user does not
 * own, prices the buyable ones, and sends the equip request to the server. UpdateUI sorts the
 * items into a buy list and a can't-buy list and fills up to five cells in each row. It collapses
 * an empty row by shifting and shrinking the layout. If neither list has items, OnAfterShow starts
 * the buy-and-save path at once. Both button handlers build comma-joined id strings for
 * Dress.EquipDressAndRide, then ContinueClose runs the static CB callback and hides the view.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dest.Math;

public class DressUpSaveController : UIViewController<List<object>> {
	private const float TOTAL_H = 600f;
	/// <summary>
	/// Height taken off the container when the buy row is absent; the can't-buy row moves up by the
	/// same amount.
	/// </summary>
	private const float CON_BUY_H = 240f;
	/// <summary>
	/// Height taken off the container when the can't-buy row is absent.
	/// </summary>
	private const float CON_CANTBUY_H = 180f;
	
	[SerializeField] private GameObject[] bgContainers;
	[SerializeField] private Transform container;
	[SerializeField] private GameObject[] conRow;
	/// <summary>
	/// Slots 0-4 belong to the buy row and slots 5-9 to the can't-buy row.
	/// </summary>
	[SerializeField] private GameObject[] conComCell;
	[SerializeField] private Text[] txtSpar;
	[SerializeField] private Text txtTotalSpar;
	
	[SerializeField] private Text txtReminder;
	[SerializeField] private LanguageLabel txtBtnCancel;
	[SerializeField] private LanguageLabel txtBtnConfirm;
	
	private List<CommonCell> comCells = new List<CommonCell>();
	/// <summary>
	/// Sum of the prices shown in the buy row, checked against the user's spar before buying.
	/// </summary>
	private int expectSpar;
	/// <summary>
	/// Set when nothing is left to buy, so the save runs without waiting for a click.
	/// </summary>
	private bool saveDirectly = false;
	/// <summary>
	/// Run by ContinueClose after a save; OnClickBtnClose clears it, so closing without saving
	/// never fires it.
	/// </summary>
	public static Action CB;
	
	public override void UpdateUI () {
		base.UpdateUI();
		
		List<object> buyList = new List<object>();
		List<object> cantBuyList = new List<object>();
		foreach (object o in data) {
			Type type = o.GetType();
			if (type == typeof(Base_dress)) {
				Base_dress dress = o as Base_dress;
				// Owned items are skipped, so only unowned dresses or rides end up in either list.
				if (!DataPort.dress.IsContainDressId(dress.id)) {
					if (DataPort.dress.IsDressCanBuy(dress)) {
						buyList.Add(dress);
					} else if (dress.shopId == 0) {
						cantBuyList.Add(dress);
					}
				}
			} else if (type == typeof(Base_ride)) {
				Base_ride ride = o as Base_ride;
				if (!DataPort.ride.IsContainRideId(ride.id)) {
					// shopId 0 is tested first for rides, so such a ride is greyed even if the buy
					// check would pass.
					if (ride.shopId == 0) {
						cantBuyList.Add(ride);
					} else if (DataPort.ride.IsCanBuyRide(ride)) {
						buyList.Add(ride);
					}
				}
			}
		}
		
		if (buyList.Count == 0 && cantBuyList.Count == 0) {
			foreach (GameObject go in bgContainers) go.SetActive(false);
			saveDirectly = true;
		} else {
			expectSpar = 0;
			if (buyList.Count > 0) {
				// Only the first five buy items are shown, and only their prices add to
				// expectSpar.
				for (int i = 0; i < 5; ++i) {
					if (i < buyList.Count) {
						Type type = buyList[i].GetType();
						Base_shop shop;
						int price = 0;
						if (type == typeof(Base_dress)) {
							shop = Singleton.Instance.DBH.GetBaseData<Base_shop>((buyList[i] as Base_dress).shopId);
							price = shop.price;
						} else {
							string priceStr = (buyList[i] as Base_ride).price;
							// Ride prices come as text; the second element that ToArray(':')
							// yields is parsed as the price.
							price = int.Parse(priceStr.ToArray(':')[1]);
						}
					
						expectSpar += price;
						txtSpar[i].text = price.ToString("N0");
						
						CommonCell cell = CommonCell.Create(conComCell[i].transform, buyList[i]);
						comCells.Add(cell);
					} else {
						conComCell[i].SetActive(false);
					}
				}
				
				long spar = DataPort.user.data.spar;
				// The total turns red when the user's spar is below expectSpar.
				txtTotalSpar.text = spar - expectSpar >= 0 ? expectSpar.ToString("N0") : "<color=red>" + expectSpar.ToString("N0") + "</color>";
			} else {
				// With no buy row, the can't-buy row moves up by CON_BUY_H and the container
				// shrinks by the same height.
				conRow[0].SetActive(false);
				RectTransform rect = conRow[1].transform as RectTransform;
				Vector2 size = rect.anchoredPosition;
				size.y += CON_BUY_H;
				rect.anchoredPosition = size;
				
				rect = container as RectTransform;
				size = rect.sizeDelta;
				size.y -= CON_BUY_H;
				rect.sizeDelta = size;
			}
			
			if (cantBuyList.Count > 0) {
				for (int i = 0; i < 5; ++i) {
					if (i < cantBuyList.Count) {
						// Can't-buy cells use slots offset by 5.
						CommonCell cell = CommonCell.Create(conComCell[i + 5].transform, cantBuyList[i]);
						cell.setGrey(true, true);
						comCells.Add(cell);
					} else {
						conComCell[i + 5].SetActive(false);
					}
				}
			} else {
				conRow[1].SetActive(false);
				RectTransform rect = container as RectTransform;
				Vector2 size = rect.sizeDelta;
				size.y -= CON_CANTBUY_H;
				rect.sizeDelta = size;
			}
			
			// expectSpar stays 0 when nothing is buyable, so the panel shows one centred confirm
			// button and hides cancel.
			if (expectSpar > 0) {
				txtReminder.text = Language.Get(30018, null, '#');
				txtBtnConfirm.text = Language.Get(30019, null, '#');
				txtBtnCancel.text = Language.Get(30020, null, '#');
				return;
			} else {
				txtReminder.text = Language.Get(30021, null, '#');
				txtBtnConfirm.text = Language.Get(30022, null, '#');
				(txtBtnConfirm.transform.parent as RectTransform).SetAnchorPositionX(0f);
				txtBtnCancel.transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	protected override void OnAfterShow () {
		base.OnAfterShow();
		// A one-time local timeout handler closes the panel without running CB.
		Server.SocketServer.AddHandleOnce("local_timeout", j => {
			OnClickBtnClose();
		});
		
		if (saveDirectly) {
			// Goes through Unity's Invoke with zero delay instead of calling the method inline.
			Invoke("OnClickBtnBuyAndSave", 0);
		}
	}
	
	private void ContinueClose () {
		if (CB != null) CB();
		
		// If both controllers exist, only the dress models are reset.
		if (DressUpController.Instance != null) {
			DressUpController.Instance.ModelsSetting(false);
		} else if (RideUpController.Instance != null) {
			RideUpController.Instance.HideModels();
		}
		
		UIViewManager.Continue();
		UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);
	}
	
	public void OnClickBtnNotBuy () {
		// An id string starts empty when its controller exists; null means that kind is left out
		// unless an owned item of that kind turns up.
		string dids = DressUpController.Instance != null ? "" : null;
		string rids = RideUpController.Instance != null ? "" : null;
		foreach (object o in data) {
			Type type = o.GetType();
			if (type == typeof(Base_dress)) {
				Base_dress dress = o as Base_dress;
				// Only owned items are sent here.
				if (DataPort.dress.IsContainDressId(dress.id)) {
					if (dids == null) dids = string.Empty;
					dids += "," + dress.id;
				}
			} else if (type == typeof(Base_ride)) {
				Base_ride ride = o as Base_ride;
				if (DataPort.ride.IsContainRideId(ride.id)) {
					if (rids == null) rids = string.Empty;
					rids += "," + ride.id;
				}
			}
		}
		
		JsonData param = new JsonData();
		if (dids != null) {
			// Drops the leading comma; a string that stays empty adds no key.
			dids = dids.Length > 0 ? dids.Substring(1) : string.Empty;
			if (dids.Length > 0) param["did"] = dids;
		}
		if (rids != null) {
			rids = rids.Length > 0 ? rids.Substring(1) : string.Empty;
			if (rids.Length > 0) param["rid"] = rids;
		}
		
		List<int> changedRids = new List<int>();
		if (RideUpController.Instance != null) {
			changedRids = RideUpController.Instance.GetChangedRide();
			if (changedRids.Count > 0) param["turnid"] = (changedRids.ToArray()).ToString(",");
		}
		
		// dids is never null while DressUpController exists, so the request is skipped only when
		// no controller is present and no ride changed.
		if (dids != null || rids != null || changedRids.Count > 0) {
			SocketController.api("Dress.EquipDressAndRide", param, j => {
				ContinueClose();
			}, true);
		} else {
			ContinueClose();
		}
	}
	/// <summary>
	/// Sends every item in data, owned or not, once expectSpar from UpdateUI is covered.
	/// </summary>
	public void OnClickBtnBuyAndSave () {
		long spar = DataPort.user.data.spar;
		if (spar - expectSpar >= 0) {
			string dids = DressUpController.Instance != null ? "" : null;
			string rids = RideUpController.Instance != null ? "" : null;
			foreach (object o in data) {
				Type type = o.GetType();
				if (type == typeof(Base_dress)) {
					Base_dress dress = o as Base_dress;
					if (dids == null) dids = string.Empty;
					dids += "," + dress.id;
				} else if (type == typeof(Base_ride)) {
					if (rids == null) rids = string.Empty;
					Base_ride ride = o as Base_ride;
					rids += "," + ride.id;
				}
			}
			
			JsonData param = new JsonData();
			if (dids != null) {
				dids = dids.Length > 0 ? dids.Substring(1) : string.Empty;
				// Unlike OnClickBtnNotBuy, the key is sent even when the id string is empty.
				param["did"] = dids;
			}
			if (rids != null) {
				rids = rids.Length > 0 ? rids.Substring(1) : string.Empty;
				param["rid"] = rids;
			}
			
			List<int> changedRids = new List<int>();
			if (RideUpController.Instance != null) {
				changedRids = RideUpController.Instance.GetChangedRide();
				if (changedRids.Count > 0) param["turnid"] = (changedRids.ToArray()).ToString(",");
			}
			
			SocketController.api("Dress.EquipDressAndRide", param, j => {
				ContinueClose();
			}, true);
		} else {
			// Too little spar: the tip's answer opens the Charge view.
			DataPort.tip.ViewAnswer(Language.Get(30023,null,'#'), () => {
				MainController.OpenUI("Charge");
			});
		}
	}
	
	void Start () {
	
	}
	
	public void OnClickBtnClose () {
		CB = null;
		UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);
	}
	
	void OnDestroy () {
		// Clears every cell created by UpdateUI.
		foreach (CommonCell cell in comCells) cell.Clear();
	}
}
