/*
 * Shows one guild research row. UpdateUI looks up the research's base_guild_science row by
 * Data.sid and fills in the name, the level and the current effect text. While a higher level
 * exists, it also shows a progress bar and the requirement for that level. At the top level it
 * shows the full marker and disables the button instead. Each per-level column is a string split
 * into an array and indexed by Data.lv, and the button reports the sid and icon position through
 * OnClickAddContribute, which the owning list assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GuildScienceCell : UIDataController<GuildScienceCellVo>
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_info;
    [SerializeField]
    private Text txt_condition;
    [SerializeField]
    private UISliderController slider;
    [SerializeField]
    private Text txt_prog;
    [SerializeField]
    private Text txt_buttonInfo;

    [SerializeField]
    private GameObject objFull;
    [SerializeField]
    private Button objButton;
    [SerializeField]
    private GameObject objSlider;

    /// <summary>
    /// Set by the list for each bound cell; it receives Data.sid and the icon's world position.
    /// </summary>
    public Action<int, Vector3> OnClickAddContribute;

    
    [SerializeField]
    private Sprite[] boardQuality;
    [SerializeField]
    private Image board;

    [SerializeField]
    private Text txt_lv;

    void Start()
    {

    }

    void Update()
    {

    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        Base_guild_science bgs = Singleton.Instance.DBH.SelectFirstDB<Base_guild_science>("base_guild_science", "id=" + Data.sid);
        DataPort.func.IconGuild(icon, bgs.urlPic);
        txt_name.text = bgs.name;
        txt_lv.text = "Lv" + Data.lv;

        //效果
        string[] lmtCount = StringExtensions.ToArray(bgs.count);
        // Effect for the current level; a level past the end of the list reuses the last entry.
        // For example, with 5 entries, lv 4 uses index 4 and lv 7 also uses index 4.
        string count = Data.lv + 1 <= lmtCount.Length ? lmtCount[Data.lv] : lmtCount[lmtCount.Length - 1];
        Base_guild guildData = Singleton.Instance.DBH.SelectFirstDB<Base_guild>("base_guild", "lv=" + DataPort.guild.userGuild.lv); //读取公会本来设定

        // For sid 1 the displayed number is the per-level value plus max from the base_guild row
        // for the guild's current level, e.g. 10 + 20 shows 30.
        if (Data.sid == 1)
        {

            count = Data.lv + 1 <= lmtCount.Length ? (int.Parse(lmtCount[Data.lv])+ guildData.max).ToString(): (int.Parse(lmtCount[lmtCount.Length - 1]) + guildData.max).ToString();
        }
        txt_info.text = FormatInfo(bgs.info, count);

        //研究进度
        string[] lmtExp = StringExtensions.ToArray(bgs.exp); 
        string[] lmtGuildLevel = StringExtensions.ToArray(bgs.guildLv); 
        int nextLevel = Data.lv + 1;
        var costArr  =  StringExtensions.ToArray(bgs.cost, ':');
        
        // The second ':'-separated field of cost is shown as the price on the button.
        string cost = costArr[1];

       txt_buttonInfo.text = Language.Get(23165, new string[] { cost });
        
       
        // A next level exists only while lv + 1 is a valid index into the exp list; for example,
        // with 6 entries, lv 5 falls through to the full state.
        if (nextLevel < lmtExp.Length)
        {
            int nextProg = int.Parse(Data.lv + 1 < lmtExp.Length ? lmtExp[Data.lv + 1] : lmtExp[lmtExp.Length - 1]);
            UpdateSliderProp(Data.progress, nextProg);
            txt_prog.text = Data.progress.ToString("N0") + "/" + nextProg.ToString("N0");

            //研究条件
            bool isCondition = DataPort.guild.userGuild.lv >= int.Parse(lmtGuildLevel[nextLevel]);
            // The next level unlocks only when the guild's level reaches the value required for
            // it. The colour string and either the next effect or the required level are then
            // passed into the localized text.
            string col = isCondition ? "#5F1600FF" : "#fd9999ff";
            string str2;
            // Effect for the next level, capped at the last entry of lmtCount.
            string strCount =   Data.lv + 1 < lmtCount.Length ? lmtCount[Data.lv + 1] : lmtCount[lmtCount.Length-1];
            if (Data.sid == 1)
            {
                str2 = Data.lv + 1 < lmtCount.Length ? (int.Parse(lmtCount[Data.lv + 1]) + guildData.max).ToString() : (int.Parse(lmtCount[lmtCount.Length - 1]) + guildData.max).ToString();
            }
            else
            {
                str2 = strCount;
            }
            string info = FormatNextInfo(bgs.nextInfo, str2); 
            txt_condition.text = isCondition ? Language.Get(23166, new string[] { col, info }, '*') : Language.Get(23167, new string[] { col, lmtGuildLevel[nextLevel] }, '*');

            objSlider.SetActive(true);
            objFull.SetActive(false);
            objButton.enabled = isCondition ? true : false;
            Func.SetGrey(objButton.gameObject, isCondition ? false : true, true, true);
        }
        else
        {
            objSlider.SetActive(false);
            objFull.SetActive(true);
            txt_condition.text = string.Empty;
            Func.SetGrey(objButton.gameObject, true, true, true);
            objButton.enabled = false;
        }
        // The frame sprite is chosen by the quality value stored for the current level.
        board.sprite = boardQuality[int.Parse(bgs.ListQuility[Data.lv])];
    }

    private void UpdateSliderProp(int progress, int max)
    {
        // Fraction of the way to the next level, capped at 1; e.g. 250 of 1000 fills 0.25.
        float value = 1f * progress / max;
        slider.fillAmount = value < 1 ? value : 1;
    }

    public void OnClickBtnAddContribute()
    {
        if (OnClickAddContribute != null)
        {
            OnClickAddContribute(Data.sid, icon.transform.position);
        }
    }

    #region 方法

    //info,nextInfo处理
    private string FormatNextInfo(string data, string str)
    {
        return data.Replace("#i", str);
    }

    private string FormatInfo(string data, string str)
    {
        return data.Replace("#i", str);
    }
    #endregion
    void Destroy()
    {
        OnClickAddContribute = null;
    }
}

public class GuildScienceCellVo
{
    public int sid; //base_guild_science.id
    public int progress; //研究进度
    public int lv; //当前等级
}
