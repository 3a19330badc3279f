/*
 * Holds a user's purchase record in a plan shop, read from a LitJson object whose five keys must
 * all be present as ints, or the cast throws.
 */
using SimpleSQL;
using LitJson;

public class User_planShop
{
    public User_planShop(JsonData d)
    {
        SetData(d);
    }

    public int pid { set; get; }
    public int id { set; get; }
    public int uid { set; get; }
    public int _aid { set; get; }
    /// <summary>
    /// Setting aid also refreshes baseData, while writing _aid directly skips that lookup.
    /// </summary>
    public int aid
    {
        get { return _aid; }
        set
        {
            _aid = value;
            SetBaseData();
        }
    }
    public int cur { set; get; }

    public Base_planShop baseData { set; get; }

    public void SetData(JsonData d)
    {
        pid = (int)d["pid"];
        id = (int)d["id"];
        uid = (int)d["uid"];
        aid = (int)d["aid"];
        cur = (int)d["cur"];
    }

    /// <summary>
    /// Searches linearly by id; baseData is null when no base entry matches aid.
    /// </summary>
    void SetBaseData()
    {
        foreach (Base_planShop v in DataPort.activityYY.planShop.baseActShop)
        {
            if (v.id == aid)
            {
                baseData = v;
                return;
            }
        }
        baseData = null;
        return;
    }
}
