/*
 * Holds shop entries for an exchange screen in two ways. Common entries are read from the local
 * base_shop table and cached per cell type. Silver, ladder, guild and point entries are fetched
 * from the server through Exchange.GetInitData and cached in lists. Server entries arrive as
 * '|'-separated records of comma-separated fields, which SetOnceItemData turns into
 * ExchangeItemData values. Because ExchangeItemData is a struct, a change such as marking an entry
 * bought is made on a copy and written back into its list. Refresh timers, counts and costs
 * returned by the server are kept in public fields per list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One shop entry. isBuy is used as a 0/1 flag, and needGroup is filled only by the ladder and
/// guild setters.
/// </summary>
public struct ExchangeItemData
{
	public int id;
	public string award;
	public string priceType;
	public int price;
	public int type;
	public int hot;
	public int needGroup;
	public int isBuy;

	/// <summary>
	/// Starts every field at zero or an empty string.
	/// </summary>
	public ExchangeItemData(int _id)
	{
		id = 0;
		award = string.Empty;
		priceType = string.Empty;
		price = 0;
		isBuy = 0;
		hot = 0;
		needGroup = 0;
		type = 0;
	}

	/// <summary>
	/// Leaves isBuy and needGroup untouched, so values from an earlier setter on the same value
	/// remain.
	/// </summary>
	public void SetCommon(int _id, string _award, string _priceType, int _price, int _hot, int _type)
	{
		id = _id;
		award = _award;
		priceType = _priceType;
		price = _price;
		hot = _hot;
		type = _type;
	}

	public void SetCommon(Base_shop _baseVo)
	{
		id = _baseVo.id;
		// ':1' is appended so award always has a ':' part. For a base award of d_105 the stored
		// value is d_105:1, and the lines below take 105 from between '_' and ':'.
		award = _baseVo.award + ":1";
		priceType = _baseVo.payType;
		price = _baseVo.price;
		hot = _baseVo.hot;
		type = _baseVo.type;
		// Only dress and ride entries get isBuy set from what the player already owns; other types
		// keep their current isBuy.
		if (type == (int)ExchangeCommonCellType.Dress)
		{
			isBuy = DataPort.dress.IsContainDressId(Convert.ToInt32((award.ToArray('_')[1].ToArray(':')[0]))) ? 1 : 0;
		}
		else if (_baseVo.type == (int)ExchangeCommonCellType.Ride)
		{
			isBuy = DataPort.ride.IsContainRideId(Convert.ToInt32((award.ToArray('_')[1].ToArray(':')[0]))) ? 1 : 0;
		}
	}

	/// <summary>
	/// This setter and the ladder and guild setters reset type to 0, so server entries carry no
	/// common cell type.
	/// </summary>
	public void SetSilver(int _id, string _award, string _priceType, int _price, int _isBuy)
	{
		id = _id;
		award = _award;
		priceType = _priceType;
		price = _price;
		isBuy = _isBuy;
		type = 0;
	}

	public void SetLadder(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup)
	{
		id = _id;
		award = _award;
		priceType = _priceType;
		price = _price;
		isBuy = _isBuy;
		needGroup = _needGroup;
		type = 0;
	}

	public void SetGuild(int _id, string _award, string _priceType, int _price, int _isBuy, int _needGroup)
	{
		id = _id;
		award = _award;
		priceType = _priceType;
		price = _price;
		isBuy = _isBuy;
		needGroup = _needGroup;
		type = 0;
	}

	/// <summary>
	/// Because this is a struct, calling this on a copy taken from a list does not change the list;
	/// Port_Exchange.AfterBuy writes its copy back instead.
	/// </summary>
	public void AfterBuy()
	{
		isBuy = 1;
	}
}

public class Port_Exchange : IPort
{

	#region event

	public Action onUpdateSilver;
	public Action onLadderSilver;

	#endregion

	/// <summary>
	/// Common entries are keyed by the int value of ExchangeCommonCellType. A key is filled once
	/// and then reused.
	/// </summary>
	Dictionary<int,List<ExchangeItemData>> CommonItems;
	/// <summary>
	/// The server-driven lists stay null until their first request, and null is what tells
	/// GetPagingItems to contact the server.
	/// </summary>
	List<ExchangeItemData> SilverItems;
	List<ExchangeItemData> LadderItems;
	List<ExchangeItemData> GuildItems;
	List<ExchangeItemData> PointItems;

	/// <summary>
	/// Time.realtimeSinceStartup recorded at the last server reply, used with the matching *Time
	/// seconds in isTimeToRefresh.
	/// </summary>
	public float SilverRefreshTime;
	public float LadderRefreshTime;
	public float GuildRefreshTime;
	public float PointRefreshTime;

	public int SilverRefreshNum;
	public int LadderRefreshNum;
	public int GuildRefreshNum;
	public int PointRefreshNum;

	/// <summary>
	/// Cost of a paid refresh, compared with the player's spar before a request with isRefresh "1".
	/// </summary>
	public int SilverRefreshMoney;
	public string SilverTimeString;
	public int SilverTime;
	public int LadderRefreshMoney;
	public string LadderTimeString;
	public int LadderTime;
	public int GuildRefreshMoney;
	public string GuildTimeString;
	public int GuildTime;
	public int PointRefreshMoney;
	public string PointTimeString;
	public int PointTime;
	bool _check;

	public Port_Exchange()
	{
	}
	~Port_Exchange()
	{
		onUpdateSilver = null;
		onLadderSilver = null;
	}

	/// <summary>
	/// Builds the list on the first call for a type and returns the cached list afterwards, so
	/// later changes to base_shop or to the main pet's career do not alter it.
	/// </summary>
	public List<ExchangeItemData> GetPagingCommonItems(ExchangeCommonCellType type)
	{
		int t = (int)type;
		if (CommonItems == null)
			CommonItems = new Dictionary<int, List<ExchangeItemData>>();
		if (CommonItems.ContainsKey(t) == false)
		{
			CommonItems[t] = new List<ExchangeItemData>();
			List<Base_shop> tempList = null;
			// Recommended is not matched against the type column; it selects rows with hot=1
			// across all types.
			if ((int)type == (int)ExchangeCommonCellType.Recommended)
			{
				tempList = Singleton.Instance.DBH.SelectDB<Base_shop>("base_shop", "hot=" + 1 + " and isShow=1", "id ASC");
			}
			else
			{
				tempList = Singleton.Instance.DBH.SelectDB<Base_shop>("base_shop", "type=" + t + " and isShow=1", "id ASC");
			}
			ExchangeItemData itemData;

			List<Base_dress> tempDressList = Singleton.Instance.DBH.SelectDB<Base_dress>("base_dress", string.Empty, string.Empty);
			User_pet curPet = DataPort.pet.GetRoleMain();
			for (int i = 0; i < tempList.Count; i++)
			{
				string[] tempArray = tempList[i].award.ToArray('_');
				// Dress awards are kept only when the dress matches the career of the main pet;
				// other awards are added unconditionally.
				if (tempArray[0] == "d")
				{
					for (int j = 0; j < tempDressList.Count; j++)
					{
						if (tempDressList[j].id.ToString() == tempArray[1] && tempDressList[j].career == curPet.BasePet.career)
						{
							itemData = new ExchangeItemData();
							itemData.SetCommon(tempList[i]);
							CommonItems[t].Add(itemData);
							// Ends the inner loop after the first match, so each shop row adds at
							// most one entry.
							j = tempDressList.Count;
						}
					}
				}
				else
				{
					itemData = new ExchangeItemData();
					itemData.SetCommon(tempList[i]);
					CommonItems[t].Add(itemData);
				}
			}
		}

		return CommonItems[t];
	}

	/// <summary>
	/// isRefresh "0" returns the cached list when one exists, "1" is a paid refresh checked against
	/// spar, and "2" forces a server request without that check.
	/// </summary>
	public void GetPagingSilverItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
	{
		GetPagingItems(ExchangeCellType.Silver, CB, isRefresh);
	}

	public void GetPagingLadderItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
	{
		GetPagingItems(ExchangeCellType.Ladder, CB, isRefresh);
	}

	public void GetPagingGuildItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
	{
		GetPagingItems(ExchangeCellType.Guild, CB, isRefresh);
	}

	public void GetPagingPointItems(Action<List<ExchangeItemData>> CB, string isRefresh = "0")
	{
		GetPagingItems(ExchangeCellType.Point, CB, isRefresh);
	}

	void GetPagingItems(ExchangeCellType _type, Action<List<ExchangeItemData>> _CB, string isRefresh = "0")
	{
		JsonData _d = new JsonData();
		int money = 0;
		bool isRequest = false;
		// Each branch creates its list on first use and marks that a request is needed. Point sets
		// no type field and leaves money at 0.
		if (_type == ExchangeCellType.Silver)
		{
			if (SilverItems == null)
			{
				isRequest = true;
				SilverItems = new List<ExchangeItemData>();
			}
			money = SilverRefreshMoney;
			_d["type"] = "silver";
		}
		else if (_type == ExchangeCellType.Ladder)
		{
			if (LadderItems == null)
			{
				isRequest = true;
				LadderItems = new List<ExchangeItemData>();
			}
			money = LadderRefreshMoney;
			_d["type"] = "ladder";
		}
		else if (_type == ExchangeCellType.Guild)
		{
			if (GuildItems == null)
			{
				isRequest = true;
				GuildItems = new List<ExchangeItemData>();
			}
			money = GuildRefreshMoney;
			_d["type"] = "guild";
		}
		else if (_type == ExchangeCellType.Point)
		{
			if (PointItems == null)
			{
				isRequest = true;
				PointItems = new List<ExchangeItemData>();
			}
		}

		// A paid refresh the player cannot afford stops here with only a log message, and the
		// callback is not called.
		if (isRefresh == "1" && DataPort.user.data.spar < money)
		{
			showTip("您的金钱不足！");
		}
		else
		{
			_d["refresh"] = isRefresh;
			if (isRequest || isRefresh == "1" || isRefresh == "2")
			{
				SocketController.api("Exchange.GetInitData", _d, (JsonData data) =>
				{
					// The server can also refuse for lack of spar; the callback is skipped then as
					// well.
					if (data.Keys.Contains("noSpar"))
					{
						showTip("您的金钱不足！");
						return;
					}
					// prices holds one record per entry, separated by '|'; SetOnceItemData reads
					// the fields of each record.
					string[] tempArray = data["prices"].ToString().ToArray('|');
				for (int i = 0; i < tempArray.Length; i++) {
					if (_type == ExchangeCellType.Silver)
					{
						if (isRefresh == "1" || isRefresh == "2")
						{
							// On refresh, an existing list is updated in place at index i, keeping
							// the positions that callers pass to AfterBuy. A list that is still
							// empty gets its entries appended instead.
							if (SilverItems.Count > 0)
							{
								SilverItems[i] = SetOnceItemData(_type, tempArray[i], SilverItems[i]);
								continue;
							}
						}
						SilverItems.Add(SetOnceItemData(_type, tempArray[i], new ExchangeItemData()));
					}
					else if (_type == ExchangeCellType.Ladder)
					{
						if (isRefresh == "1" || isRefresh == "2")
						{
							if (LadderItems.Count > 0)
							{
								LadderItems[i] = SetOnceItemData(_type, tempArray[i], LadderItems[i]);
								continue;
							}
						}
						LadderItems.Add(SetOnceItemData(_type, tempArray[i], new ExchangeItemData()));
					}
					else if (_type == ExchangeCellType.Guild)
					{
						if (isRefresh == "1" || isRefresh == "2")
						{
							if (GuildItems.Count > 0)
							{
								GuildItems[i] = SetOnceItemData(_type, tempArray[i], GuildItems[i]);
								continue;
							}
						}
						GuildItems.Add(SetOnceItemData(_type, tempArray[i], new ExchangeItemData()));
					}
					else if (_type == ExchangeCellType.Point)
					{
						if (isRefresh == "1" || isRefresh == "2")
						{
							if (PointItems.Count > 0)
							{
								PointItems[i] = SetOnceItemData(_type, tempArray[i], PointItems[i]);
								continue;
							}
						}
						PointItems.Add(SetOnceItemData(_type, tempArray[i], new ExchangeItemData()));
					}
				}
				if (_type == ExchangeCellType.Silver)
				{
					// Stores the reply time and refresh data before calling back, so
					// isTimeToRefresh and the refresh cost are current when the callback runs.
					SilverRefreshTime = Time.realtimeSinceStartup;
					SilverTimeString = (string)data["timeString"];
					SilverTime = (int)data["timeRefresh"];
					SilverRefreshMoney = (int)data["SilverRefreshMoney"];
					SilverRefreshNum = (int)data["silverRefreshCount"];
					_CB(SilverItems);
				}
				else if (_type == ExchangeCellType.Ladder)
				{
					LadderRefreshTime = Time.realtimeSinceStartup;
					LadderTimeString = (string)data["timeString"];
					LadderTime = (int)data["timeRefresh"];
					LadderRefreshMoney = (int)data["LadderRefreshMoney"];
					LadderRefreshNum = (int)data["ladderRefreshCount"];
					_CB(LadderItems);
				}
				else if (_type == ExchangeCellType.Guild)
				{
					GuildRefreshTime = Time.realtimeSinceStartup;
					GuildTimeString = (string)data["timeString"];
					GuildTime = (int)data["timeRefresh"];
					GuildRefreshMoney = (int)data["GuildRefreshMoney"];
					GuildRefreshNum = (int)data["guildRefreshCount"];
					_CB(GuildItems);
				}
				else if (_type == ExchangeCellType.Point)
				{
					PointRefreshTime = Time.realtimeSinceStartup;
					PointTimeString = (string)data["timeString"];
					PointTime = (int)data["timeRefresh"];
					PointRefreshMoney = (int)data["GuildRefreshMoney"];
					PointRefreshNum = (int)data["guildRefreshCount"];
					_CB(PointItems);
				}
			}, true);
		}
		else
		{
			// On the cached path for silver, ladder and guild, the list is passed back
			// synchronously without contacting the server.
			if (_type == ExchangeCellType.Silver){
				_CB(SilverItems);
			}
			else if (_type == ExchangeCellType.Ladder){
				_CB(LadderItems);
			}
			else if (_type == ExchangeCellType.Guild){
				_CB(GuildItems);
			}
		}
		}
	}

	/// <summary>
	/// Splits one record on ','. The fields are id, award, priceType, price, isBuy and, for ladder
	/// and guild, needGroup. For 7,a,b,100,0,2 a ladder entry gets id 7, price 100, isBuy 0 and
	/// needGroup 2. Other types return data unchanged.
	/// </summary>
	ExchangeItemData SetOnceItemData(ExchangeCellType type, string prices, ExchangeItemData data)
	{
		string[] priceData = prices.ToArray(',');
		if (type == ExchangeCellType.Silver)
		{
			data.SetSilver(int.Parse(priceData[0]), priceData[1], priceData[2], int.Parse(priceData[3]), int.Parse(priceData[4]));
		}
		else if (type == ExchangeCellType.Ladder)
		{
			data.SetLadder(int.Parse(priceData[0]), priceData[1], priceData[2], int.Parse(priceData[3]), int.Parse(priceData[4]), int.Parse(priceData[5]));
		}
		else if (type == ExchangeCellType.Guild)
		{
			data.SetGuild(int.Parse(priceData[0]), priceData[1], priceData[2], int.Parse(priceData[3]), int.Parse(priceData[4]), int.Parse(priceData[5]));
		}
		return data;
	}

	/// <summary>
	/// page is the ExchangeCommonCellType key used in GetPagingCommonItems, and index is the
	/// position in that list. Each branch copies the struct, changes it and stores it back, because
	/// a value-type list element cannot be edited in place.
	/// </summary>
	public void AfterBuy(ExchangeCellType type, int index, int page = 0){
		if (type == ExchangeCellType.Common){
			ExchangeItemData data = CommonItems[page][index];
			data.isBuy = 1;
			CommonItems[page][index] = data;
		}else if (type == ExchangeCellType.Silver){
			ExchangeItemData data = SilverItems[index];
			data.isBuy = 1;
			SilverItems[index] = data;
		}else if (type == ExchangeCellType.Ladder){
			ExchangeItemData data = LadderItems[index];
			data.isBuy = 1;
			LadderItems[index] = data;
		}else if (type == ExchangeCellType.Guild){
			ExchangeItemData data = GuildItems[index];
			data.isBuy = 1;
			GuildItems[index] = data;
		}
	}

	/// <summary>
	/// Returns true once the time since the last reply exceeds the server refresh interval. A reply
	/// at 120.5 with timeRefresh 3600 gives true after 3720.5. Types other than silver, ladder and
	/// guild return false.
	/// </summary>
	public bool isTimeToRefresh(ExchangeCellType type)
	{
		_check =  false;
		if (type == ExchangeCellType.Silver && Time.realtimeSinceStartup > (SilverRefreshTime + SilverTime)) {
			_check = true;
		}
		if (type == ExchangeCellType.Ladder && Time.realtimeSinceStartup > (LadderRefreshTime + LadderTime)) {
			_check = true;
		}
		if (type == ExchangeCellType.Guild && Time.realtimeSinceStartup > (GuildRefreshTime + GuildTime)) {
			_check = true;
		}

		return _check;
	}

	/// <summary>
	/// Only writes the message to the log.
	/// </summary>
	private void showTip(string info)
	{
		Debug.Log(info);
	}

	/// <summary>
	/// Clears event subscribers; the cached lists are kept.
	/// </summary>
	public void Destroy()
	{
		onUpdateSilver = null;
		onLadderSilver = null;
	}
}
