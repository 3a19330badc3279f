/*
 * Draws one hero card in the pet list and decides what a click on it does. UpdateUI first hides
 * every optional part, then picks one of three states from UserPet: recruited (level above zero,
 * with runes, star growth, an upgrade suffix and progress toward the next star), owned but not
 * recruited (either ready with enough cards or greyed with a source hint), or not owned (greyed
 * with zero progress), and it refreshes the red dot last. SetGray keeps a per-card material copy
 * and the isGrey flag, which OnClickCard reads to choose between a data tip and the onClickCard
 * callback. The caller sets basePet, and UserPet when owned, before calling UpdateUI.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Linq;

public class HeroPetCard : MonoBehaviour {
	#region 字段

	// 符文Cell组
	[SerializeField]
	private RuneCell[] runeCells;
	// 各种状态ICON
	[SerializeField]
	private Sprite[] statusIconSpr;

	// 符文
	[SerializeField]
	private GameObject rune;
	/// <summary>
	/// Recruited pets set Grow here; both greyed states reset Star to 0.
	/// </summary>
	[SerializeField]
	private StarImage starImage;
	[SerializeField]
	private Image starIcon;
	/// <summary>
	/// Its sprite comes from the "icon/hero" bundle and is copied to animationCardIcon; SetGray
	/// gives it its own material copy.
	/// </summary>
	[SerializeField]
	private Image cardIcon;
    /// <summary>
    /// Shows statusIconSpr[0] for a recruited pet whose position is above zero, and
    /// statusIconSpr[1] for an unrecruited pet whose cards reach basePet.need; it is hidden in
    /// every other case.
    /// </summary>
    [SerializeField]
    private Image statusIcon;
	[SerializeField]
	private GameObject cardNumProgress; // 卡片进度条
    [SerializeField]
    private UISliderController progress;
    [SerializeField]
    private Text nameTxt;
    [SerializeField]
    private Text progressTxt;
	[SerializeField]
	private Outline outLine;
    [SerializeField]
    private GameObject getSourceObj;
    [SerializeField]
    private Text getSource;

    [SerializeField]
	private QualityImage qualityImage;
	/// <summary>
	/// Coloured from gotoOutlineColor index 1 when the source text contains "color", otherwise from
	/// index 0.
	/// </summary>
	[SerializeField]
	private Outline gotoOutline;

	/// <summary>
	/// Shown only for an owned, unrecruited pet whose card count has reached basePet.need, and
	/// hidden again on every refresh.
	/// </summary>
	[SerializeField]
	private GameObject animationObj;
	[SerializeField]
	private Image animationCardIcon;
	[SerializeField]
	private Text animationNameTxt;
	[SerializeField]
	private Outline animationOutLine;

    /// <summary>
    /// Handed to every configured rune cell on each refresh, together with qualityIconSpr.
    /// </summary>
    [SerializeField]
    private Sprite[] addSprites;
	/// <summary>
	/// 英雄卡片品质背景
	/// </summary>
    [SerializeField]
    private Sprite[] qualityIconSpr;

	#endregion

	/// <summary>
	/// Must be set before UpdateUI, which reads its name, urlPic, quality, need and source.
	/// </summary>
	[HideInInspector]
    public Base_pet basePet;

	/// <summary>
	/// Called only when the card is not grey; a grey card opens a data tip instead.
	/// </summary>
	[HideInInspector]
    public Action<HeroPetCard> onClickCard;

    [HideInInspector]
    public int index;

    [HideInInspector]
    public RectTransform rectTransform;

    /// <summary>
    /// Null means the player does not own this pet; a level of 0 means it is owned but not
    /// recruited.
    /// </summary>
    private User_pet userPet;
    public User_pet UserPet
    {
        get { return userPet; }
        set { userPet = value; }
    }

    /// <summary>
    /// Created on the first real SetGray call and reused for both the grey and the normal tint.
    /// </summary>
    private Material cardIconMaterial;
    private Material starIconMaterial;

    /// <summary>
    /// Starts false, so an early SetGray(false) returns at once without creating a material.
    /// </summary>
    private bool isGrey = false;
    /// <summary>
    /// Filled once from Func.getPetColor and indexed by basePet.quality.
    /// </summary>
    private Color[] petColor;
    private Color[] gotoOutlineColor;

	/// <summary>
	/// 刷新显示
	/// </summary>
    public void UpdateUI()
    {
        // 符文
		rune.SetActive(false);

        // 卡牌状态
        statusIcon.gameObject.SetActive(false);
		cardNumProgress.SetActive(false);
		getSourceObj.SetActive(false);

		// Everything optional is hidden first, so a recycled cell never keeps parts from the pet
		// it showed before.
		animationObj.SetActive(false);
        nameTxt.text = basePet.name;
		cardIcon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", basePet.urlPic);
		animationNameTxt.text = basePet.name;
		animationCardIcon.sprite = cardIcon.sprite;

		// Both colour tables are fetched on the first refresh and reused afterwards.
		if (petColor == null)
			petColor = Func.getPetColor();
		
		if (gotoOutlineColor == null)
			gotoOutlineColor = Func.GotoPetColor();

		outLine.effectColor = petColor[basePet.quality];
		animationOutLine.effectColor = petColor[basePet.quality];

		// Quality is cleared to -1 here and set back to basePet.quality only in the two greyed
		// branches.
		qualityImage.Quality = -1;

        if (userPet != null)
        {
            // An owned card is coloured first; the unrecruited, short-of-cards branch below greys
            // it again.
            SetGray(false);
			cardNumProgress.SetActive(true);
            if (userPet.lv > 0)
            {
                rune.SetActive(true);
                starImage.Grow = UserPet.grow;
                // 升级需要碎片数
                int curUpStarNeedNum = GetCurUpStarNeedNum();

                // 符文
                int runeCount = UserPet.rune.Length;
                // One cell is configured per entry in UserPet.rune, so runeCells must hold at
                // least that many cells; each cell's local z is forced to 0.
                for (int i = 0; i < runeCount; i++)
                {
                    runeCells[i].userPet = userPet;
                    runeCells[i].quailtyIndex = userPet.BasePet.quality;
                    runeCells[i].index = i;
                    runeCells[i].addSprites = this.addSprites;
                    runeCells[i].qualityIconSpr = this.qualityIconSpr;
                    runeCells[i].UpdateUI();
                    var _r = runeCells[i].transform;
                    _r.localPosition = new Vector3(_r.localPosition.x, _r.localPosition.y, 0f);
                }

                if(UserPet.upgrade > 0)
                {
                    // For example, an upgrade of 3 turns the name into name + "+3".
                    nameTxt.text += "+" + (userPet.upgrade > 0 ? userPet.upgrade.ToString() : string.Empty);
                }

                // 阵型
                if (UserPet.position > 0)
                {
                    statusIcon.gameObject.SetActive(true);
                    statusIcon.sprite = statusIconSpr[0];
                }

                // A need of 0 shows a full bar and only the card count. Otherwise 30 cards against
                // a need of 40 gives 0.75 and "30/40", and 50 against 40 is clamped to a full bar.
                float _progress = curUpStarNeedNum == 0 ? 1 : (float)userPet.card / curUpStarNeedNum;
                this.progress.fillAmount = _progress > 1 ? 1 : _progress;
                this.progressTxt.text = curUpStarNeedNum == 0 ? userPet.card.ToString("N0") : userPet.card.ToString("N0") + "/" + curUpStarNeedNum.ToString("N0");
            }
            else
            {
                // With enough cards, the second status icon and the animation take the place of
                // the progress bar.
                if (userPet.card >= basePet.need)
                {
                    statusIcon.gameObject.SetActive(true);
                    statusIcon.sprite = statusIconSpr[1];
					cardNumProgress.SetActive(false);
					animationObj.SetActive(true);
                }
                else
                {
                    starImage.Star = 0;
                    SetGray(true);
                    SetSource();
					qualityImage.Quality = basePet.quality;
                }

                // For example, 12 cards against a need of 40 fill 0.3 of the bar and show "12/40".
                float _progress = (float)userPet.card / basePet.need;
                this.progress.fillAmount = _progress > 1 ? 1 : _progress;
                progressTxt.text = userPet.card.ToString("N0") + "/" + basePet.need.ToString("N0");
            }
        }
        else
        {
            // A pet that is not owned is greyed, shows its quality and source, and shows "0/need".
            starImage.Star = 0;
            SetGray(true);
			cardNumProgress.SetActive(true);

            SetSource();
			qualityImage.Quality = basePet.quality;

            progress.fillAmount = 0;
            progressTxt.text = "0/" + basePet.need.ToString("N0");
        }

		// Runs last, so the red dot matches the UserPet just drawn.
		UpdateRedMessage();
    }

    /// <summary>
    /// Shows the source hint unless the text is exactly "none"; in that case the hint stays hidden
    /// from the reset in UpdateUI.
    /// </summary>
    private void SetSource()
    {
        //是否可获得
        if (basePet.source != "none")
        {
            getSourceObj.SetActive(true);
            getSource.text = basePet.source;
            //设置获取栏文本颜色
            if (basePet.source.Contains("color"))
            {
                gotoOutline.effectColor = gotoOutlineColor[1];
            }
            else
            {
                gotoOutline.effectColor = gotoOutlineColor[0];
            }
        }
    }

    /// <summary>
    /// Checks run in this order and stop at the first that holds: star rise, rune equip, god
    /// upgrade, gem equip, gem level, level-up by experience, skill upgrade. A pet that is unowned,
    /// unrecruited or has position 0 never shows the dot.
    /// </summary>
    void UpdateRedMessage() {
        bool hasRedMessage = false;
        if(UserPet != null) {
            // 没有招募的不出现红点
            if(UserPet.lv == 0) {
                red.SetActive(false);
                return;
            }

            // 没有上阵的宠物不出现红点
            if(UserPet.position == 0) {
                red.SetActive(false);
                return;
            }
            
            // 检查升星
            if(DataPort.pet.IsPetCanRiseUp(UserPet, -1) == true) {
                red.SetActive(true);
                hasRedMessage = true;
            }

            // 检查符文
            if(!hasRedMessage) {
                if(DataPort.pet.IsCanEquipRune(UserPet) == true && OpenFunc.IsOpen(BtnFuncCellType.y英雄符文)) {
                    red.SetActive(true);
                    hasRedMessage = true;
                }
            }

            // 检查神灵
            if(!hasRedMessage && OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵)) {
                if (DataPort.pet.IsGodCanUpgrade(UserPet) || DataPort.pet.IsPetGodCanUpgrade(UserPet)) {
                    red.SetActive(true);
                    hasRedMessage = true;
                }
                else if (OpenFunc.IsOpen(BtnFuncCellType.y英雄宝石) && OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵) &&
                    DataPort.pet.IsPetCanEquipGem(UserPet) && DataPort.redMessage.CheckForHeroGemRedMessage(UserPet)) {
                    hasRedMessage = true;
                    red.SetActive(true);
                }
                else if (OpenFunc.IsOpen(BtnFuncCellType.y英雄宝石) && OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵) &&
                        DataPort.pet.IsPetGemUpLv(UserPet)) {
                    red.SetActive(true);
                    hasRedMessage = true;
                }   

            }

            //检测升级
            if(!hasRedMessage && OpenFunc.IsOpen(BtnFuncCellType.y英雄升级)) {
                var items = DataPort.item.GetAllExpBottle();
                // Needs at least one experience bottle, the pet in formation, and a role level at
                // least 5 above the pet. For example, role 40 with pet 35 qualifies and pet 36
                // does not.
                if(items.Count > 0 && UserPet.position > 0 && DataPort.user.Role.lv - UserPet.lv >= 5) {
                    red.SetActive(true);
                    hasRedMessage = true;
                }
            }

            //检测技能升级
            if(!hasRedMessage && DataPort.redMessage.CheckHeroSkillRedMessage(UserPet)) {
                red.SetActive(true);
                hasRedMessage = true;
            }

            if(!hasRedMessage) {
                red.SetActive(false);
            }
        } else {
            // 未拥有的宠物不显示红点
            red.SetActive(false);
        }
    }

	/// <summary>
	/// 是否可以穿戴符文
	/// </summary>
	/// <param name="type">符文类型</param>
	/// <returns>是否可以装备</returns>
    public bool CanEquipRuneIndex(int type)
    {
        // A missing or unrecruited pet gives false; otherwise the result is true when any rune
        // cell's colour index equals type.
        if (UserPet == null)
            return false;

		// 未招募
        if (UserPet.lv < 1)
            return false;

        // 查看符文是否可以装下
        for (int i = 0; i < runeCells.Length; i++)
        {
            if (runeCells[i].GetColorIndex() == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Walks grow rows upward from UserPet.grow + 1 until one whose material contains "pf". It
    /// splits that material on commas, splits the matching entry on colons and returns the number
    /// after the first colon, so an entry such as "pf…:25" yields 25. Returns 0 when there is no
    /// row for grow + 1.
    /// </summary>
    private int GetCurUpStarNeedNum()
    {
        int index = 1;
        Base_grow data_grow = DataPort.pet.ListBaseGrow.Find(delegate (Base_grow d){ return d.grow == userPet.grow + index; });
        if (data_grow != null)
        {
            while (!data_grow.material.Contains("pf"))
            {
                index++;
                data_grow = DataPort.pet.ListBaseGrow.Find(delegate (Base_grow d) { return d.grow == userPet.grow + index; });
            }
            string[] _str = data_grow.material.ToArray(',', true, true);
            if (data_grow.material.Contains("pf"))
            {
                for (int j = 0; j < _str.Length; j++)
                {
                    if (_str[j].Contains("pf"))
                    {
                        string[] _single = _str[j].ToArray(':', true, true);
                        return int.Parse(_single[1]);
                    }
                }
            }
        }
        return 0;
    }

	/// <summary>
	/// Returns at once when the state is unchanged. The first change clones the material from
	/// GrayImage and assigns the clone, so the tint changes only this card's icon.
	/// </summary>
	private void SetGray(bool _grey)
	{
		if (isGrey == _grey) return;
		if (cardIconMaterial == null)
		{
            Material _material = GrayImage.GetGray(cardIcon);
            cardIconMaterial = Instantiate(_material);
			cardIcon.material = cardIconMaterial;
			_material = null;
		}

        if (_grey)
        {
            // The black tint keeps the current alpha, and the quality outline is switched off
            // while the card is grey.
            cardIconMaterial.color = new Color(0f, 0f, 0f, cardIcon.material.color.a);
            outLine.enabled = false;
        }
        else
        {
            cardIconMaterial.color = new Color(1f, 1f, 1f, cardIcon.material.color.a);
            outLine.enabled = true;
        }
		isGrey = _grey;
	}

    /// <summary>
    /// A grey card opens the data tip for basePet; a coloured card goes to onClickCard when one is
    /// attached.
    /// </summary>
    public void OnClickCard()
    {
        // 点击查看属性
        if (isGrey)
        {
            DataPort.tip.ViewData(basePet);
        }
        else
        {
            if(onClickCard != null)
            onClickCard(this);
        }
    }

    #region 获取途径
    // 跳转
    private bool SourceJump(string sourceJumpIndex)
    {
        // Takes a comma-separated list of source codes and opens the first one whose conditions
        // hold. Codes 7, 8 and 9 skip to the next entry through continue when their checks fail,
        // and false is returned if nothing opened.
        string[] _str = sourceJumpIndex.ToArray(',', true, true);
        for (int i = 0; i < _str.Length; i++)
        {
            switch (int.Parse(_str[i]))
            {
                case 1:
                    MainController.OpenUI("FirstRecharge");
                    return true;// 首充礼包
                case 2:
                    MainController.OpenUI("Activity", null, 3);
                    return true;// 招募活动
                case 3:
                    MainController.OpenUI("ChouCardV2");
                    return true;// 罗抽，4协同体
                case 4:
                case 5:
                case 6:
                    // Codes 4, 5 and 6 share one get-way tip built from this pet's id.
                    DataPort.tip.ViewGetWayTo("pf_" + basePet.id + ":0");
                    return true;//指定商店,5,6去协同体
                case 7:
                    if (DataPort.seven.IsOpenActivityCrazy() == false)
                    {
                        continue;
                    }
                    MainController.OpenUI("ActivityCrazy");
                    return true;//疯狂活动7
                case 8:
                    // Code 8 needs the account's CreateDay within newActivDays, a non-empty
                    // activity list, and an activity with id 18 in it.
                    if (DataPort.user.data.CreateDay > DataPort.activity.newActivDays)
                    {
                        continue;
                    }
                    if (DataPort.activity.baseActivList.Count == 0)
                    {
                        continue;
                    }
                    Base_activity curNewActiv = DataPort.activity.baseActivList.Find(p => p.id == 18);
                    if (curNewActiv == null)
                    {
                        continue;
                    }
                    MainController.OpenUI("Activity", null, 10);
                    return true;// 新服活动
                case 9:
                    // When the guild shop is closed, a system message is shown and later codes are
                    // still tried.
                    if (!OpenFunc.IsOpen(BtnFuncCellType.g公会商店))//未开启公会商店则提示
                    {
                        DataPort.tip.ViewSys(Language.Get(9));
                        continue;
                    }
                    MainController.OpenUI("Exchange", null,new ExchangeOpenVO(Exchange.TYPE_Guild,true));//直接打开公会币商店
                    return true;

            }
        }
        return false;
    }
    #endregion

    // -------------   红点  -------------
    [SerializeField ]private GameObject red;

    /// <summary>
    /// Drops the card's references to its material, colours, callback and transform when it is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        cardIconMaterial = null;
        starIconMaterial = null;
        petColor = null;
        
        onClickCard = null;
        rectTransform = null;
    }
}
