/*
 * Static fields holding the account id, login and session keys, zone and channel identifiers and
 * display name for the whole process; each starts with a fixed default until other code assigns
 * it.
 */
using LitJson;
using SimpleSQL;

public class UserVO
{
    public static int uid;

    public static string openid = "0";
    public static string openpass = "0";
    public static string dsessionkey = "0";
    public static string sessionkey = "0";
    public static string zoneid = "0";
    public static string name = "test";
    public static string channelid = "0";
    public static string lastzone = "0";
    public static string zoneName = "星龙易接服";
}
