/*
 * Confirmation popup for exchanging a monster. setData fills in the price and the quality-colored
 * name, then shows the popup. Confirming sends an exchange request, and its reply shows any awards
 * and closes the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MonsterChangeTip : MonoBehaviour {

	[SerializeField]
	private Text txt_title;
	[SerializeField]
	private Text txt_num;
	private Base_monster data;
	private int currTime;
	void Start () {
		
	}

	public void setData(Base_monster _data){
		data = _data;
		// Null data returns before the popup is shown.
		if (data == null) {
			return;
		}
		txt_num.text = data.price.ToString ();
		txt_title.text = Language.Get (26029, "<color=#"+BaseIDSet.COLOR[data.quality]+">【"+data.name+"】</color>？");
		gameObject.SetActive (true);
	}

	public void onClickEnter(){
		if (DataPort.monsterC.userInfo.num < data.price) {
			DataPort.tip.ViewSys (Language.Get (26030));
			return;
		}
		// Ignores a repeated confirm until server time has moved on by at least 1 since the last
		// request.
		if (Singleton.Instance.curServerTime - currTime < 1 ) {
			return;
		}
		currTime = Singleton.Instance.curServerTime;
		JsonData jsonData = new JsonData ();
		jsonData ["mid"] = data.id;
		SocketController.api ("Monster.exchange", jsonData, cb, true);
	}
	void cb(JsonData obj){
		if (((IDictionary)obj).Contains ("addWards")) {
			DataPort.tip.ViewAwardList (obj["addWards"].ToString (),null);
		}
		onClickClose ();
	}

	public void onClickClose(){
		gameObject.SetActive (false);
	}
}
