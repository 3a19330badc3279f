/*
 * Holds a user's stack of one rune, read from a LitJson object, with a lazily looked-up base rune.
 */
using SimpleSQL;
using LitJson;
public class User_rune {
    public User_rune(){

    }

    public User_rune(JsonData data)
    {
        SetData(data);
    }

    /// <summary>  
    /// 设定用户id  
    /// </summary>  
    public int id  
    {  
        get;  
        set;  
    }
    public int uid{ get; set; }
    public int runeId{ get; set; }
    public int num{ get; set; }
    private Base_rune baseRune;
    /// <summary>
    /// Returns null while runeId is 0 without querying. Otherwise it looks up DataPort.rune once
    /// and caches the result.
    /// </summary>
    public Base_rune BaseRune
    {
        get
        {
            if (baseRune == null && runeId != 0)
            {
                if (baseRune == null)
                {
                    baseRune = DataPort.rune.SelectFirstBase(runeId);
                }
            }
            return baseRune;
        }
    }

    public void SetData(JsonData data)
    {
        id = (int) data["id"];
        uid = (int) data["uid"];
        runeId = (int) data["runeId"];
        num = (int)data["num"];

        // Clearing the cache makes a changed runeId resolve to its own base entry.
        baseRune = null;
    }
}
