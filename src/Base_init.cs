/*
 * Reads one JSON object of game-wide settings into private fields and exposes them through
 * read-only properties. The constructor is the only code that sets those fields, so an instance
 * never changes after it is built. The one exception to that is the maxUserLv key, which the
 * constructor writes to GameConfig.PET_LV_MAX instead. Ample checks a "type:amount" string against
 * the current user's spar or gold. TeamPosAddArr splits the comma list in teamPosAdd on first use
 * and then reuses the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;
using SimpleSQL;

/// <summary>
/// Global settings parsed from one JSON object. Keys that are absent leave their field at its
/// default.
/// </summary>
[Serializable()]
public class Base_init
{
    /// <summary>
    /// Building a second instance overwrites GameConfig.PET_LV_MAX again whenever its JSON carries
    /// maxUserLv, so the last instance built decides that global value.
    /// </summary>
    public Base_init(JsonData data)
    {
        // Clears the cached split so TeamPosAddArr re-splits from this object's teamPosAdd.
        _teamPosAddArr = null;

        // JsonData is cast to IDictionary so that Contains can test whether a key is present.
        // Every read below is guarded this way, so an absent key is never looked up through the
        // indexer.
        IDictionary idt = data;
        if (idt.Contains("actionMax"))
        {
            // The direct (int) and (string) casts need the JSON value to already have that type. A
            // mismatch throws out of the constructor, unlike the int.Parse reads further down,
            // which also accept numeric text.
            _actionMax = (int)data["actionMax"];
        }

        if (idt.Contains("renewActionTime"))
        {
            _renewActionTime = (int)data["renewActionTime"];
        }

        if (idt.Contains("renewSkillTime"))
        {
            _renewSkillTime = (int)data["renewSkillTime"];
        }

        if (idt.Contains("skillVip"))
        {
            _skillVip = (int)data["skillVip"];
        }

        if (idt.Contains("guildCreate"))
        {
            _guildCreate = (string)data["guildCreate"];
        }

        if (idt.Contains("cardOneHero"))
        {
            _cardOneHero = (string)data["cardOneHero"];
        }

        if (idt.Contains("cardOneEquip"))
        {
            _cardOneEquip = (string)data["cardOneEquip"];
        }

        if (idt.Contains("cardTenHero"))
        {
            _cardTenHero = (string)data["cardTenHero"];
        }

        if (idt.Contains("cardTenEquip"))
        {
            _cardTenEquip = (string)data["cardTenEquip"];
        }
        
        if (idt.Contains("gainSoulSpeed"))
        {
            _gainSoulSpeed = (int)data["gainSoulSpeed"];
        }

        if (idt.Contains("refreshMonster"))
        {
            _refreshMonster = (int)data["refreshMonster"];
        }

        if (idt.Contains("monsterRefPrice"))
        {
            _monsterRefPrice = (string)data["monsterRefPrice"];
        }

        // pokeLove and pokeSpar may arrive as strings or as plain ints. An int makes the string
        // cast throw, which lands in the catch.
        try
        {
            if (idt.Contains("pokeLove"))
            {
                // If pokeLove is a string but pokeSpar is an int, pokeLove is already set when the
                // pokeSpar cast throws. The catch then assigns pokeLove again with the same
                // string.
                _pokeLove = (string)data["pokeLove"];
            }
            if (idt.Contains("pokeSpar"))
            {
                _pokeSpar = (string)data["pokeSpar"];
            }
        }
        catch
        {
            // Rebuilds the "coin:amount" form from a bare int. For example, 50 becomes "love:50".
            if (idt.Contains("pokeLove"))
            {
                // A value that is not an int still goes through the string cast here, so a value
                // that is neither an int nor a string throws out of the catch.
                _pokeLove = data["pokeLove"].IsInt ? "love:" + (int)data["pokeLove"] : (string)data["pokeLove"];
            }
            if (idt.Contains("pokeSpar"))
            {
                _pokeSpar = data["pokeSpar"].IsInt ? "spar:" + (int)data["pokeSpar"] : (string)data["pokeSpar"];
            }
        }

        if (idt.Contains("pokeSpar10"))
        {
            // The JSON key is pokeSpar10, while the field and property are named pokeSparTen. This
            // key has no int fallback, so its value must be a string.
            _pokeSparTen = (string)data["pokeSpar10"];
        }

        if (idt.Contains("actionPro"))
        {
            _actionPro = (string)data["actionPro"];
        }

        if (idt.Contains("maxUserLv"))
        {
            // This writes the global pet level cap rather than a field on this object.
            GameConfig.PET_LV_MAX = (int)data["maxUserLv"];
        }

        if (idt.Contains("maxHeroSkill"))
        {
            _maxHeroSkill = (int)data["maxHeroSkill"];
        }

        if (idt.Contains("sevenAct"))
        {
            _sevenAct = (string)data["sevenAct"];
        }

        if (idt.Contains("puzzle"))
        {
            _puzzle = (int)data["puzzle"];
        }

        if (idt.Contains("rainCost"))
        {
            _rainCost = (int)data["rainCost"];
        }

        if (idt.Contains("ladderPosAdd"))
        {
            _ladderPosAdd = (string)data["ladderPosAdd"];
        }

        if (idt.Contains("activCode"))
        {
            // int.Parse over ToString accepts both a JSON int and a numeric string, so 3 and "3"
            // both give 3. Text that is not a number throws a FormatException. The same pattern
            // applies to wishMax, wishFree and guildFight.
            _activCode = int.Parse(data["activCode"].ToString());
        }

        if (idt.Contains("addthumb"))
        {
            // ToString turns whatever JSON value is present into text, so a number 5 is stored as
            // "5".
            _addthumb = data["addthumb"].ToString();
        }

        if (idt.Contains("teamPosAdd"))
        {
            // Assigning this does not rebuild _teamPosAddArr. Because the cache was set to null at
            // the start of the constructor, the next TeamPosAddArr read splits this new value.
            _teamPosAdd = (string)data["teamPosAdd"];

        }

        if (idt.Contains("pumpcost"))
        {
            _pumpcost = (string)data["pumpcost"];

        }

        if (idt.Contains("fb"))
        {
            _fb = (string)data["fb"];

        }

        if (idt.Contains("wishMax"))
        {
            _wishMax = int.Parse(data["wishMax"].ToString());

        }

        if (idt.Contains("wishFree"))
        {
            _wishFree = int.Parse(data["wishFree"].ToString());

        }

        if (idt.Contains("guildFight"))
        {
            _guildFight = int.Parse(data["guildFight"].ToString());
        }

    }
    public int refreshMonster
    {
        get { return _refreshMonster; }
    }

    public string monsterRefPrice
    {
        get { return _monsterRefPrice; }
    }

    public int actionMax
    {
        get { return _actionMax; }
    }
    public int renewActionTime
    {
        get { return _renewActionTime;}
    }
    public int renewSkillTime
    {
        get { return _renewSkillTime; }
    }
    public string guildCreate
    {
        get { return _guildCreate; }
    }
    public string cardOneHero
    {
        get { return _cardOneHero; }
    }
    public string cardOneEquip
    {
        get { return _cardOneEquip; }
    }
    public string cardTenHero
    {
        get { return _cardTenHero; }
    }
    public string cardTenEquip
    {
        get { return _cardTenEquip; }
    }

    public string actionPro
    {
        get { return _actionPro; }
    }
    public string pokeLove
    {
        get { return _pokeLove; }
    }
    public string pokeSpar
    {
        get { return _pokeSpar; }
    }

    public string pokeSparTen
    {
        get { return _pokeSparTen; }
    }

    public int skillVip
    {
        get { return _skillVip; }
    }

    public int maxHeroSkill
    {
        get { return _maxHeroSkill; }
    }

    public int gainSoulSpeed
    {
        get { return _gainSoulSpeed; }
    }

    public string sevenAct
    {
        get { return _sevenAct; }
    }

    public int puzzle
    {
        get { return _puzzle; }
    }

    public int rainCost
    {
        get { return _rainCost; }
    }

    public string ladderPosAdd
    {
        get { return _ladderPosAdd; }
    }

    public int activCode
    {
        get { return _activCode; }
    }

    /// <summary>
    /// Returns the value that was read from the JSON key addthumb.
    /// </summary>
    public string addthum
    {
        get { return _addthumb; }
    }

    public string teamPosAdd
    {
        get
        {
            return _teamPosAdd;
        }
    }

    public string pumpcost
    {
        get { return _pumpcost; }
    }

    public string fb
    {
        get
        {
            return _fb;
        }
    }

    public int guildFight
    {
        get
        {
            return _guildFight;
        }
    }

    public int wishFree
    {
        get
        {
            return _wishFree;
        }
    }

    /// <summary>
    /// coin has the form "type:amount", for example "gold:100". It returns true when the user holds
    /// at least that amount.
    /// </summary>
    public bool Ample(string coin)
    {
        // coin must contain a colon so that arr[1] exists for the long.Parse below.
        string[] arr = coin.ToArray(':', true, true);
        long count = 0;
        // A coin type other than spar or gold counts as 0 held, so it passes only when the amount
        // is 0 or less.
        switch (arr[0])
        {
            case "spar":
                count = DataPort.user.data.spar;
                break;
            case "gold":
                count = DataPort.user.data.gold;
                break;
        }
        // Trace: "gold:100" with 80 gold gives count 80, and 80 < 100, so it returns false. With
        // exactly 100 gold the test fails and it returns true.
        if (count < long.Parse(arr[1]))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 距离阵法加成
    /// </summary>
    public string[] TeamPosAddArr
    {
        get
        {
            // Split once and cached. An absent teamPosAdd gives an empty array instead of null.
            if (_teamPosAddArr == null)
            {
                if (_teamPosAdd != null)
                {
                    // Later reads on this instance return this same array object, so a caller that
                    // changes its elements changes what every other caller sees.
                    _teamPosAddArr = _teamPosAdd.ToArray(',', true, true);
                }
                else
                {
                    _teamPosAddArr = new string[0];
                }
            }
            return _teamPosAddArr;
        }
    }


    public int wishMax
    {
        get
        {
            return _wishMax;
        }
    }

    #region Model
    private int _actionMax;
    private int _renewActionTime;
    private int _renewSkillTime;
    private int _skillVip;
    private string _guildCreate;
    private string _cardOneHero;
    private string _cardOneEquip;
    private string _cardTenHero;
    private string _cardTenEquip;
    private string _pokeLove;
    private string _pokeSpar;
    private string _pokeSparTen;
    private int _gainSoulSpeed;
    private int _refreshMonster;
    private string _monsterRefPrice;
    private string _actionPro;
    private int _maxHeroSkill;
    private string _sevenAct;
    private int _puzzle;
    private int _rainCost;
    private string _ladderPosAdd;
    /// <summary>
    /// Defaults to 1 when activCode is absent from the JSON.
    /// </summary>
    private int _activCode = 1;
    private string _addthumb;
    private string _teamPosAdd;
    private string _pumpcost;
    private string _fb;
    private int _guildFight;
    private int _wishMax;
    private int _wishFree;

    /// <summary>
    /// Holds the cached result of TeamPosAddArr. Null means teamPosAdd has not been split yet.
    /// </summary>
    private string[] _teamPosAddArr = null;
    #endregion
}
