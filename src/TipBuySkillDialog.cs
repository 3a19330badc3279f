/*
 * Decides whether the player can still buy skill purchases and shows either a buy prompt or a VIP
 * prompt, with a cost text. UpdateUI sets the panels and caches the price in cost; the click
 * handlers close the dialog, then run the callbacks held in Data, the buy path first checking spar
 * against that cached price.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipBuySkillDialog : UIViewController<TipBuySkillDialogVo> {

	[SerializeField] private GameObject objHave;
	[SerializeField] private GameObject objNon;
	[SerializeField] private GameObject buttonVip;
	[SerializeField] private GameObject buttonBuy;
	[SerializeField] private Text content;
	[SerializeField] private Text title;
	int cost;

	// Use this for initialization
	void Start () {
	}
	
	public override void UpdateUI(){
		base.UpdateUI ();

		int vipLv=DataPort.user.GetUser().vip;
		// Below VIP 2 no purchase count is read; the VIP prompt always shows.
		if(vipLv<2){
			objHave.SetActive(true);
			objNon.SetActive(false);
			buttonBuy.SetActive(false);
			buttonVip.SetActive(true);
			content.text=Language.Get(12113);
			return;
		}
		Base_vip baseVip=DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
		int maxTime=baseVip.skillTimes;
		int nowBuyTime=DataPort.user.GetUser().buySkillTime;
		// For example, 5 allowed with 3 bought leaves 2.
		int surptBuyableTime=maxTime-nowBuyTime;

		if(surptBuyableTime>0){
			objHave.SetActive(true);
			objNon.SetActive(false);
			buttonBuy.SetActive(true);
			buttonVip.SetActive(false);
		}else{
			objHave.SetActive(false);
			objNon.SetActive(true);
			buttonBuy.SetActive(false);
			buttonVip.SetActive(true);
		}

		// The price row matches the next purchase, so after 3 buys num=4 is read.
		Base_cost_get cg=Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get","type=3 AND num="+(nowBuyTime+1),string.Empty);
		cost=cg.cost;
		content.text=Language.Get(12114,new string[]{cost.ToString(),DataPort.BaseInit.maxHeroSkill.ToString(),surptBuyableTime.ToString(),maxTime.ToString()});
	}
	public void OnClickVip()
	{
		MainController.CloseUI("TipBuySkillDialog");
		if (null != Data.OnClickVIP)
		{
			Data.OnClickVIP ();
		}
	}
	public void OnClickBuySkillNum()
	{
		MainController.CloseUI("TipBuySkillDialog");
		if(cost>DataPort.user.GetUser().spar){
			DataPort.tip.ViewSys(Language.Get(23027));
			return;
		}
		if (null != Data.OnClickBuySkill)
		{
			Data.OnClickBuySkill ();
		}
	}
	void OnDestroy(){
		if (Data != null) {
			Data.OnClickVIP = null;
			Data.OnClickBuySkill = null;
		}
	}
}
