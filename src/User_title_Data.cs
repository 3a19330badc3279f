/*
 * Holds one player title record read from JSON. setData copies only the keys that are present and
 * leaves the other properties at their previous values. BaseTitle loads the base_title row
 * matching tid on first read and caches it; the setter replaces the cache.
 */
using UnityEngine;
using LitJson;

public class User_Title_Data
{
    public int uid { get; set; }
    public int timeType { get; set; }
    public int progress { get; set; }
    public int id { get; set; }
    public int tid { get; set; }
    public int status { get; set; }
    private int _equip;
    public int equip { get { return _equip; } set { _equip = value; } }
    private Base_title bt;

    public void setData(JsonData data)
    {


        if (data.Contains("uid"))
        {
            uid = (int)data["uid"];

        }

        if (data.Contains("timeType"))
        {
            timeType = (int)data["timeType"];

        }

        if (data.Contains("progress"))
        {
            progress = (int)data["progress"];

        }

        if (data.Contains("id"))
        {
            id = (int)data["id"];

        }

        if (data.Contains("tid"))
        {
            tid = (int)data["tid"];

        }

        if (data.Contains("status"))
        {
            status = (int)data["status"];

        }

        if (data.Contains("equip"))
        {
            equip = (int)data["equip"];
        }

    }

    public Base_title BaseTitle
    {
        get
        {
            if (bt == null)
            {
                // If no row matches, the cache stays null and the query runs again on the next
                // read. Once a row is cached, a later change to tid does not reload it.
                bt = Singleton.Instance.DBH.SelectFirstDB<Base_title>("base_title", "id=" + tid, "");
            }
            return bt;
        }
        set
        {

            bt = value;
        }
    }
}
