/*
 * Holds one reward tier row and shows it. The cell picks its button state from getStatus (0
 * greyed, 1 active, otherwise the done mark), fills the title and rewards, and sets a progress bar
 * from the current value over the needed one. Clicking claims only when the status is 1, then
 * marks the row claimed and shows any rewards the server returned.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;


/// <summary>
/// One tier row, built by ActivityYYPanelSum from the user plan data.
/// </summary>
public class ActivityYYSumData {
	public string titleStr;//标题
	public string prizeStr;//奖励
	public int needMomey;//需要数值
	public int getStatus;//0不可领取,1可领取,2已领取
	public int curMomey;//当前数值
	public int pid;//活动编号
	public int index;//序号
}

/// <summary>
/// 累计登陆 限时福利 特权卡 奖励区
/// </summary>
public class ActivityYYPanelSumCell : MonoBehaviour {

	[SerializeField] private LanguageLabel txt_title;//领取描述
	[SerializeField] private CellItemList viewAward;//奖励
	[SerializeField] private UISliderController slide;//累积登录天数
	[SerializeField] private Button btnEnter;//领取按钮
	[SerializeField] private GameObject completeImg;//已领取

	protected ActivityYYSumData activityYYSumData;//累计登录信息
    //设置数据  活动累计领取信息
    public virtual void SetContent(ActivityYYSumData _activityYYSumData) {
		activityYYSumData = _activityYYSumData;

		// Both indicators are reset first, since cells are reused across rows.
		completeImg.SetActive(false);
		btnEnter.gameObject.SetActive(false);
		if (activityYYSumData.getStatus == 0) {
			btnEnter.gameObject.SetActive(true);
			Func.SetGrey(btnEnter.gameObject, true,true);
		}
		else if (activityYYSumData.getStatus == 1) {
			btnEnter.gameObject.SetActive(true);
			Func.SetGrey(btnEnter.gameObject, false, true);
		}
		else {
			completeImg.SetActive(true);
		}

		txt_title.text = activityYYSumData.titleStr;//领取描述
		if (viewAward != null) {
			viewAward.setData(activityYYSumData.prizeStr, ',');//设置领取奖励
		}
		// e.g. 3 of 7 gives about 0.43; 10 of 7 is capped at 1. A needMomey of 0 with a positive
		// current value gives infinity, which the cap turns into 1.
		float v = activityYYSumData.curMomey / (float)activityYYSumData.needMomey;//累积登录天数百分比
		v = v > 1 ? 1 : v;
		slide.fillAmount = v;
	}
    #region 控制相关
    public void OnClickGetPrize() {
		if (activityYYSumData.getStatus != 1) {
			return;
		}
		JsonData jd = new JsonData();
		jd["pid"] = activityYYSumData.pid;
		// The 1-based tier index from the panel tells the server which reward to claim.
		jd["lid"] = activityYYSumData.index;
		SocketController.api("Plan.getPrize", jd, (d) => {
			// The row is changed locally to status 2 and redrawn without fetching the list again.
			activityYYSumData.getStatus = 2;
			SetContent(activityYYSumData);
			// Rewards are shown only when the reply has an addWards key.
			if (d.Keys.Contains("addWards")) {
				string awards = d["addWards"].ToString();
				DataPort.tip.ViewAwardList(awards);
			}
		});
	}
	#endregion
}
