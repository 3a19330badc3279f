/*
 * Shows the red dot on the maid list while any maid has a level below 1. Start subscribes to
 * DataPort.maid changes and checks once; each change checks again, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Maid主界面; 列表红点
/// </summary>
public class MaidTipRed : MonoBehaviour {

	[SerializeField]
	private GameObject img;
	// Use this for initialization
	void Start () {
		DataPort.maid.onValueChanged+=onChange;
		onChange (null);
	}

	private void onChange(User_maid obj){
		List<User_maid> ms =  DataPort.maid.GetDataAll ();
		bool tmp = false;
		for (int i = 0, len = ms.Count; i < len; i++) {
			if(ms[i].lv<1){
				tmp = true;
				// Setting i to len ends the loop at the first match.
				i = len;
			}
		}
		if (img != null && img.gameObject!=null) {
			img.gameObject.SetActive (tmp);
		}
	}

	private void OnDestroy()
	{
		DataPort.maid.onValueChanged-=onChange;
	}
}
