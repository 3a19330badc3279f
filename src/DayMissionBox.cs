/*
 * Shows one daily-activity reward box. setData stores the box's config row, its claimed flag and
 * the activity span since the previous box, then refreshes the claimed marker, grey tint, bounce
 * animation, threshold label and progress fill. OnEnable replays the same animation choice
 * whenever the object is shown again. A click either previews the reward with current and required
 * activity, or asks the server for the award and then refreshes the mission red-dot markers.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;

public class DayMissionBox : MonoBehaviour {

	[SerializeField]
	private Text txt_lively;

	[SerializeField]
	private Image boxImg;

	[SerializeField]
	private Animator boxAnim;

	[SerializeField]
	private GameObject boxIsGet;

	[SerializeField]
	private UISliderController slide;
	
	private int maxV;
	
	private bool isGet;

	private Base_mission_lively vo;

	void Start(){
		
	}
	
	void OnEnable(){
		if(vo == null)
		{
			return;
		}
		if(isGet){
			boxAnim.PlayInFixedTime("Rbx_normal");
		}else
		{
			if(DataPort.user.data.lively >= vo.lively){
				boxAnim.PlayInFixedTime("Rbx_jump");
			}else{
				boxAnim.PlayInFixedTime("Rbx_normal");
			}
		}
	}
	
	public void setData(Base_mission_lively _vo,string _status,int _Max){
		
		vo = _vo;
		// Status "1" means already claimed; any other string counts as unclaimed.
		isGet = _status.Equals ("1");
		maxV = _Max;
		updataUI ();
		
	}
	
	void updataUI(){
		if (vo == null) {
			return;
		}
		boxIsGet.gameObject.SetActive(isGet);
		Func.SetGrey (boxImg.gameObject, isGet,true,false);
		if (isGet) {
			boxAnim.PlayInFixedTime("Rbx_normal");
		} else {
			if(DataPort.user.data.lively >= vo.lively){
				boxAnim.PlayInFixedTime("Rbx_jump");
			}else{
				boxAnim.PlayInFixedTime("Rbx_normal");
			}
		}
		txt_lively.text = vo.lively.ToString ();
		
		//大于上一个进度
		float a = (DataPort.user.data.lively - ((float)vo.lively - maxV)) / maxV; 

		// The fill is the share of this box's own span already earned: with thresholds 50 and 80
		// (span 30) and 65 activity, (65 - (80 - 30)) / 30 = 0.5; below 50 it clamps to 0, above
		// 80 to 1.
		if (a < 0){
			a = 0;
		}else if (a > 1) {
			a = 1;			
		}

		slide.fillAmount = a;

	}

	public void onClickBox(int index)
	{		
		// Claimed boxes and boxes whose threshold is not reached only show a preview, with the
		// current activity in red against the threshold.
		if(isGet || DataPort.user.data.lively < vo.lively)
		{
			TipAwardBox.Show(vo.award,Language.Get(11023) + "\n" + Language.Get(11024) + "<color=#ff0000>"+DataPort.user.data.lively+"</color>/"+vo.lively);
		}else{
			JsonData send = new JsonData();
			send["sort"] = vo.sort;

			SocketController.api("Mission.GetLivelyAward", send,(JsonData obj) =>{
				if(obj != null)
				{
					if(obj.Keys.Contains("addWards"))
					{
						DataPort.tip.ViewAwardList(obj["addWards"].ToString());
					}
				}
				// The red-dot markers are refreshed whether or not the reply carried awards.
				DataPort.redMessage.UpdateMessageByName("mission/today", null);
				DataPort.redMessage.UpdateMessageByName("mission", null);
			});
		}
	}

	void OnDestroy(){
	}
}
