/*
 * Shows one ranked player with the spar and gold costs and award tiers, and sends that player a
 * spar or gold offering. Awake loads costs from Manito_port and award strings from
 * Manito_controller.Instance and fills the icons and amounts. setData stores the player and rank.
 * The spar and gold buttons check the play count and balance, then call "Guild_manito.manitoGod".
 * The callback parses the optional reply fields, closes the panel and passes the results back to
 * Manito_controller.Instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;

public class ManitoInfo_controller : MonoBehaviour {

	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_fight;
	[SerializeField]
	private Image img_num;

	[SerializeField]
	private Text[] Txt_sparAward;
	[SerializeField]
	private Text[] Txt_goldAward;
	[SerializeField]
	private Text txt_costSpar;
	[SerializeField]
	private Text txt_costGold;

	[SerializeField]
	private Sprite[] label;
	
	[SerializeField]
	private Image[] Img_sparAward;
	[SerializeField]
	private Image[] Img_goldAward;

	private string[] awardGold;
	private string[] awardSpar;
	private string costSpar;
	private string costGold;
	private int rank;

	User_guild_manito uData;

	// Use this for initialization
	void Awake () {
		// The fields start null, so each instance loads costs and award lists in Awake.
		if(costSpar == null) {
			costSpar = Manito_port.getBaseDataFirst("SPAR_COST");
		}

		if(costGold == null) {
			costGold = Manito_port.getBaseDataFirst("GOLD_COST");
		}

		if(awardGold == null) {
			awardGold = Manito_controller.Instance.goldAward.Split(',');
		}
		if(awardSpar == null) {
			awardSpar = Manito_controller.Instance.sparAward.Split(',');
		}
		// The loop length comes from awardGold, so awardSpar and all four image/text arrays need
		// at least as many entries. Each entry is "type:amount"; example "devote:50" sets label[2]
		// and "X50".
		for(int i=0;i<awardGold.Length;i++){
			string[] award_s = awardSpar[i].Split(':');
			string[] award_g = awardGold[i].Split(':');
			setLabel(Img_sparAward[i],award_s[0]);
			setLabel(Img_goldAward[i],award_g[0]);
			Txt_sparAward[i].text = "X"+award_s[1];
			Txt_goldAward[i].text = "X"+award_g[1];
		}
		txt_costSpar.text = "X"+costSpar;
		txt_costGold.text = "X"+costGold;
	}

	/// <summary>
	/// label order is consCoin, action, devote, gexp; any other type leaves the sprite unchanged.
	/// </summary>
	private void  setLabel(Image img, string type)
	{
		switch (type)
		{
		case "consCoin":
			img.sprite = label[0];
			break;

		case "action":
			img.sprite = label[1];
			break;

		case "devote":
			img.sprite = label[2];
			break;

		case "gexp":
			img.sprite = label[3];
			break;

		}
	}

	/// <summary>
	/// num indexes rankArr and is also sent to the server as "pos".
	/// </summary>
	public void setData(User_guild_manito data, int num) {
		rank = num;
		uData = data;
		txt_name.text = uData.name;
		// "N0" adds group separators without decimals, e.g. 1234567 becomes "1,234,567" under an
		// English culture.
		txt_fight.text = Language.Get(23031, new string[] { uData.fight.ToString("N0") });
		img_num.sprite = Manito_controller.Instance.rankArr[rank];
		img_num.gameObject.SetActive(true);
	}

	public void OnClickAdd() {
		// The player's own entry gets tip 23030 instead of a friend request.
		if(uData.uid == DataPort.user.data.uid)
		{
			DataPort.tip.ViewSys(Language.Get(23030));
		}
		else
		{
			DataPort.social.MakeFriendAskFor(
				uData.uid.ToString(),
				()=>{
					//添加成功之后的回调
					DataPort.tip.ViewSys(Language.Get(23029));
				}
				);
		}

	}

	public void OnClickGive() {
		if(uData.uid == DataPort.user.data.uid)
		{
			DataPort.tip.ViewSys(Language.Get(23028));
		}
		else
		{
			DataPort.social.SendFlowerPerson(uData.uid.ToString(), 
				()=>{
					MainController.CloseUI(ViewName_Approach.TipMenu);
				}, null);
		}
		
	}

	public void OnClickSpar() {
		// Checks run in order: the play count against playNum first, then the spar balance.
		// int.Parse throws if the cost text is not an integer.
		if(DataPort.manito.userData.num >= Manito_controller.Instance.playNum) {
			DataPort.tip.ViewSys(Language.Get(23026));
			return ;
		}
		if(DataPort.user.GetUser().spar < int.Parse(costSpar)) {
			DataPort.tip.ViewSys(Language.Get(23027));
			return ;
		}
		// type 1 marks the spar offering; OnClickGold sends the same request with type 2.
		JsonData jd = new JsonData();
		jd["manito"] = uData.uid;
		jd["pos"] = rank;
		jd["type"] = 1;
		jd["gid"] = DataPort.guild.userGuild.id;
		SocketController.api("Guild_manito.manitoGod", jd, OnRoleCallback);
	}

	public void OnClickGold() {
		if(DataPort.manito.userData.num >= Manito_controller.Instance.playNum) {
			DataPort.tip.ViewSys(Language.Get(23026));
			return ;
		}
		if(DataPort.user.GetUser().gold < int.Parse(costGold)) {
			DataPort.tip.ViewSys(Language.Get(23025));
			return ;
		}
		JsonData jd = new JsonData();
		jd["manito"] = uData.uid;
		jd["pos"] = rank;
		jd["type"] = 2;
		jd["gid"] = DataPort.guild.userGuild.id;
		SocketController.api("Guild_manito.manitoGod", jd, OnRoleCallback);
	}


	void OnRoleCallback(JsonData obj) {
		string award = string.Empty;
		bool isLucky = false;
		bool isFirst = false;
		//获取奖励
		if(((IDictionary)obj).Contains("award"))
		{
			award = obj["award"].ToString();
		}
		if(((IDictionary)obj).Contains("islucky")) {
			isLucky = (int.Parse(obj["islucky"].ToString()) == 1) ? true : false;
		}
		if(((IDictionary)obj).Contains("isfirst")) {
			isFirst = (int.Parse(obj["isfirst"].ToString()) == 1) ? true : false;
			// first_manito is updated whenever "isfirst" is present, even when its value is 0.
			Manito_controller.Instance.first_manito = DataPort.manito.userData;
		}
		// The panel closes first, then the main view refreshes, then the effects play for this
		// rank.
		closeInfo();
		Manito_controller.Instance.updateUI();
		Manito_controller.Instance.SetRoleEffects(rank, isLucky, award, isFirst);
	}

	public void OnClickClose() {
		closeInfo();
	}

	private void closeInfo() {
		// Hides the shared info panel through Manito_controller and restores the status and role
		// views hidden while it was open.
		Manito_controller.Instance.info.gameObject.SetActive(false);
		Manito_controller.Instance.SetStatusActive(true);
		Manito_controller.Instance.SetRoleActive(true);

		// Called directly to clear uData, so the panel holds no player until setData runs again.
		OnDestroy();
	}

	void OnDestroy() {
		uData = null;
	}
}
