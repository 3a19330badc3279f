/*
 * One row of the buy-back list: shows a past day's offer with title, cost, currency icon, purchase
 * count and award icons, and sends a buy request on click. setData can arrive before Start, so
 * isAwake holds the refresh back until Start, which then draws whatever VO was last set. The cost
 * worked out while drawing is the one OnClick checks against the player's gold or spar.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MissionCellBuyBack : MonoBehaviour {

	/// CELL 数据

	[SerializeField]
	private Text txt_title;

	[SerializeField]
	private Button btnGet;

	[SerializeField]
	private Text txt_spr;

	[SerializeField]
	private Image icoMonsy;

	[SerializeField]
	private Image isGetIcon;

	[SerializeField]
	private Transform awardParent;

	[SerializeField]
	private RectTransform awardCell;

	private User_buyback VO;

	[SerializeField]
	private Text txtNum;

	private int currTime;

	private int moneyCost;

	/// <summary>
	/// True until Start runs; while true, setData only stores the row.
	/// </summary>
	bool isAwake=true;

	void Awake()
	{

	}

	void Start()
	{
		isAwake = false;
		updataUI ();
	}

	public void setData(User_buyback _data)
	{
		VO = _data;

		if (!isAwake) {
			updataUI();
		}
	}

	void updataUI()
	{
		if (VO == null) {
			return;
		} 

		if (VO.baseData () == null) {
			return;
		}

		txt_title.text = Language.Get(11030, new string[]{ VO.Days ().ToString (), VO.baseData ().content });
		if (VO.baseData ().type == 104) {//免费英雄
			// For type 104 the price is looked up in base_cost_get by max - num + 1, e.g. max 3
			// and num 2 look up num=2; without a matching row the base money is used.
			int _num = VO.max-VO.num+1;
			Base_cost_get _bcg = Singleton.Instance.DBH.SelectFirstDB<Base_cost_get>("base_cost_get","type=1 and num="+_num,string.Empty);
			if(_bcg != null)
			{
				moneyCost = _bcg.cost;
			}else{
				moneyCost = VO.baseData ().money;
			}
		} else {					
			moneyCost = VO.baseData ().money;
		}


		txt_spr.text = moneyCost.ToString ();
		txtNum.text = Language.Get(11058) + ":" + VO.num  + "/" + VO.max ;
		// The currency icon key is the part of cost before the first colon.
		icoMonsy.sprite = DataPort.func.MoneyIcon (VO.baseData ().cost.ToArray (':') [0]);

		isGetIcon.gameObject.SetActive (VO.isGet);
		btnGet.gameObject.SetActive (!VO.isGet);

		// Old award icons are destroyed first, since the cell can be reused for another row.
		for (int i = 0; i < awardParent.childCount; i++) {
			Destroy(awardParent.GetChild(i).gameObject); 
		}
		string[] awardData = VO.baseData().award.ToArray (',');
		for (int i = 0, len = awardData.Length; i < len; i++)
		{
			string award = string.Empty;
			string[] awardstr = awardData[i].ToArray(':');
			
			// Each award is rebuilt as the part before the first colon plus the count after it,
			// parsed as an int.
			award = awardstr [0] + ":" + int.Parse( awardstr [1]); 
			
			RectTransform tr = Instantiate(awardCell);
			tr.gameObject.SetActive(true);
			
			tr.GetComponent<MissionAwardCellViewPresenter>().init(award, awardParent); 
		}
	}

	public void OnClick()
	{
		// Too little gold or spar opens a prompt leading to the gold or charge screen instead of
		// sending the request.
		if (VO.baseData().moneyType == "gold" && DataPort.user.data.gold < moneyCost)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(7), Language.Get(4), delegate()
            {
                MainController.OpenUI("GoldPointing");
            }, null);
            return;
        }
		
		if (VO.baseData().moneyType == "spar" && DataPort.user.data.spar < moneyCost) 
		{
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), delegate() {
				MainController.OpenUI("Charge");
			}, null);
			return;
		}
		
		// A second click within the same server second is ignored, so rapid taps send one request.
		if(Singleton.Instance.curServerTime - currTime < 1){
			return;
		}
		
		currTime = Singleton.Instance.curServerTime;
		
		JsonData send = new JsonData();
		send["id"] = VO.id;
		
		// Any awards in the reply are shown in the award popup.
		SocketController.api("BuyBack.update_buyback", send, (JsonData _data) => {
			if(_data.Keys.Contains ("addWards"))
			{
				DataPort.tip.ViewAwardList(_data["addWards"].ToString());
			}
		});
	}

	void OnDestroy()
	{

	}
}
