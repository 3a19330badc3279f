/*
 * Drives the artifact wish panel for one artifact (curArt). It shows the account wish level with
 * progress toward the next level and one cell per wish entry of the artifact, sorted by their sort
 * value. It also tracks a running wish with a countdown and an effect marker. A repeating
 * one-second Invoke of UpdateTimeGain runs while a wish is in progress; it starts on enable and is
 * cancelled on disable or destroy. Wish start and award requests share a throttle through
 * curTimec, and each reply reloads the panel through SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;

// 神器祝福
public class SuperEquipWishController : MonoBehaviour
{
	[SerializeField]
	private GameObject obj_timeGain;
	[SerializeField]
	private Text txt_timeGain;
	[SerializeField]
	private UISliderController slider_timeGain;
	[SerializeField]
	private Text txt_wishLv;
	[SerializeField]
	private Text txt_wishTimes;
	[SerializeField]
	private UISliderController slider_wish;
	[SerializeField]
	private Text txt_next;
	[SerializeField]
	private Transform trans_container;
	[SerializeField]
	private GameObject fx_canGet;
	[SerializeField]
	private GameObject pref_Get;
	/// <summary>
	/// Cells created so far; they are reused by index and only added, never removed, until destroy.
	/// </summary>
	private List<SuperEquipWishCell> listCell;
	[SerializeField]
	private GameObject pref_cell;
	private User_artifact curArt;
	/// <summary>
	/// Server time of the last accepted request; starting at -1 lets the first click through.
	/// </summary>
	private int curTimec = -1;
	[SerializeField]
	private Button btn_get;
	private Base_artifact_wish_upgrade curUpgrade;
	private Base_artifact_wish_upgrade nextUpgrade;
	private User_artifact_wish_log wishing;

	/// <summary>
	/// Never read in the shown code.
	/// </summary>
	private bool isToJava;

	[SerializeField]
	private GameObject[] fx_wish;

	/// <summary>
	/// Restarts the countdown when the panel is shown again, provided an artifact was set earlier.
	/// </summary>
	private void OnEnable ()
	{
		SetWishingData ();
	}
	
	private void OnDisable ()
	{
		DisWishData ();
	}

	
	/// <summary>神器数据</summary>
	public void SetData (User_artifact ua, bool isShow = false)
	{
		// A null artifact hides the panel. With isShow false the panel is hidden and curArt is
		// left as it was.
		if (ua == null) {
			gameObject.SetActive (false);
			return;
		} else {
			gameObject.SetActive (isShow);
			if (isShow == false) {
				return;
			}
			curArt = ua;
			UpdateCells ();
			User_artifact_wish uaw = DataPort.artifact.userWish;
			if (uaw != null) {
				int wishLv = uaw.lv;
				int wishTimes = uaw.time;
				txt_wishLv.text = Language.Get (10042, new string[]{ wishLv.ToString () });
				curUpgrade = DataPort.artifact.ListbaseArtifactWishUpgrade.Find (d => {
					return d.lv == wishLv;
				});
				nextUpgrade = DataPort.artifact.ListbaseArtifactWishUpgrade.Find (d => {
					return d.lv == wishLv + 1;
				});
				// Progress is the wish count divided by the next level's required count; for
				// example 30 of 120 gives 0.25. At the top level there is no next row, so the bar
				// is full and the count text is "m". Percent values are up times 100, so 0.05
				// shows as 5.
				float v = 0;
				if (nextUpgrade == null) {
					txt_next.text = Language.Get (189, new string[]{ (curUpgrade != null ? curUpgrade.up * 100 : 0).ToString () });
					txt_next.gameObject.SetActive (false);
					txt_wishTimes.text = "m";
					v = 1;
				} else {
						txt_next.gameObject.SetActive (true);
						txt_next.text = Language.Get (188, new string[]{ (curUpgrade != null ? curUpgrade.up * 100 : 0).ToString (), (nextUpgrade.up * 100).ToString () });
					txt_wishTimes.text = Language.Get (10046, new string[]{ wishTimes.ToString ("N0"), nextUpgrade.time.ToString ("N0") });
					v = 1f * wishTimes / nextUpgrade.time;
				}
				slider_wish.fillAmount = v >= 1 ? 1 : v;
			}
			UpdateTimeGain ();
			SetWishingData ();
			UpdateRedMessage ();
		}
	}

	/// <summary>
	/// Refreshes the red-dot state on the controller and on the "artifact/wish" and "artifact"
	/// messages after each reload.
	/// </summary>
	private void UpdateRedMessage ()
	{
		SuperEquipController.instance.UpdateCurRedStatus ();
		DataPort.redMessage.UpdateMessageByName ("artifact/wish");
		DataPort.redMessage.UpdateMessageByName ("artifact");
	}
	/// <summary>更新格子</summary>
	private void UpdateCells ()
	{
		// Wish entries of the current artifact's base id are ordered by their sort field before
		// they are laid into cells.
		List<Base_artifact_wish> listBase = DataPort.artifact.ListBaseArtifactWish.FindAll (d => {
			return d.aid == curArt.BaseArtifact.id;
		});
		listBase.Sort ((x, y) => {
			return x.sort.CompareTo (y.sort);
		});
		if (listCell == null) {
			listCell = new List<SuperEquipWishCell> ();
		}
		for (int i = 0; i < listBase.Count; i++) {
			SuperEquipWishCell sewc;
			if (i < listCell.Count) {
				sewc = listCell [i];
			} else {
				// Click callbacks are wired only when a cell is created; reused cells keep them.
				GameObject go = Instantiate (pref_cell);
				sewc = go.GetComponent<SuperEquipWishCell> ();
				sewc.OnClickBtnAction = OnStartWish;
				sewc.OnClickGain = OnClickGain;
				listCell.Add (sewc);
				sewc.transform.SetParent (trans_container, false);
			}
			sewc.Data = listBase [i];
		}

	}

	/// <summary>
	/// Clamps the countdown bar to the range 0 to 1.
	/// </summary>
	private void UpdateTimeSlider (float value)
	{
		slider_timeGain.fillAmount = value >= 1 ? 1 : (value <= 0 ? 0 : value);
	}
	/// <summary>根据神器ID设置数据</summary>
	public void SetData (int aid, bool isShow)
	{
		// Looks the artifact up by aid in the unsorted queue. If none is found, curArt becomes
		// null and the panel is hidden.
		curArt = DataPort.artifact.queueNotSort.Find (d => {
			return d.aid == aid;
		});
		SetData (curArt, isShow);
	}

	/// <summary>
	/// Stops only the countdown; the cells and data stay in place.
	/// </summary>
	private void DisWishData ()
	{
		CancelUpdateTimeGain ();
	}

	private void SetWishingData ()
	{
		if (curArt == null) {
			return;
		}
		// The repeating Invoke is started only when a wish is in progress and none is already
		// scheduled, so repeated calls never stack timers.
		wishing = DataPort.artifact.GetUserArtifactWishOnWishing (-1);
		if (wishing != null) {
			if (IsInvoking ("UpdateTimeGain")) {
			} else {
				InvokeRepeating ("UpdateTimeGain", 1, 1);
			}
		}
	}
	
	/// <summary>开始许愿</summary>
	private void OnStartWish (int aid)
	{
		int currentTime = Singleton.Instance.curServerTime;
		// Requests less than 2 server-time units after the last accepted one are dropped.
		// OnClickGain and OnClickGetGain share this check through curTimec.
		if (currentTime - curTimec < 2) {
			return;
		} else {
			curTimec = currentTime;
		}
		JsonData jd = new JsonData ();
		jd ["aid"] = aid;
		SocketController.api ("Artifact.artifact_wish", jd, d => {
			SetData (curArt.BaseArtifact.id, true);
		});
	}
	
	/// <summary>收取许愿时间</summary>
	private void UpdateTimeGain ()
	{
		// Runs once a second while a wish is in progress. The remaining time is endTime minus
		// server time. The wish length is stored in hours, so time 2 gives 7200 seconds; with 1800
		// left the bar shows (7200 - 1800) / 7200 = 0.75.
		if (wishing != null) {
			if (wishing.BaseData.aid == curArt.aid) {
				int withsingTimer = wishing.endTime - Singleton.Instance.curServerTime;
				if (withsingTimer > 0) {
					obj_timeGain.SetActive (true);
					txt_timeGain.text = Language.Get (10047, new string[]{ Func.dateFormat ("xx:xx:xx", withsingTimer) });
					int allTime = wishing.BaseData.time * 3600;
					float value = 1f * (allTime - (wishing.endTime - Singleton.Instance.curServerTime)) / allTime;
					UpdateTimeSlider (value);
					// Effect slots are indexed by artifact aid minus 1.
					SetFxWishPosition (curArt.aid - 1);
					fx_canGet.SetActive (false);
				} else {
					UpdateCells ();
					CancelUpdateTimeGain ();
					obj_timeGain.SetActive (false);
					SetFxWishPosition (curArt.aid - 1);
					fx_canGet.SetActive (true);
				}
			} else {
				// The running wish belongs to another artifact, so this panel stops ticking and
				// hides its effects.
				CancelUpdateTimeGain ();
				obj_timeGain.SetActive (false);
				SetFxWishPosition (-1);
				fx_canGet.SetActive (false);
			}
		} else {
			// No wish is running. A finished wish for this artifact still turns on its effect and
			// the can-collect marker.
			obj_timeGain.SetActive (false);
			User_artifact_wish_log uaw = DataPort.artifact.GetUserArtifactWishOnWished (-1);
			if (uaw != null && uaw.BaseData.aid == curArt.aid) {
				SetFxWishPosition (curArt.aid - 1);
				fx_canGet.SetActive (true);
			} else {
				SetFxWishPosition (-1);
				fx_canGet.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Activates only fx_wish[position] and deactivates the rest; -1 or any out-of-range value
	/// hides them all. SetActive is only called when a state actually changes.
	/// </summary>
	public void SetFxWishPosition (int position = -1)
	{
		for (int i = 0; i < fx_wish.Length; i++) {
			if (position == i) {
				if (!fx_wish [i].activeSelf) {
					fx_wish [i].SetActive (true);
				}
			} else {
				if (fx_wish [i].activeSelf) {
					fx_wish [i].SetActive (false);
				}
			}
		}
	}
	
	private void OnClickGain (Base_artifact_wish obj)
	{
		int currentTime = Singleton.Instance.curServerTime;
		if (currentTime - curTimec < 2) {
			return;
		} else {
			curTimec = currentTime;
		}
		JsonData jd = new JsonData ();
		// The wish entry's own id is sent under the key "aid".
		jd ["aid"] = obj.id;
		SocketController.api ("Artifact.artifact_wish_award", jd, d => {
			GainCallBack (d);
		});
	}
	
	/// <summary>领取许愿奖励</summary>
	public void OnClickGetGain ()
	{
		int currentTime = Singleton.Instance.curServerTime;
		if (currentTime - curTimec < 2) {
			return;
		} else {
			curTimec = currentTime;
		}
		// Collects the finished wish found by GetUserArtifactWishOnWished; if there is none,
		// nothing is sent, although the throttle time is already updated.
		User_artifact_wish_log uaw = DataPort.artifact.GetUserArtifactWishOnWished (-1);
		if (uaw != null) {
			JsonData jd = new JsonData ();
			jd ["aid"] = uaw.BaseData.id;
			SocketController.api ("Artifact.artifact_wish_award", jd, d => {
				GainCallBack (d);
			});
		}
	}
	
	/// <summary>领取回调</summary>
	private void GainCallBack (JsonData jd)
	{
		// Awards are shown in the TipEggAwards view only when the reply has "addWards". The
		// collect effect spawns at btn_get for 3 seconds, and the panel reloads in every case.
		if (jd.Contains ("addWards")) {
			string addwards = (string)jd ["addWards"];
			MainController.OpenUI ("TipEggAwards", UIController.instance.canvasFront.gameObject, addwards, true, false, o => {
				UIView uiview = o.GetComponent<UIView>();
				uiview.stateTransform[1].callBeforeEnterState.AddListener(()=>{
				});
			});
		}
		ObjectPoolManager.Spawn(pref_Get, btn_get.transform, 3f);
		SetData (curArt.BaseArtifact.id, true);
	}
	
	/// <summary>
	/// Destroys the created cell objects and stops the countdown, so no Invoke runs on a destroyed
	/// object.
	/// </summary>
	private void OnDestroy ()
	{
		if (listCell != null) {
			listCell.ForEach (d => {
				Destroy (d.gameObject);
			});
			listCell.Clear ();
		}
		CancelUpdateTimeGain ();
	}
	
	private void CancelUpdateTimeGain ()
	{
		if (IsInvoking ("UpdateTimeGain")) {
			CancelInvoke ("UpdateTimeGain");
		}
	}
	
	/// <summary>
	/// Opens the explanation tip with id 19.
	/// </summary>
	public void OnClickOpenHelp ()
	{
		MainController.OpenUI("TipExplain",UIController.instance.canvasFront.gameObject, 19, true);
	}
}
