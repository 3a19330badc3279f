/*
 * Drives a card-draw screen. Start fills the preview box from pokedex rows, reads the per-draw
 * costs from init data and wires both button controllers to the click handlers. Each click handler
 * ignores repeat clicks within the same server second, checks the user's love or spar balance and
 * sends "Box.pokedexCard" with type and ten flags. The reply's allAward and sameAward strings go
 * to OpenAwardAnimation. Fewer than ten awards play as one reveal; ten or more chain one reveal
 * per award, then run a sell-off step for entries whose sameAward is not "0", then open the
 * ten-result panel. Between callbacks that chain is carried by awardArr, sameAwardArr, leastNum,
 * listTenAward, listTenSameAward and leastConvert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class CardDrawController : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened controller
	/// or is null after destruction.
	/// </summary>
	public static CardDrawController Instance;
	[SerializeField] private Button btn_frined;
	[SerializeField] private Button btn_spar;
	[SerializeField] private Text txt_friend;
	[SerializeField] private Text txt_spar;
	[SerializeField] private Text txt_spar_one;
	[SerializeField] private Text txt_spar_ten;
	[SerializeField] private CardDrawAnimationController prefAnimation;
	[SerializeField] private CardDrawAnimationController animationController;
    [SerializeField] private GameObject contentContainer;
	[SerializeField] private CardDrawBoxController cdbc;
	[SerializeField] private CardDrawSellOffController prefSellOff;
	[SerializeField] private CardDrawSellOffController sellOffAnimationController;
	[SerializeField] private GameObject prefCardDrawTen;
	[SerializeField] private CardDrawTenGetController tenController;
	[SerializeField] private CardDrawButtonController buttonLove;
	[SerializeField] private CardDrawButtonController buttonSpar;
	[SerializeField] private GameObject[] objOneStatus;
	[SerializeField] private Text txt_freeOneTime;

	/// <summary>
	/// Love price of one draw; the ten love draw checks ten times this value.
	/// </summary>
	private int costFriend;
	private int oneTimeSpar;
	private int tenTimeSpar;
	/// <summary>
	/// Number of reveals still to play in a chained sequence; it starts at awardArr.Length.
	/// </summary>
	private int leastNum;
	private string[] awardArr;
	private string[] sameAwardArr;
	/// <summary>
	/// Number of sell-off animations still to play, counted down by OnConvertTenAnimationCompleted.
	/// </summary>
	private int leastConvert;

	/// <summary>
	/// Parallel lists built by BeforeOpenTenConvert: the same index pairs an award with its non-"0"
	/// sameAward entry.
	/// </summary>
	private List<string> listTenAward = new List<string>();
	private List<string> listTenSameAward = new List<string>();
	/// <summary>
	/// Server second of the last accepted draw click, shared by all four draw handlers, so one
	/// click in any of them blocks the others for that second.
	/// </summary>
	private int currTime;

	void Awake()
	{
		Instance = this;
	}

    void OnEnable()
    {
        // Runs SetFreeText at once and then every second while enabled, so the free-draw countdown
        // ticks; OnDisable cancels it.
        InvokeRepeating("SetFreeText", 0, 1);
    }

    void OnDisable()
    {
        CancelInvoke("SetFreeText");
    }

    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("card/draw");
    }

    void Start () {
		// Only rows with pitNum or lastNum above zero are used, and their award strings are joined
		// with commas.
		List<Base_box_pokedex> lsPokedexEntity = Singleton.Instance.DBH.SelectDB<Base_box_pokedex>("base_box_pokedex", "pitNum>0 OR lastNum>0");
		string award = string.Empty;
		foreach( Base_box_pokedex entity in lsPokedexEntity )
		{
			award += entity.award + ",";
		}

		// Drops the trailing comma; with no rows the string stays empty.
		if (award.Length > 0)
			award = award.Substring(0, award.Length - 1);

		SetCommonCell(award);

		// The init value is split on ':' and its second part is parsed, so a value shaped like
		// "a:100" gives 100; a value with fewer than two parts or a non-numeric second part throws
		// here.
		costFriend = int.Parse(DataPort.BaseInit.pokeLove.ToArray(':', true, true)[1]);
		txt_friend.text = costFriend.ToString("N0");

		oneTimeSpar = int.Parse(DataPort.BaseInit.pokeSpar.ToArray(':', true, true)[1]);
		tenTimeSpar = int.Parse(DataPort.BaseInit.pokeSparTen.ToArray(':', true, true)[1]);

		txt_spar_one.text = oneTimeSpar.ToString("N0");
		txt_spar_ten.text = tenTimeSpar.ToString("N0");

		// The button controllers call back with 0 for a single draw and 1 for a ten draw.
		buttonLove.OnClickButton = OnClickBtnFriend;
		buttonSpar.OnClickButton = OnClickBtnSpar;
	}

	public void OnClickBtnSpar(int value)
	{
		// Values other than 0 and 1 are ignored.
		switch(value)
		{
		case 0:
			OnClickBtnSparOne();
			break;
		case 1:
			OnClickBtnSparTen();
			break;
		}
	}

	public void OnClickBtnFriend(int value)
	{
		switch(value)
		{
		case 0:
			OnClickBtnFriendOne();
			break;
		case 1:
			OnClickBtnFriendTen();
			break;
		}
	}

	private void OnClickBtnSparTen()
	{
		// A click in the same server second as the previous accepted one returns at once; currTime
		// starts at 0.
		if (Singleton.Instance.curServerTime - currTime < 1)
			return;
		currTime = Singleton.Instance.curServerTime;

		// Only the local balance is checked against the ten-draw price before the request is sent.
		if (DataPort.user.GetUser().spar >= tenTimeSpar)
		{
			JsonData jdata = new JsonData();
			jdata["type"] = 1;
			jdata["ten"] = 1;

			SocketController.api("Box.pokedexCard", jdata, (d) => {
				Debug.Log(JsonMapper.ToJson(d));

				// Hides an open ten-result panel so the new results replay from the start.
				if (tenController != null)
					tenController.gameObject.SetActive(false);

				// Extra awards from the reply are shown as a list tip before the reveal begins.
				if (d.Contains("awards_extra"))
					DataPort.tip.ViewAwardList((string)d["awards_extra"]);

				OpenAwardAnimationFromJson(d);
			});
		}
		else
		{
			// Not enough spar: the prompt's confirm action hides the reveal and ten panels, shows
			// the main content again and opens the Charge UI.
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
				if (animationController != null)
					animationController.gameObject.SetActive(false);

				if (tenController != null)
					tenController.gameObject.SetActive(false);

				contentContainer.SetActive(true);

				MainController.OpenUI("Charge");
			});
		}
	}

	private void OnClickBtnFriendTen()
	{
		if (Singleton.Instance.curServerTime - currTime < 1)
			return;
		currTime = Singleton.Instance.curServerTime;

		if (DataPort.user.GetUser().love >= costFriend * 10)
		{
			JsonData jdata = new JsonData();
			jdata["type"] = 0;
			jdata["ten"] = 1;

			SocketController.api("Box.pokedexCard", jdata, (d) => {
				Debug.Log(JsonMapper.ToJson(d));

				if (d.Contains("awards_extra"))
					DataPort.tip.ViewAwardList((string)d["awards_extra"]);

				OpenAwardAnimationFromJson(d);
                // Of the four draw handlers, only the ten love draw refreshes the "card/draw" red
                // message.
                UpdateRedMessage();
			});
		}
		else
		{
			DataPort.tip.ViewSys(Language.Get(20004));
		}
	}
		
	protected void BaseDataInit()
	{

	}

	private void SetCommonCell(string award)
	{
		// Each comma-separated entry becomes one item in the box view, which is then reset and
		// played.
		string[] items = award.ToArray(',');
		CardDrawBoxVo vo = new CardDrawBoxVo ();
		for (int i = 0; i < items.Length; i++)
			vo.dataList.Add (items [i]);

		cdbc.SetData (vo);
		cdbc.Reset ();
		cdbc.Play ();
	}

	public void OnClickBtnFriendOne()
	{
		if (Singleton.Instance.curServerTime - currTime < 1)
			return;
		currTime = Singleton.Instance.curServerTime;

		if (DataPort.user.GetUser().love >= costFriend)
		{
			JsonData jdata = new JsonData();
			jdata["type"] = 0;

			SocketController.api("Box.pokedexCard", jdata, (d) => {
				Debug.Log(JsonMapper.ToJson(d));

				if (d.Contains("awards_extra"))
					DataPort.tip.ViewAwardList((string)d["awards_extra"]);

				OpenAwardAnimationFromJson(d);
			});
		}
		else
		{
            DataPort.tip.ViewSys(Language.Get(20004));
		}
	}

	private void OpenAwardAnimationFromJson(JsonData jdata)
	{
		// Both reply fields are cast to strings, so the reply must carry allAward and sameAward.
		OpenAwardAnimation((string)jdata["allAward"], (string)jdata["sameAward"]);
	}

	private void OpenAwardAnimation(string award, string sameAward)
	{
		// Main content stays hidden during the animations; OnAniCClickBack, the ten panel's
		// OnUIClose and the sell-off close handler show it again.
		contentContainer.SetActive(false);

		awardArr = award.ToArray(',');
		leastNum = awardArr.Length;

		// Created once on canvasMain and reused; its click callbacks are wired only here, on
		// creation.
		if (animationController == null) {
			animationController = Instantiate (prefAnimation);
			animationController.transform.SetParent (UIController.instance.canvasMain.transform, false);
			animationController.OnClickSingleFunc = OnclickSingle;
            animationController.OnClickBack = OnAniCClickBack;
		}

		// sameAwardArr is only parsed on this branch, and later steps index it at the same
		// positions as awardArr.
		if (awardArr.Length >= 10) {
			sameAwardArr = sameAward.ToArray (',');

			// Skipping hides the reveal and jumps straight to the sell-off stage.
			animationController.AnimationSkip = (d, sa) => {
				animationController.gameObject.SetActive (false);
				BeforeOpenTenConvert ();
			};
			animationController.gameObject.SetActive (true);
			// When the first sameAward is "0" the award is passed first; otherwise the sameAward
			// entry goes first and the award second.
			if (sameAwardArr [0] == "0")
				animationController.Play (awardArr [0], sameAwardArr [0], OnAnimationTenCompleted, 0);
			else
				animationController.Play (sameAwardArr [0], awardArr [0], OnAnimationTenCompleted, 0);
		} else {
			// A short result plays as one reveal with the full strings, no completion callback and
			// mode 1.
			animationController.gameObject.SetActive (true);
			animationController.Play (award, sameAward, null, 1);
		}
	}

    private void OnAniCClickBack()
    {
        contentContainer.SetActive(true);
    }

	private void OnclickSingle()
	{
		// The single reveal's click runs another one-spar draw through the normal checks.
		OnClickBtnSpar (0);
	}

	private void OnAnimationTenCompleted(string v1, string v2, string v3)
	{
		// With ten awards leastNum goes 10 to 9 after the first reveal, so the next index is 10 -
		// 9 = 1; after the tenth it reaches 0 and the sell-off stage starts.
		leastNum--;

		if (leastNum > 0)
		{
			// The reveal object is switched off and on again before the next Play.
			animationController.gameObject.SetActive (false);
			animationController.gameObject.SetActive (true);
			string awards = awardArr [awardArr.Length - leastNum];
			// sameAwardArr is indexed from its own length, so the pairing holds only while both
			// arrays have equal length.
			string sa = sameAwardArr [sameAwardArr.Length - leastNum];
			if (sa == "0")
				animationController.Play (awards, sa, OnAnimationTenCompleted, 0);
			else
				animationController.Play (sa, awards, OnAnimationTenCompleted, 0);
		}
		else
		{
			BeforeOpenTenConvert();
		}
	}

	private void BeforeOpenTenConvert()
	{
		animationController.gameObject.SetActive (false);
		listTenAward.Clear();
		listTenSameAward.Clear();
		// For sameAwardArr "0,x,0" only index 1 is kept, giving one pair.
		for (int i = 0; i < awardArr.Length; i++) {
			string sa = sameAwardArr [i];
			if (sa != "0") {
				listTenAward.Add (awardArr [i]);
				listTenSameAward.Add (sa);
			}
		}
		leastConvert = listTenAward.Count;

		// If nothing needs selling off, the ten panel opens directly.
		if (leastConvert > 0)
			OpenAwardConvertTen();
		else
			OnAnimationSkipTen(awardArr.ToString(","), sameAwardArr.ToString(","));
	}

	private void OpenAwardConvertTen()
	{
		if (animationController != null)
			animationController.gameObject.SetActive (false);
		
		// Created once on canvasFront and shared with OpenAwardsUI.
		if (sellOffAnimationController == null) {
			sellOffAnimationController = Instantiate (prefSellOff);
			sellOffAnimationController.transform.SetParent (UIController.instance.canvasFront.transform, false);
		}

		sellOffAnimationController.gameObject.SetActive (true);
		CardDrawSellOffVo vo = new CardDrawSellOffVo ();
		vo.award = listTenSameAward[0];
		vo.convert2Award = listTenAward[0];

		// Close and skip both abandon any remaining sell-off animations and open the ten panel.
		sellOffAnimationController.OnClickClose = () => {
			sellOffAnimationController.gameObject.SetActive (false);
			OnAnimationSkipTen(awardArr.ToString(","), sameAwardArr.ToString(","));
		};

		sellOffAnimationController.OnClickSkip = () => {
			sellOffAnimationController.gameObject.SetActive (false);
			OnAnimationSkipTen(awardArr.ToString(","), sameAwardArr.ToString(","));
		};

		sellOffAnimationController.SetData (vo);

		CardDrawSellOffPlayData data = new CardDrawSellOffPlayData ();
		// A single pair shows the back button and plays without a completion callback; several
		// pairs show skip and chain through OnConvertTenAnimationCompleted.
		if (listTenAward.Count == 1) {
			data.isShowBack = true;
			data.isShowSkip = false;
			sellOffAnimationController.Play (data);
		} else {
			data.isShowSkip = true;
			data.isShowBack = false;
			sellOffAnimationController.Play (data, OnConvertTenAnimationCompleted);
		}
	}

	private void OnConvertTenAnimationCompleted()
	{
		// With three pairs leastConvert goes 3 to 2, so index 1 plays next; at index 2, which is
		// Count - 1, the last one shows back and plays with no callback.
		leastConvert--;
		if (leastConvert > 0) {
			CardDrawSellOffPlayData content = new CardDrawSellOffPlayData ();
			sellOffAnimationController.gameObject.SetActive (false);
			sellOffAnimationController.gameObject.SetActive (true);

			CardDrawSellOffVo vo = new CardDrawSellOffVo ();
			vo.award = listTenSameAward [listTenAward.Count - leastConvert];
			vo.convert2Award = listTenAward [listTenAward.Count - leastConvert];

			sellOffAnimationController.SetData (vo);

			if (listTenAward.Count - leastConvert == listTenAward.Count - 1) {
				content.isShowBack = true;
				sellOffAnimationController.Play (content);
			} else {
				content.isShowBack = false;
				sellOffAnimationController.Play (content, OnConvertTenAnimationCompleted);
			}
		}
		else 
		{
			sellOffAnimationController.gameObject.SetActive (false);
			OnAnimationSkipTen(awardArr.ToString(","), sameAwardArr.ToString(","));
		}
	}

	private void OnAnimationSkipTen(string award, string sameAward)
	{
		// The ten panel is created once on canvasFront; closing it restores the main content and
		// its again button runs another ten spar draw.
		if (tenController == null) {
			Debug.Log ("here");
			GameObject o = Instantiate (prefCardDrawTen);
			tenController = o.GetComponent<CardDrawTenGetController> ();
			tenController.OnUIClose = () => {
				contentContainer.SetActive (true);
			};
			tenController.rectTransform ().SetParent (UIController.instance.canvasFront.transform, false);

			tenController.OnClickTenAgain = () => {
				OnClickBtnSpar(1);
			};
		}
		tenController.gameObject.SetActive (true);

		// One cell entry per award, with sameAwards read at the same index.
		string[] sameAwards = sameAward.ToArray (',');
		string[] awards = award.ToArray (',');
		List<CardDrawTenCellVo> list = new List<CardDrawTenCellVo> ();
		for (int i = 0; i < awards.Length; i++) {
			CardDrawTenCellVo vo = new CardDrawTenCellVo ();
			vo.awards = awards [i];
			vo.sameAward = sameAwards [i];
			list.Add (vo);
		}

		tenController.Data = list;
	}

	private void OnAnimationCompleted(string v1, string v2, string v3)
	{
		OpenAwardsUI (v2, v3);
	}

	/// <summary>
	/// With no sameAward, or a "0", the reveal closes and an info tip opens; an award whose prefix
	/// before '_' is "ds" or "r" opens the TipDrawInfo view with the value as "data", and any other
	/// value a generic data tip.
	/// </summary>
	private void OpenAwardsUI(string value, string sameAwards = null)
	{
		if (sameAwards == null || sameAwards == "0") {
			if (animationController != null)
				animationController.gameObject.SetActive (false);
			contentContainer.SetActive (true);

			IDictionary param = new Dictionary<string, object> ();
			param ["data"] = value;
			
			CommonCellData content = new CommonCellData(value, 0);

			if (value.IndexOf ("_") != -1) {
				string[] tmp = value.ToArray ('_');
				switch (tmp [0]) {
				case "ds":
				case "r":
					UIViewSwitcher.LoadToState (UIController.instance.canvasFront.transform, "TipDrawInfo", ViewState.Show, param, true, false, false, (o) => {});
					break;
				default:
					DataPort.tip.ViewData (content.originData);
					break;
				}
			} else {
				DataPort.tip.ViewData (content.originData);
			}
		}
		else 
		{
			if (animationController != null)
				animationController.gameObject.SetActive (false);
			
			if (sellOffAnimationController == null) {
				sellOffAnimationController = Instantiate (prefSellOff);
				sellOffAnimationController.transform.SetParent (UIController.instance.canvasFront.transform, false);
			}

			sellOffAnimationController.gameObject.SetActive (true);
			CardDrawSellOffVo vo = new CardDrawSellOffVo ();
			// On this branch sameAwards is never "0", so for value "a" and sameAwards "b" the
			// sell-off shows award "b" and convert2Award "a".
			vo.award = sameAwards == "0"?value:sameAwards;
			vo.convert2Award = sameAwards == "0"?sameAwards:value;
			sellOffAnimationController.OnClickClose = () => {
				sellOffAnimationController.gameObject.SetActive(false);
				if (animationController != null)
					animationController.gameObject.SetActive (false);
				contentContainer.SetActive (true);
			};
			sellOffAnimationController.SetData (vo);
			sellOffAnimationController.Play();
		}
	}

	public void OnClickBtnSparOne()
	{
		if (Singleton.Instance.curServerTime - currTime < 1)
			return;
		currTime = Singleton.Instance.curServerTime;

		// A pokedexET of zero or less means the free draw is available, so the spar check is
		// skipped.
		if (DataPort.box.userBoxData.pokedexET <= 0)
		{
			CallForOneTime ();
			return;
		}

		if (DataPort.user.GetUser().spar >= oneTimeSpar)
		{
			CallForOneTime();
		}
		else
		{
			DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
				if (animationController != null)
					animationController.gameObject.SetActive(false);
				contentContainer.SetActive(true);

				MainController.OpenUI("Charge");
			});
		}
	}

	void CallForOneTime()
	{
		JsonData jdata = new JsonData();
		// Same request as the ten spar draw but without the ten flag.
		jdata["type"] = 1;

		SocketController.api("Box.pokedexCard", jdata, (d) => {
			if (d.Contains("awards_extra"))
				DataPort.tip.ViewAwardList((string)d["awards_extra"]);
			OpenAwardAnimationFromJson(d);
		});
	}

    void SetFreeText()
    {
        User_box data = DataPort.box.userBoxData;
        // Before box data exists the status objects are left unchanged.
        if (data == null)
            return;
        // objOneStatus needs two entries: index 0 for the free state, index 1 for the countdown,
        // whose text is pokedexET formatted into Language text 20003.
        if (data.pokedexET <= 0)
        {
            objOneStatus[0].SetActive(true);
            objOneStatus[1].SetActive(false);
        }
        else
        {
            objOneStatus[0].SetActive(false);
            objOneStatus[1].SetActive(true);
            txt_freeOneTime.text = Language.Get(20003, new string[] { Func.dateFormat("xx:xx:xx", DataPort.box.userBoxData.pokedexET) });
        }
    }

    void OnDestroy()
    {
        // The lazily created panels are parented to UIController canvases rather than under this
        // object, so they must be destroyed explicitly.
        if(animationController != null)
        {
            Destroy(animationController.gameObject);
        }
        if (sellOffAnimationController != null)
        {
            Destroy(sellOffAnimationController.gameObject);
        }

        listTenAward.Clear();
        listTenSameAward.Clear();

        Instance = null;

		if (tenController != null)
			Destroy (tenController.gameObject);
    }
}
