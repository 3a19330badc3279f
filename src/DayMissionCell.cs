/*
 * Header of the daily mission page: shows the player's activity total, feeds each DayMissionBox
 * its config row, claim status and span, and shows the daily refresh time. It redraws whenever
 * user data or the box status changes, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class DayMissionCell : MonoBehaviour
{
	[SerializeField]
	private Text txt_lively;

	[SerializeField]
	private DayMissionBox[] boxs;

    [SerializeField]
    private Text txtRefreshTime;

	private List<Base_mission_lively> baseList;
	
	private int livelyUserNum;

    private Base_balance baseBalance;

    private string[] refreshTime;
	
	void Start ()
	{
		DataPort.user.onValueChanged += changeUserValue;
		
		DataPort.missionDaily.onValueChangedBox += changeValue;

        baseBalance = DataPort.func.ListBaseBalance.Find((Base_balance d) => { return d.key.Equals("DayMission"); });
        refreshTime = baseBalance.T.ToArray(',');

		updataUI ();
	}
	
	private void changeUserValue(User obj)
	{
		updataUI ();
	}
	
	private void changeValue(User_mission_box obj)
	{
		updataUI ();
	}
	
	void updataUI ()
	{
		livelyUserNum = DataPort.user.data.lively;
		
		txt_lively.text = livelyUserNum.ToString();
		
		// The shared list is sorted in place by sort so that row i lines up with box i and
		// status[i]; baseList keeps a reference to that same list.
		DataPort.missionDaily.ListBaseMissionLively.Sort ( (x,y) => {return x.sort.CompareTo(y.sort);});
		
		if (baseList == null) {
			baseList = DataPort.missionDaily.ListBaseMissionLively;
		}

		// Needs at least as many config rows and status entries as there are boxes.
		for (int i = 0; i < boxs.Length; i++) {
            Base_mission_lively temp = baseList[i];			

			if(i==0)
			{
				boxs[i].setData(temp,DataPort.missionDaily.box.status[i],temp.lively);
			}else{
				// Each box after the first gets the gap to the previous threshold as its span,
				// e.g. thresholds 30 and 60 give the second box a span of 30; the first box spans
				// from zero.
				boxs[i].setData(temp,DataPort.missionDaily.box.status[i],temp.lively - baseList[i-1].lively);
			}			
		}

        // The first comma-separated field of the balance row's T is shown with dots turned into
        // colons, so 5.00 becomes 5:00.
        txtRefreshTime.text = Language.Get(11005, new string[]{ refreshTime[0].Replace('.', ':') });
	}
	
    private void OnDestroy()
    {
        DataPort.user.onValueChanged -= changeUserValue;
        
        DataPort.missionDaily.onValueChangedBox -= changeValue;        
    }
}
