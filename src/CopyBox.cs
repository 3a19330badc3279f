/*
 * A Unity component that shows the star-reward chests for one chapter and copy type. It adds up
 * the stars the player earned on that chapter's copies, fills a progress slider, and gives each
 * chest a locked, claimable or opened look. Clicking a chest opens a panel with its prize and a
 * claim button. Claiming sends a server request and, on success, refreshes the chests and shows
 * the awards. HasGetStarBox repeats the same star and status check without an instance, to tell
 * whether any chest can be claimed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class CopyBox : MonoBehaviour
{	
	[SerializeField]
	private Text[] txtNums;
	
	[SerializeField]	
	private GameObject[] stars;

	[SerializeField]	
	private GameObject[] fxOpens;

	[SerializeField]	
	private Sprite[] boxStatus;

	[SerializeField]	
	private Image[] boxs;
	
	[SerializeField]
	private UISliderController slide;
	
	[SerializeField]
	private GameObject panel;

	[SerializeField]
	private Text txt_star1;
	
	[SerializeField]
	private Text txt_star;
	
	[SerializeField]
	private Button btn;
	
	[SerializeField]
	private GameObject _parent;

	[SerializeField]
	private LanguageLabel txt_name;
	
	[SerializeField]
	private GameObject fingerTip;
	
	private CommonCell Cell;
	
	/// <summary>
	/// Index of the chest whose prize panel is shown; a claim sends this index.
	/// </summary>
	private int currIndex;
	private User_star_box userStarBox;
	private List<Base_copy> listBaseCopy;
	private List<Base_area_starBox> listBaseBox;
	private int currStar;
	private int partID;
	private int copyType;
	
	/// <summary>
	/// Per-chest open flags split from openBox by commas, where "0" means not opened; null when the
	/// player has no star box record, which every check treats as all chests unopened.
	/// </summary>
	private string[] status;
	/// <summary>
	/// Stays true until Start runs, so setData calls made before then only store the chapter and
	/// type.
	/// </summary>
	private bool isFirst = true;
	
	/// <summary>
	/// Hides the finger hint, every open effect and the prize panel before any data is applied.
	/// </summary>
	void Awake()
	{
		fingerTip.gameObject.SetActive(false);
		for (int i = 0; i < fxOpens.Length; i++) 
		{
			fxOpens[i].gameObject.SetActive(false);
		}
		
		panel.gameObject.SetActive(false);
	}

    private void Start()
    {
        // Runs the setData that was deferred while isFirst was true, using the stored chapter and
        // type.
        if (isFirst)
        {
            isFirst = false;
            setData(partID, copyType);
        }
    }
    void OnDisable()
	{
		// Closes the prize panel whenever the chest bar is disabled; the check skips this when the
		// panel object no longer exists.
		if (panel) 
		{
			panel.gameObject.SetActive(false);
		}
	}
	
	public void setData(int _chapter,int _type)
	{
		partID = _chapter;
		copyType = _type;
		if (isFirst)
		{
			return;
		}
		// A null chest table hides the whole component, and the rest of setup is skipped.
		listBaseBox = Singleton.Instance.DBH.SelectDB<Base_area_starBox>("base_area_starBox", "chapter=" + partID + " and copyType=" +copyType);
		if (listBaseBox == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		// The star total is rebuilt from zero on each call: every user copy whose base data
		// matches this part and type adds its starNum.
		currStar = 0;
		List<User_copy> userlist = DataPort.copy.GetCopyAll();
		for (int i = 0; i < userlist.Count; i++)
		{
			User_copy userCopy = userlist[i];
			if (userCopy.baseData == null)
			{
				continue;
			}
			Base_copy copy = userCopy.baseData;
			if (copy.part == partID && copy.type == copyType)
			{
				currStar += userCopy.starNum;
			}
		}
		listBaseCopy = Singleton.Instance.DBH.SelectDB<Base_copy>("base_copy", "part=" + partID + " and type=" + _type);
		// Each copy gives at most three stars, so the fill is earned stars over the maximum. For
		// example, 7 stars over 4 copies gives 7/12, about 0.58. The float cast avoids integer
		// division.
		slide.fillAmount = currStar / ((float)listBaseCopy.Count * 3);
		updataUI();
	}
	
	private void updataUI()
	{
		// Reads the star box record again on each call instead of keeping the previous one.
		userStarBox = DataPort.starBox.GetUserStarBoxByCid(partID,copyType);
		status = null;
		if(null != userStarBox)
		{
			status = userStarBox.openBox.ToArray(',',true,true);
		}
		fingerTip.gameObject.SetActive(false);
		// Indexes boxs, txtNums, fxOpens and status with the chest position, so they need at least
		// as many entries as listBaseBox.
		for (int i = 0; i < listBaseBox.Count; i++) 
		{
			// Starts the open animation and freezes it at speed 0; only claimable chests get speed
			// 1 below, so only they move.
			boxs[i].gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open");
			boxs[i].gameObject.GetComponent<Animator>().speed = 0;
			txtNums[i].text = listBaseBox[i].star.ToString();
			// Chest states: boxStatus[0] when stars are short, [1] when the target is reached and
			// the flag is "0" or there is no record, and [2] when the chest is already opened.
			if (listBaseBox[i].star <= currStar) 
			{
				if (null == status || (null != status && status[i].Equals("0")))
				{
					boxs[i].sprite = boxStatus[1];
					fxOpens[i].gameObject.SetActive(true);
					boxs[i].gameObject.GetComponent<Animator>().speed = 1;
					// The finger hint appears only for the first chest of chapter 2 main copies,
					// when no tutorial is running.
					if (i == 0 && partID == 2 && copyType == Base_copy.TYPE_MAIN && !TeachStepManage.IsTeach())
					{
						fingerTip.gameObject.SetActive(true);
					}
					
				}
				else
				{
					boxs[i].sprite = boxStatus[2];
					fxOpens[i].gameObject.SetActive(false);
				}		
			}
			else
			{
				boxs[i].sprite = boxStatus[0];
				fxOpens[i].gameObject.SetActive(false);
			}
			boxs[i].SetNativeSize();
		}
		setPrizeUI(currIndex);
	}
	
	private void setPrizeUI(int index)
	{	
		// The button starts disabled and grey. It is enabled only when the star target is met and
		// the chest is unopened. An opened chest stays disabled, but its label switches to text
		// 15.
		btn.interactable = false;
		Func.SetGrey(btn.gameObject,true,true,true);
		if(listBaseBox.Count == 0)
		{
			return;
		}
		txt_star1.text = Language.Get(43004, null, '#') +" "+ listBaseBox[index].star.ToString();
		
		txt_star.text = Language.Get(43015, null, '#');
		LanguageLabel lanTxt = btn.gameObject.GetComponentInChildren<LanguageLabel>();
		lanTxt.text = Language.Get(5, null, '#');
		
		if(null == status)
		{
			if (listBaseBox[index].star <= currStar)
			{
				btn.interactable = true;
				Func.SetGrey(btn.gameObject, false, true, true);
			}
		}
		else if (listBaseBox[index].star <= currStar &&  null != status)
		{
			if (status[index].Equals("0"))
			{
				btn.interactable = true;
				Func.SetGrey(btn.gameObject, false, true, true);
			}
			else
			{
				lanTxt.text = Language.Get(15, null, '#');
			}
		}
		
		// The prize cell is created once under _parent; later chests reuse it by replacing its
		// Data.
		if (Cell == null)
		{
			Cell = CommonCell.Create(_parent.transform, listBaseBox[index].prizes);
		}
		else
		{
			Cell.Data = new CommonCellData(listBaseBox[index].prizes, 0);
		}
		txt_name.text = Cell.Data.name;
	}
	
	void OnDestroy ()
	{
		if (Cell != null)
		{
			Cell.Clear();
		}
		Cell = null;
	}

	public void OnClickClose()
	{
		// Before hiding the panel, the code checks for a pending guide step. It advances the guide
		// back to the main city only when there is a type-1 mission, this is chapter 2 type 1,
		// that mission's status is 1, and a matching open-function entry with typeID 30001 exists.
		List<User_mission> missionInfos = DataPort.mission.GetAllMissionBuyType(1);
		if (missionInfos.Count > 0)
		{
			if (partID == 2 && copyType == 1)
			{
                User_mission mis = missionInfos[0];
                if (mis.status == 1)
                {
                    Base_openFunc temp = OpenFunc.baseList.Find((Base_openFunc p) => { return p.mid == mis.mid && p.typeID == 30001; });
                    if (temp != null)
                    {
                        WeakTip.setVOToStep(new Weak.Step.WeakTip_StepBackCity(), false);
                        WeakTip.onClickBtnNext(this.gameObject, "Main");
                    }
                }
			}
		}
		panel.gameObject.SetActive(false);
	}
	
	public void OnClickBox(int index)
	{
		switch (index)
		{
		case 0:
			break;
		case 1:	
			break;
		case 2:	
			break;
		}
		WeakTip.NextStep("XXOOa", false);
		currIndex = index;
		setPrizeUI(index);
		panel.gameObject.SetActive(true);
	}
	
	public void OnClickGetPrize()
	{
		toJava(currIndex);
	}
	
	private void toJava(int index)
	{
		JsonData jd = new JsonData();
		// The server takes a 1-based chest index, so chest 0 is sent as 1.
		jd["index"] = index + 1;
		jd["chapter"] = partID;
		jd["copyType"] = copyType;
		SocketController.api("Copy.GetBoxPrize",jd,cbSever);
	}

    private void cbSever(JsonData p)
    {
        if (p == null)
        {
            return;
        }
        // Only a reply with ok equal to 1 refreshes the chests, shows the awards and closes the
        // panel; any other reply leaves the UI unchanged.
        if (((IDictionary)p).Contains("ok") && (int)p["ok"] == 1)
        {
            updataUI();
            DataPort.tip.ViewAwardList(p["award"].ToString());
            OnClickClose();
        }
    }

    public static bool HasGetStarBox(int partID,int copyType)
    {
	    User_star_box userStarBox = DataPort.starBox.GetUserStarBoxByCid(partID, copyType);
	    string[] status = null;
	    if (null != userStarBox)
	    {
		    status = userStarBox.openBox.ToArray(',', true, true);
	    }

	    // Returns false early when every flag is "1". For example, "1,1,1" means all three chests
	    // are opened.
	    if (null != status && status.Length > 0)
	    {
		    int num = 0;
		    for (int i = 0;  i < status.Length; ++i)
		    {
			    if (status[i].Equals("1"))
			    {
				    ++num;
			    }
		    }

		    if (status.Length == num)
		    {
			    return false;
		    }
	    }
	    
	    List<Base_area_starBox> _listBaseBox = Singleton.Instance.DBH.SelectDB<Base_area_starBox>("base_area_starBox", "chapter=" + partID + " and copyType=" +copyType);
	    if (_listBaseBox == null)
	    {
		    return false;
	    }

	    int _currStar = 0;
	    List<User_copy> userlist = DataPort.copy.GetCopyAll();
	    for (int i = 0; i < userlist.Count; i++)
	    {
		    User_copy userCopy = userlist[i];
		    if (userCopy.baseData == null)
		    {
			    continue;
		    }
		    Base_copy copy = userCopy.baseData;
		    if (copy.part == partID && copy.type == copyType)
		    {
			    _currStar += userCopy.starNum;
		    }
	    }

	    // Returns true as soon as any chest's star target is met and its flag is "0", or when
	    // there is no record at all.
	    for (int i = 0; i < _listBaseBox.Count; ++i)
	    {
		    if (_listBaseBox[i].star <= _currStar) 
		    {
			    if (null == status || (null != status && status[i].Equals("0")))
			    {
				    return true;
			    }
		    }
	    }

	    return false;
    }
}
