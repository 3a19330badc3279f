/*
 * Shows a maid's travel progress. setData stores the maid, and setSlide, which does nothing until
 * then, fills the slider, the "current/max" count and the countdown, then picks a button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CellMaidOutIng : MonoBehaviour {

	[SerializeField]
	private Text	txt_travel;
	[SerializeField]
	private Text 	txt_timer;
	[SerializeField]
	private UISliderController slide;
	[SerializeField]
	private GameObject btnGet;
	[SerializeField]
	private GameObject btnSpeedGet;

	User_maid vo;

	int hours = 7200;
	// Use this for initialization
	void Start () {
	}

	public void setSlide(float slideNum,int timer,int _outNum){
		if (vo == null) {
			return;
		}
		
		slide.fillAmount = slideNum;
		txt_travel.text = Language.Get (31029) + _outNum + "/" + DataPort.maid.travelMaxNum;
		txt_timer.text = Language.Get (31030) + Func.dateFormat ("xx:xx:xx", timer);


		int num = DataPort.maid.getNumTravelOver (_outNum);

		// A positive result from getNumTravelOver shows the collect button; zero or less shows the
		// speed-up button instead.
		if (num > 0) {
			btnGet.gameObject.SetActive (true);
			btnSpeedGet.gameObject.SetActive (false);
		} else {
			btnGet.gameObject.SetActive (false);
			btnSpeedGet.gameObject.SetActive (true);
		}
	}

	public void setData(User_maid _vo, List<User_maidTravel> _listTravel){
		vo = _vo;
	}
}
