/*
 * Shows the purchase tip for a ride: its stats at level 1, four bars comparing them with the stats
 * at the ride's top level, its skill and its price. Buying first checks the price against the
 * user's spar. If there is enough, it sends Ride.Buy and, on reply, calls the VO's OnSucceed and
 * closes the tip. If the cost is too high, OnCostNotEnough runs instead, or a system message is
 * shown when no handler is set.
 */
using System;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipRideBuyController : UIViewController<BuyRideVo>
{
	[SerializeField]
	Text txtSkillInfo;
	[SerializeField]
	Slider[] slidProperty;
	[SerializeField]
	Text[] txtProperty;
	[SerializeField]
	Text txtSpar;
	[SerializeField]
	HeroSkillIcon skillIcon;
	[SerializeField]
	RideInfo rideInfo;

	Base_ride curBaseRide;

	public override void UpdateUI()
	{
		base.UpdateUI();

		User_skill userSkill = null;
		User_ride curRide = DataPort.ride.GetUserRideId(Data.ride.id);

		User_ride ride = (curRide != null && curRide.lv > 0) ? curRide : null;
		rideInfo.Data = Data.ride;


		// A temporary level-1 record of this ride supplies the stats shown; its copy at lvMax
		// supplies the bar maxima.
		User_ride userRide_1 = new User_ride();
		userRide_1.rid = Data.ride.id;
		userRide_1.lv = 1;
		Property cur = userRide_1.Property;
		UpdateUITextProperty(cur);


		User_ride userRide_max = userRide_1.Copy();
		userRide_max.lv = Data.ride.lvMax;
		Property max = userRide_max.Property;
		UpdateUISliderProperty(0, cur, max);

		// Bars 4 to 7 are set to zero; only the first four carry values.
		for (int i = 4; i < 8; i++)
		{
			slidProperty[i].value = 0f;
		}

		userSkill = new User_skill(1, DataPort.user.data.roleId, Data.ride.skillId, 5);

		curBaseRide = Data.ride;
		skillIcon.UserSkill = userSkill;
		skillIcon.onPointerDownIcon = onPointerClickDownSkillIcon;
		skillIcon.onPointerUpIcon = onPointerClickUpSkillIcon;

		txtSkillInfo.text = userSkill.Info;

		// The price is a comma-separated list of type:amount pairs, and only the first amount is
		// shown, so "spar:500" shows 500.
		txtSpar.text = Func.NumbStr2String(Data.ride.price.ToArray(',')[0].ToArray(':')[1]);
	}



	private void onPointerClickDownSkillIcon(HeroSkillIcon sIcon)
	{
		User_skill userSkill = sIcon.UserSkill;
		String skillInfo = userSkill.Info;

		Vector3 pos = new Vector3(sIcon.transform.position.x, sIcon.transform.position.y, sIcon.transform.position.z);

		// The brief tip is placed at the icon's position and hidden again when the press ends.
		TipBriefVO vo = new TipBriefVO(userSkill.BSkill.name, skillInfo, pos);
		DataPort.tip.ViewBriefShow(vo);
	}

	private void onPointerClickUpSkillIcon(HeroSkillIcon sIcon)
	{
		DataPort.tip.ViewBriefHide();
	}

	private void OnHideSkillComCellTip()
	{
		DataPort.tip.ViewBriefHide();
	}

	private void UpdateUITextProperty(Property prop)
	{
		txtProperty[0].text = Property.GetFieldName(PropertyField.Hp);
		txtProperty[1].text = Property.GetFieldName(PropertyField.Attack);
		txtProperty[2].text = Property.GetFieldName(PropertyField.PDef);
		txtProperty[3].text = Property.GetFieldName(PropertyField.MDef);


		// N0 formats the value with group separators and no decimals.
		txtProperty[4].text = prop.hp.ToString("N0");
		txtProperty[5].text = prop.attack.ToString("N0");
		txtProperty[6].text = prop.pDef.ToString("N0");
		txtProperty[7].text = prop.mDef.ToString("N0");
	}

	private void UpdateUISliderProperty(int idx, Property cur, Property max)
	{
		// Each bar is the current value over the max, or 0 when the max is 0: hp 100 at level 1
		// and 1000 at the top gives 0.1.
		slidProperty[idx].value = (max.hp == 0f) ? 0f : cur.hp / max.hp;
		slidProperty[idx + 1].value = (max.attack == 0f) ? 0f : cur.attack / max.attack;
		slidProperty[idx + 2].value = (max.pDef == 0f) ? 0f : cur.pDef / max.pDef;
		slidProperty[idx + 3].value = (max.mDef == 0f) ? 0f : cur.mDef / max.mDef;
	}

	void OnDestroy()
	{
		Data.OnSucceed = null;
		Data.OnCostNotEnough = null;
	}
	public void OnClickBtnBuyRide()
	{
		// 购买坐骑
		if (IsCostEnough())
		{
			JsonData sd = new JsonData();
			sd["rid"] = Data.ride.id;
			SocketController.api("Ride.Buy", sd, (JsonData d) =>
			{
				if (Data.OnSucceed != null)
				{
					Data.OnSucceed(Data.ride);
				}
				MainController.CloseUI("TipRideBuy");
			});
		}
		else
		{
			if (Data.OnCostNotEnough != null)
			{
				Data.OnCostNotEnough(Data.ride);
			}
			else
			{
				DataPort.tip.ViewSys(Language.Get(30059));
			}
			MainController.CloseUI("TipRideBuy");
		}

		
	}

	bool IsCostEnough()
	{
		bool enough = true;
		String[] priceArr = Data.ride.price.ToArray(',');
		for (int i = 0; i < priceArr.Length; i++)
		{
			String[] ss = priceArr[i].ToArray(':');
			// Only spar entries are checked against the user's spar, and other price types are
			// ignored. Any spar entry above the balance marks the cost as not enough.
			switch (ss[0])
			{
				case "spar":
					if (DataPort.user.GetUser().spar < int.Parse(ss[1]))
					{
						enough = false;
					}
					break;
			}
		}
		return enough;

	}

	

	public void OnClickBtnClose()
	{
		MainController.CloseUI("TipRideBuy");
	}
}

/// <summary>
/// Carries the ride on offer, plus the callbacks for a finished purchase and for too little spar.
/// </summary>
public class BuyRideVo
{
	public Base_ride ride;
	public Action<Base_ride> OnSucceed;
	public Action<Base_ride> OnCostNotEnough;
}
