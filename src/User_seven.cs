/*
 * Holds a user's seven-type record. SetData needs every key, reading id, uid, sid, type and status
 * as JSON ints and converting the sum and gets strings to arrays with the ToArray extension.
 */
using SimpleSQL;
using LitJson;

public class User_seven
{

 
    public User_seven(JsonData data)
    {
        SetData(data);
    }
    public int id { get; set; }

    public int uid { get; set; }

    public int type { get; set; }

    public int sid { get; set; }

    public string[] gets { get; set; }

    public string[] sum { get; set; }

    public int status { get; set; }

    public void SetData(JsonData data)
    {
        id = (int)data["id"];
        uid = (int)data["uid"];
        sid = (int)data["sid"];
        type = (int)data["type"];
        sum = data["sum"].ToString().ToArray();
        gets = data["gets"].ToString().ToArray();
        status = (int)data["status"];
    }
}
