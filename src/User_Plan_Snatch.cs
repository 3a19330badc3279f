/*
 * One snatch entry built from JSON; SetData reads pid, snid, period, num and buyUids without key
 * checks, so each must be present. zoneid is not read here and keeps whatever the caller sets.
 */
using LitJson;

public class User_Plan_Snatch 
{
    public User_Plan_Snatch(JsonData d)
    {
        SetData(d);
    }

   public int zoneid { get; set; }

    public int pid { get; set; }
    public int snid { get; set; }
    public int period { get; set; }
    public int num { get; set; }
    public string buyUids { get; set; }
        

    public void SetData(JsonData d)
    {
        pid = (int)d["pid"];
        snid = (int)d["snid"];
        period = (int)d["period"];
        num = (int)d["num"];
        buyUids = (string)d["buyUids"];
    }
}
