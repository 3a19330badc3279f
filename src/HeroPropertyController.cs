/*
 * Fills a hero detail panel with name, career, quality, current stats, grow-scaled base stats,
 * stars, level and card, and shows or hides buttons by role, position and init state. Buttons open
 * the exp, detail and reset views. The exp view and the reset request both refresh this panel and
 * the red markers on HeroUpgrade when they finish. The show and hide hooks keep the model off
 * during transitions.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;

public class HeroPropertyController : UIViewController<User_pet>
{
	[SerializeField]
	private HeroModel model;
	[SerializeField]
	private Text txtName;
	[SerializeField]
	private Text txtCareer;
	[SerializeField]
	private Text txtlv;
	[SerializeField]
	private Text[] txtProperty;
	[SerializeField]
	private Button btnUpgrade;

	[SerializeField]
	private HeroExpProg expProg;
	[SerializeField]
	private StarImage star;
	[SerializeField]
	private StarImage starBg;

	[SerializeField]
	private LanguageLabel txtInfo;
	[SerializeField]
	private GameObject btnDeformation;
	[SerializeField]
	private HeroCard heroCard;

	[SerializeField]
	private Button btnHeroReset;
    #region override方法

    public override void UpdateUI()
	{
		Base_pet pet = data.BasePet;

		txtName.text = LanguageKit.GetLabel(pet.name);
		// Career and quality are indices into Number2String lookup arrays.
		txtCareer.text = LanguageKit.GetLabel("职业") + ": " + LanguageKit.GetLabel(Number2String.CAREER[pet.career]) + "\n" +
			LanguageKit.GetLabel("品质") + ": " + LanguageKit.GetLabel(Number2String.QUALITY[pet.quality]);
		// Current stats are shown rounded to whole numbers.
		txtProperty[0].text = Property.GetFieldName(PropertyField.Hp) + ": " + data.Property.hp.ToString("f0") + "\n" +
			Property.GetFieldName(PropertyField.Attack) + ": " + data.Property.attack.ToString("f0") + "\n" +
			Property.GetFieldName(PropertyField.PDef) + ": " + data.Property.pDef.ToString("f0") + "\n" +
			Property.GetFieldName(PropertyField.MDef) + ": " + data.Property.mDef.ToString("f0");
		// The base Property is multiplied by phaseUp × growUp; for example 1.5 and 1.2 give 1.8.
		Property p = new Property(pet, true);
		Property p2 = p * (data.BGrow.phaseUp * data.BGrow.growUp);
		txtProperty[1].text = p2.hp.ToString("f2") + "\n" +
			p2.attack.ToString("f2") + "\n" +
			p2.pDef.ToString("f2") + "\n" +
			p2.mDef.ToString("f2");

		star.Grow = data.grow;

		// The background shows the highest star reachable in the current phase.
		starBg.Star = GetMaxStarByGrow(data.grow);

		// The level shown is capped at PET_LV_MAX.
		txtlv.text = data.lv <= GameConfig.PET_LV_MAX ? "L" + data.lv.ToString() : "L" + GameConfig.PET_LV_MAX.ToString();

		heroCard.UserPet = data;
		expProg.Data = data;
		btnUpgrade.gameObject.SetActive(!data.IsRole());

        //如果是玩家的主角角色，则不显示 变身按钮
		btnDeformation.gameObject.SetActive(!data.IsRole() && data.position > 0);

		txtInfo.text = pet.info;

        //如果该英雄位置大于0，那么不显示重置英雄按钮
		if (Data.position > 0)
		{
			btnHeroReset.gameObject.SetActive(false);
			return;
		}
		// With position 0, reset is offered only for non-role pets for which IsPetInit returns
		// false.
		if(!DataPort.pet.IsPetInit(Data))
		{
			if(data.IsRole())
			{
				btnHeroReset.gameObject.SetActive(false);
			}
			else
			{
				btnHeroReset.gameObject.SetActive(true);
			}
		}
		else
		{
			btnHeroReset.gameObject.SetActive(false);
		}

	}

	private int GetMaxStarByGrow(int grow)
	{
		// Finds the phase of the first row with this grow, collects every row of that phase, sorts
		// by star descending and returns the top. Example: rows with stars 1, 2 and 3 return 3.
		List<Base_grow> bg = DataPort.pet.ListBaseGrow.FindAll(d => d.grow == grow);

		bg = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == bg[0].phase);

		bg.Sort((d1, d2) => d2.star.CompareTo(d1.star));

		return bg[0].star;
	}
	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();

		// The model and card callback are only set up here, when no data was passed in.
		if (Data == null) {
			Data = (User_pet)UIViewPipeline.Get("HeroUpgrade", false);

			model.Data = data;

			heroCard.onClickHeroCard = OnClickHideHeroCard;
		}

		// The model stays off until OnAfterShow, so it is not visible mid-transition.
		model.gameObject.SetActive(false);
	}

	protected override void OnAfterShow()
	{
		base.OnAfterShow();

		model.gameObject.SetActive(true);
	}

	public void OnBeforeHidePropertyController()
	{
		OnBeforeHide();
	}

	protected override void OnBeforeHide()
	{
		base.OnBeforeHide();

		model.gameObject.SetActive(false);
	}
	#endregion 
	/// <summary>
	/// 打开经验增加界面
	/// </summary>
	public void OpenExpAddView()
	{
		// At max level a tip is shown instead of opening the exp view.
		if (data.lv >= GameConfig.PET_LV_MAX) {
			DataPort.tip.ViewSys(LanguageKit.GetLabel("英雄已满级"), false);
			return;
		}

		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpExp", ViewState.Show, data, stateAction: o =>
		{
			UIView view = o.GetComponent<UIView>();
			// The refresh is hooked to the after-enter event of the exp view's second state
			// transform.
			view.stateTransform[1].callAfterEnterState.AddListener(OnHeroUpExpHide);
		});
	}

	public void OnClickHeroReset()
	{
		// Asks ForgeForluma for the rewards of decomposing this one pet, splits them at commas and
		// shows them for confirmation.
		CommonCellData for_p0 = new CommonCellData(Data, 0);
		List<CommonCellData> for_lcc = new List<CommonCellData>();
		for_lcc.Add(for_p0);

		string[] result = ForgeForluma.DecompRemider(for_lcc).ToArray(',');
		List<CommonCellData> tips = new List<CommonCellData>();

		foreach (string str in result)
			tips.Add(new CommonCellData(str, 0));

		TipForgeDecomposeConfirmVo tipV = new TipForgeDecomposeConfirmVo();
		tipV.data = tips;
		tipV.OnConfirm = OnDecomposeConfim;

		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipForgeDecomposeConfirm", ViewState.Show, tipV);
	}
	protected void OnDecomposeConfim()
	{
		LitJson.JsonData jsonData = new JsonData();
		List<string> subs = new List<string>();
		// A single entry of the form "p_<pid>:1".
		subs.Add("p_" + Data.pid + ":1");
		string sub = string.Join(",", subs.ToArray()); ;
		jsonData["sub"] = sub;
		SocketController.api("Composite.Decomposite", jsonData, (j) =>
		{
			// Shows the returned rewards, then refreshes the red markers and this panel.
			DataPort.tip.ViewAwardList((string)j["addWards"]);
			HeroUpgrade.instance.UpdateUIRed();
			UpdateUI();
		});
	}
	private void OnHeroUpExpHide()
	{
		UpdateUI();

		HeroUpgrade.instance.UpdateUIRed();
	}

	/// <summary>
	/// 打开英雄属性详细界面
	/// </summary>
	public void OpenPropertyDetailView()
	{
		UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpPropDetail", ViewState.Show, data);
	}

	public void OnClickBtnDeformation()
	{
		// Removes the pet's follower object, then hides the HeroUpgrade view.
		HeroController.Instance.OnRemoveFollowObjWithUserPet(data);
		UIViewSwitcher.SetState("HeroUpgrade", ViewState.Hide);
	}


	public void OnClickHideHeroCard(HeroCard card)
	{
		// The model and the card are shown alternately, never together.
		model.gameObject.SetActive(true);
		heroCard.gameObject.SetActive(false);
	}

	public void OnClickShowHeroCard()
	{
		model.gameObject.SetActive(false);
		heroCard.gameObject.SetActive(true);
	}
}
