/*
 * Current state of one snatch round from JSON; all four keys must be present, and buyUids is kept
 * as the raw string.
 */
using LitJson;

public class User_activitySnatch 
{
    public User_activitySnatch(JsonData d)
    {
        SetData(d);
    }

    public int snid{get; set; }
        
    public int period{get; set; }

    public int num { get; set; }

    public string buyUids { get; set; }
        

    public void SetData(JsonData d)
    {
        snid = (int)d["snid"];
        period = (int)d["period"];
        num = (int)d["num"];
        buyUids = (string)d["buyUids"];
    }
}
