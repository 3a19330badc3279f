/*
 * Renders one title-list row from a TitleMessageCellVo. Setting vo runs Init, which lays out the
 * texts, icon and dress buttons and shows either a progress bar or a completed mark. The
 * controller calls UpdateUITitle each second to refresh the remaining-time suffix, and button
 * clicks pass the current vo to the actions the controller assigns.
 */
using UnityEngine;
using System;
using UnityEngine.UI;



public class TitleMessageCell : MonoBehaviour
{
	
	[SerializeField]
	private Text titleName = null;

	// UI components
	[SerializeField]
	private Text conditionInfo = null;

	[SerializeField]
	private Text proInfo = null;
	
	[SerializeField]
	private Image icon = null;

	[SerializeField]
	private  Button dressUp = null;

	[SerializeField]
	private  Button dressDown = null;

	[SerializeField]
	private  Image complete = null;

	[SerializeField]
	private  GameObject slide = null;

	[SerializeField]
	private  GameObject red = null;

	[SerializeField]
	private  UISliderController progress = null;

	[SerializeField]
	private  Text ProgressText = null;

	private TitleMessageCellVo _vo;

	private String LESS_TIME_STR = "   剩余时间：";

	private String PRO_INFO_STR = "全体";


	/// <summary>
	/// The default strings are replaced here by Language.Get lookups.
	/// </summary>
	private void Awake()
	{
		LESS_TIME_STR = Language.Get (33001);
		PRO_INFO_STR = Language.Get (33002);
	}
	
	void Start()
	{


		
	}

	void OnDestroy () {

		actionClickDressUp = null;
		actionClickDressDown = null;
		
		_vo = null;
	}

	private void Init () {
		
		UpdateUITitle();

		conditionInfo.text = _vo.conditionInfo;

		proInfo.text = PRO_INFO_STR + " " +_vo.getProMessage();
		
		// Type 0 and 2 rows hide the icon and buttons and move both texts to the cell's left edge
		// plus NORMAL_TEXT_START_X: -618 * 0.5 + 31 = -278.
		if (_vo.type == 0 || _vo.type == 2) {

			icon.gameObject.SetActive(false);
			dressUp.gameObject.SetActive(false);
			dressDown.gameObject.SetActive(false);

			float width = conditionInfo.rectTransform.sizeDelta.x;

			float x1 = TitleMessageCellConst.CELL_WIDTH;



			Vector3 pos = conditionInfo.rectTransform.localPosition;

			pos.x = - x1 * 0.5f + TitleMessageCellConst.NORMAL_TEXT_START_X;

			conditionInfo.rectTransform.localPosition = pos;


			pos = proInfo.rectTransform.localPosition;
			
			width = proInfo.rectTransform.sizeDelta.x;
			
			pos.x = - x1 * 0.5f + TitleMessageCellConst.NORMAL_TEXT_START_X;
			
			proInfo.rectTransform.localPosition = pos;


			


		} else if (_vo.type == 1) {

			icon.gameObject.SetActive(true);

			icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title", _vo.icon);

			icon.SetNativeSize();
		
			// Type 1 rows show no button while incomplete, dress down when equipped, and dress up
			// otherwise.
			if (!_vo.isComplete()) {

				dressUp.gameObject.SetActive(false);
				dressDown.gameObject.SetActive(false);
				
			} else if (_vo.isEquip) {

				dressDown.gameObject.SetActive(true);
				dressUp.gameObject.SetActive(false);

			} else {

				dressDown.gameObject.SetActive(false);
				dressUp.gameObject.SetActive(true);
			}

			Vector3 temp = Vector3.zero;
			temp = proInfo.transform.localPosition;
			temp.x = TitleMessageCellConst.PRO_STARTVX;//-219.8f;
			
			proInfo.transform.localPosition = temp;
			
			temp = conditionInfo.transform.localPosition;
			temp.x = TitleMessageCellConst.INFO_STARTVX; // - 209.8f;
			conditionInfo.transform.localPosition = temp;
		}
		
		if(!_vo.isComplete()){
			slide.gameObject.SetActive(true);
			complete.gameObject.SetActive(false);
			
			
			progress.gameObject.SetActive(true);
			// Progress is count over num when num > 1, else over totalCount, and 0 when order is
			// not 1. Example: count 3, num 1 and totalCount 12 give 0.25.
			setProgress(_vo.order == 1 ? _vo.count / (_vo.num > 1 ? (float)_vo.num : (float)_vo.totalCount) : 0f);
			proInfo.color = Color.white;
		}
		else{
			complete.gameObject.SetActive(true);
			slide.gameObject.SetActive(false);
			progress.gameObject.SetActive(false);

			Color color = proInfo.color;
			color.r = 250f / 255f;
			color.g = 253f / 255f;
			color.b = 205f / 255f;

			proInfo.color = color;
		}
	}

	/// <summary>
	/// Shows the dot for unlocked titles that are not type 0 when ReadRedRecord returns 0 for this
	/// tid under the user's id.
	/// </summary>
	void updateRed () {

		int uid = DataPort.user.GetUser ().uid;
		int tid = _vo.id;
		int type = _vo.bt.type;
		
		if(type == 0 ){
			red.SetActive(false);
			return;
		}
		
		int recordTid = DataPort.redMessage.ReadRedRecord (uid.ToString (), "role/property/title", tid.ToString());
		
		if (recordTid == 0  && _vo.status == 1) {
			red.SetActive (true);
		} else {
			red.SetActive (false);
		}
	}

	/// <summary>
	/// Unlocked type 1 titles with an end time add the seconds left before curServerTime reaches
	/// it; formatSpecial drops the suffix once that is negative.
	/// </summary>
	public void UpdateUITitle () {

		if (_vo.type == 1) {
			if(_vo.status == 1 && _vo.timeEnd != 0){
				titleName.text = formatSpecial( _vo.name ,_vo.timeEnd - Singleton.Instance.curServerTime);
			}
			else{
				titleName.text = _vo.name;
			}
		} else if (_vo.type == 0 || _vo.type == 2) {
			titleName.text = _vo.name;
		}
	}
	
	private string formatSpecial (string name, int time) {
		
		if(time < 0){
			return name;
		}
		
		return name + " " + LESS_TIME_STR + Func.dateFormat("xx:xx:xx", time, false, false);
		
	}

	public TitleMessageCellVo vo {
		get {
			return _vo;
		}

		set {

			_vo = value;

			Init ();
		}
	}

	public Action<TitleMessageCellVo> actionClickDressUp;

	public Action<TitleMessageCellVo> actionClickDressDown;

	private void setProgress(float value) {
		
		// Values at or above 1 show 100; others are truncated, so 0.257 shows 25.
		float a = value >= 1 ? 100f : value * 100f;

		int v1 = (int)a;

		progress.fillAmount = value;
		ProgressText.text = (v1).ToString();
	}
	
	public void OnClickDressUp () {

		if (actionClickDressUp != null) {
			actionClickDressUp (_vo);
		}
	}

	public void OnClickDressDown () {

		if (actionClickDressDown != null) {
			actionClickDressDown (_vo);
		}
	}
}
/// <summary>
/// X offsets for the cell texts; CELL_WIDTH locates the cell's left edge.
/// </summary>
public class TitleMessageCellConst {
	public const float NORMAL_TEXT_START_X = 31f;
	public const float PRO_STARTVX = -219.8f;
	public const float INFO_STARTVX = - 209.8f;
	
	public const float CELL_WIDTH = 618f;
}
