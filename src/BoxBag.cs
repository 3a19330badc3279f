using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The player's card-draw data: the draw record of the normal (userBoxData) and the second
/// (…TW) draw screens, the heroes on show, and the draw-points shop.
/// </summary>
public class BoxBag
{
	~BoxBag()
	{
		onValueChangedPointTW = null;
		onValueChangedPointShopTW = null;
	}

	public Action<object> onValueChangedPointTW;
	public Action<object> onValueChangedPointShopTW;

	public User_box userBoxData;
	public User_box userBoxDataTW;
	public List<User_box_show> userBoxShowTWList = new List<User_box_show>();
	public User_box_points boxPointsTW;
	public User_box_points_shop boxPointsShopTW;

	public void Load(JsonData jsonData)
	{
		if (userBoxData == null)
		{
			userBoxData = new User_box(jsonData);
		}
		else
		{
			userBoxData.SetData(jsonData);
		}
	}

	public void LoadTW(JsonData jsonData)
	{
		if (userBoxDataTW == null)
		{
			userBoxDataTW = new User_box(jsonData);
		}
		else
		{
			userBoxDataTW.SetData(jsonData);
		}
	}

	public void LoadShowTW(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddShowTW(jsonData[i]);
			}
		}
		else
		{
			AddShowTW(jsonData);
		}
	}

	private void AddShowTW(JsonData jsonData)
	{
		int type = int.Parse(jsonData["type"].ToString());
		User_box_show show = userBoxShowTWList.Find(p => p.type == type);
		if (show == null)
		{
			userBoxShowTWList.Add(new User_box_show(jsonData));
		}
		else
		{
			show.SetData(jsonData);
		}
	}

	public void LoadPointsTW(JsonData jsonData)
	{
		if (boxPointsTW == null)
		{
			boxPointsTW = new User_box_points(jsonData);
		}
		else
		{
			boxPointsTW.SetData(jsonData);
		}
		if (onValueChangedPointTW != null) onValueChangedPointTW(boxPointsTW);
	}

	public void LoadPointsShopTW(JsonData jsonData)
	{
		if (boxPointsShopTW == null)
		{
			boxPointsShopTW = new User_box_points_shop(jsonData);
		}
		else
		{
			boxPointsShopTW.SetData(jsonData);
		}
		if (onValueChangedPointShopTW != null) onValueChangedPointShopTW(boxPointsShopTW);
	}

	/// <summary>
	/// Opens the buy dialog for a draw coupon (item id), priced by its shop row.
	/// </summary>
	public void ClickBuyPump(int itemId)
	{
		Base_item item = DataPort.item.ListBaseItem.Find(p => p.id == itemId);
		string award = "i_" + itemId;
		Base_shop shop = Singleton.Instance.DBH.SelectDB<Base_shop>("base_shop", string.Empty, string.Empty).Find(p => p.award == award);
		if (item == null || shop == null) return;
		TipBuyVo vo = new TipBuyVo();
		vo.baseId = shop.id;
		vo.name = item.name;
		vo.content = item.info;
		vo.currency = Currency.Spar;
		vo.originData = item;
		vo.price = shop.price;
		DataPort.tip.ViewBuy(vo);
	}
}
