/*
 * Gathers shared helpers: a daily time window check driven by the Base_balance table, sprite and
 * texture lookups in icon bundles, per-player preference keys, an anti-aliasing setting and a rich
 * text tag stripper. Most lookups go through LoadManager.GetBundleAsset with a bundle path and an
 * asset name built from the arguments; IconGuild also loads the bundle when the sprite is not
 * there yet. ListBaseBalance loads its table on first read and keeps it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FuncPort : IPort
{
    #region BaseBalance 功能开放的相关信息
    /// <summary>
    /// 查询时间是否在消耗体力范围内
    /// </summary>
    /// <param name="_key">Key.</param>
    public bool CheckRefreshTime(string _key)
    {

        // The row for _key holds T as "hour.minute,durationInMinutes"; e.g. "12.30,90" gives a
        // window from 12.5 h (45000 s) to 14 h (50400 s) after midnight, with the end excluded.
        Base_balance _BaseBalanceCache = ListBaseBalance.Find(d => (d.key.Equals(_key)));
        long _timerNow = Singleton.Instance.curServerTime;
        DateTime dt = Func.GetTime(_timerNow.ToString());

        //将现在时间换算成当当天0 时time
        _timerNow = _timerNow - dt.Hour * 3600 - dt.Minute * 60 - dt.Second;
        long _secondsOfDay = Singleton.Instance.curServerTime - _timerNow;

        string[] _timeArr = _BaseBalanceCache.T.ToArray(',', true, true);

        string[] _startStr = _timeArr[0].ToArray('.', true, true);

        float _startConsume = float.Parse(_startStr[0]) + float.Parse(_startStr[1]) / 60f;
        float _endTime = _startConsume + float.Parse(_timeArr[1]) / 60f;

        if (_secondsOfDay >= 3600f * _startConsume && _secondsOfDay < 3600f * _endTime)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    
    private List<Base_balance> listBaseBalance;
    public List<Base_balance> ListBaseBalance
    {
        get
        {
            if (listBaseBalance == null)
            {
                // Loaded once with "1" as the second SelectDB argument and never released; there
                // is no setter.
                listBaseBalance = Singleton.Instance.DBH.SelectDB<Base_balance>("Base_balance", "1", string.Empty);
            }
            return listBaseBalance;
        }
    }
    #endregion
    #region 初始化图片 来自于各个Bundle的Icon
    public Sprite CareerIcon(int career, int quality)
    {
        // The asset name is the career digits followed by the quality digits; e.g. career 2,
        // quality 3 reads "23".
        return LoadManager.GetBundleAsset<Sprite>("icon", (career).ToString() + (quality).ToString());
    }
    
    public Texture CareerTexIcon(int career, int quality)
    {
        return LoadManager.GetBundleAsset<Texture>("icon_career_tex", (career).ToString() + (quality).ToString());
    }
    
    public Sprite Career2Icon(int career, int quality)
    {
        // Same scheme with career shifted by 5; career 2, quality 3 reads "73".
        return LoadManager.GetBundleAsset<Sprite>("icon", (career + 5).ToString() + (quality).ToString());
    }

    public Texture Career2TexIcon(int career, int quality)
    {
        return LoadManager.GetBundleAsset<Texture>("icon_career_tex", (career + 5).ToString() + (quality).ToString());
    }
    
    public Sprite ItemIcon(string name)
    {
        return LoadManager.GetBundleAsset<Sprite>("icon/item", name);
    }
    
    public Sprite MoneyIcon(string name)
    {
        // "cristal" is shown with the "spinel" sprite.
        if (name == "cristal") name = "spinel";
        return LoadManager.GetBundleAsset<Sprite>("icon/money", name);
    }
    
    //公会图标
    public void IconGuild(Image img, string name)
    {
        Sprite sp = LoadManager.GetBundleAsset<Sprite>("icon/" + "guild".ToLower(), name);
        if (sp == null)
        {
            // When the sprite is not loaded yet, the bundle is loaded and the callback assigns the
            // sprite only if it now resolves; otherwise img keeps its old sprite.
            AppLoad.LoadAsset("icon/" + "guild".ToLower(), "guild", delegate
                              {
                sp = LoadManager.GetBundleAsset<Sprite>("icon/" + "guild".ToLower(), name);
                if(sp!=null)img.sprite = sp;
            }
            );
        }
        else
        {
            img.sprite = sp;
        }
    }
    
    public Sprite IconHeadMaid(string name)
    {
        return LoadManager.GetBundleAsset<Sprite>("icon/maid", name);
    }
    
    public Sprite SkillIcon(string name)
    {
        return LoadManager.GetBundleAsset<Sprite>("icon", name);
    }
    #endregion

    public Sprite AwardIcon(string award)
    {
        string awardID = "0";
        string awardPath = string.Empty;
        // award is "type_id:count" or "type:count"; with no underscore the type itself becomes the
        // asset name. E.g. "i_12:3" reads "12" from icon/item, and "gold:100" reads "gold" from
        // icon/money.
        string[] AwardIn = award.ToArray(':', true, true);
        string[] curAwardInfo = AwardIn[0].ToArray('_', true, true);
        
        if (curAwardInfo.Length > 1)
        {
            awardID = curAwardInfo[1];
        }
        else
        {
            awardID = curAwardInfo[0];
        }
        
        switch (curAwardInfo[0])
        {
            case "item":
            case "i":
                awardPath = "item";
                break;
            case "heart":
            case "spar":
            case "action":
            case "gold":
            case "silver":
            case "exp":
                awardPath = "money";
                break;
            case "skill":
                awardPath = "skill";
                break;
            case "fightCard":
            case "card":
            case "soul":
                // Card types and any type not listed leave awardPath empty, so the lookup uses the
                // bare "icon/" path.
                break;
            case "pp":
            case "p":
            case "pf":
            case "smallPet":
                awardPath = "head";
                break;
            case "ue":
            case "e":
            case "equip":
                awardPath = "equip";
                break;
        }
        return LoadManager.GetBundleAsset<Sprite>("icon/" + awardPath, awardID);
    }
    /// <summary>
    /// 返回每个玩家独立的key_gp
    /// </summary>
    public string GetPrefsKey(GamePrefs p, bool uid = false)
    { 
        // The uid prefix is added only when it is asked for and user data exists; otherwise the
        // plain enum name is the key.
        if(uid && DataPort.user != null && DataPort.user.data != null)
        return DataPort.user.data.uid + "_" + p.ToString();

        return p.ToString();
    }

	public void SetAntiAliasingDefault(){
		// Zero turns multisample anti-aliasing off.
		QualitySettings.antiAliasing=0;
	}

    /// <summary>
    /// 清除掉文本中的所有颜色和大小标签
    /// </summary>
    /// <returns></returns>
    public string CleanRichText(string content)
    {
        // Fixed tags and all closing color and size tags go first; opening color and size tags
        // carry values, so they are cut in the loop below.
        content = content.Replace("<b>", string.Empty);
        content = content.Replace("</b>", string.Empty);
        content = content.Replace("<i>", string.Empty);
        content = content.Replace("</i>", string.Empty);
        content = content.Replace("</size>", string.Empty);
        content = content.Replace("</color>", string.Empty);
        // Each pass removes at most one opening color tag and one opening size tag, each up to the
        // first '>' after it, and the loop stops when a pass removes nothing; a tag with no '>'
        // after it stays. E.g. "<color=#f00>Hi</color>" becomes "Hi".
        while (true)
        {
            bool succeed = false;
            int b = content.IndexOf("<color=");
            if (b != -1 && content.IndexOf(">", b) != -1)
            {
                int e = content.IndexOf(">", b);
                content = content.Remove(b, e - b + 1);
                succeed = true;                
            }

            b = content.IndexOf("<size=");
            if (b != -1 && content.IndexOf(">", b) != -1)
            {
                int e = content.IndexOf(">", b);
                content = content.Remove(b, e - b + 1);
                succeed = true;
            }

            if(!succeed)
            {
                break;
            }
        }
        return content;
    }

    /// <summary>
    /// Nothing is released here; ListBaseBalance stays cached.
    /// </summary>
    public void Destroy()
    {

    }
}
