/*
 * Shows the fixed reward tables for the gold and spar offerings and the top five ranks. Start
 * reads three award strings from Manito_controller.Instance. It splits gold and spar by ',' and
 * the rank string by '|' then ','. Each text gets the amount after ':' in a "type:amount" entry.
 * Closing hides the view and restores the role display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManitoIns_controller : MonoBehaviour {

	[SerializeField]
	private Text txt_awardG1;
	[SerializeField]
	private Text txt_awardG2;
	[SerializeField]
	private Text txt_awardG3;
	[SerializeField]
	private Text txt_awardG4;

	[SerializeField]
	private Text txt_awardS1;
	[SerializeField]
	private Text txt_awardS2;
	[SerializeField]
	private Text txt_awardS3;
	[SerializeField]
	private Text txt_awardS4;
	
	[SerializeField]
	private Text txt_topOne1;
	[SerializeField]
	private Text txt_topOne2;
	[SerializeField]
	private Text txt_topTwo1;
	[SerializeField]
	private Text txt_topTwo2;
	[SerializeField]
	private Text txt_topThree1;
	[SerializeField]
	private Text txt_topThree2;
	[SerializeField]
	private Text txt_topFour1;
	[SerializeField]
	private Text txt_topFour2;
	[SerializeField]
	private Text txt_topFive1;
	[SerializeField]
	private Text txt_topFive2;
	
	private string[] awardGold;
	private string[] awardSpar;
	private string[] awardRank;

	// Use this for initialization
	void Start () {
		// Requires at least four gold and four spar entries, and five rank groups with two entries
		// each, all in "type:amount" form; fewer throws an index error here.
		awardGold = Manito_controller.Instance.goldAward.Split(',');
		awardSpar = Manito_controller.Instance.sparAward.Split(',');
		// Example: "a:10,b:20|c:5,d:6|..." makes group 0 "a:10,b:20", so topOne1 shows amount 10
		// and topOne2 shows 20.
		awardRank = Manito_controller.Instance.rankAward.Split('|');
		string[] awardStr;
		// Only the amount after ':' is shown; the type before it is ignored.
		awardStr = awardGold[0].Split(':');
		txt_awardG1.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardGold[1].Split(':');
		txt_awardG2.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardGold[2].Split(':');
		txt_awardG3.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardGold[3].Split(':');
		txt_awardG4.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardSpar[0].Split(':');
		txt_awardS1.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardSpar[1].Split(':');
		txt_awardS2.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardSpar[2].Split(':');
		txt_awardS3.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardSpar[3].Split(':');
		txt_awardS4.text = "X"+Func.NumbStr2String(awardStr[1]);
		string[] awardRanks;
		awardRanks = awardRank[0].Split(',');
		awardStr = awardRanks[0].Split(':');
		txt_topOne1.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardRanks[1].Split(':');
		txt_topOne2.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardRanks = awardRank[1].Split(',');
		awardStr = awardRanks[0].Split(':');
		txt_topTwo1.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardRanks[1].Split(':');
		txt_topTwo2.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardRanks = awardRank[2].Split(',');
		awardStr = awardRanks[0].Split(':');
		txt_topThree1.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardRanks[1].Split(':');
		txt_topThree2.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardRanks = awardRank[3].Split(',');
		awardStr = awardRanks[0].Split(':');
		txt_topFour1.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardRanks[1].Split(':');
		txt_topFour2.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardRanks = awardRank[4].Split(',');
		awardStr = awardRanks[0].Split(':');
		txt_topFive1.text = "X"+Func.NumbStr2String(awardStr[1]);
		awardStr = awardRanks[1].Split(':');
		txt_topFive2.text = "X"+Func.NumbStr2String(awardStr[1]);
	}

	public void OnClickClose() {
		// Start runs once per object, so the texts are not rebuilt when this same object is shown
		// again.
		UIViewSwitcher.SetState(ViewName_Manito.ManitoIns, ViewState.Hide);
		Manito_controller.Instance.SetRoleActive(true);
	}

	void OnDestroy() {
	}
}
