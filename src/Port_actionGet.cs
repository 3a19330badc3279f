/*
 * Keeps the user's limited-time discount data in one User_actionGet, created on first data and
 * refreshed in place afterwards. The constructor subscribes to DataPort.user.OnValueChanged only
 * if DataPort.user exists at that moment. Destroy removes that subscription.
 */
using System.Collections;
using LitJson;

/// <summary>
/// 用户限时折扣数据
/// </summary>
public class Port_actionGet : IPort
{
    public User_actionGet userActivityAction;

    public Port_actionGet()
    {
        if (DataPort.user != null)
        {
            DataPort.user.OnValueChanged += LoadActionGet;
        }
    }

    public void LoadActionGet(User user, JsonData jd)
    {
        if (jd == null) return;

        // Only change payloads carrying actGet or actGetTime trigger a reload, and the values are
        // read from user, not from jd.
        if (((IDictionary)jd).Contains("actGet") || ((IDictionary)jd).Contains("actGetTime"))
        {
            if (userActivityAction == null)
            {
                userActivityAction = new User_actionGet(user.actGet, user.actGetTime);
            }
            else
            {
                userActivityAction.Load(user.actGet, user.actGetTime);
            }
        }
    }

    public void LoadActionGet(JsonData jsonData)
    {
        if (userActivityAction == null)
        {
            userActivityAction = new User_actionGet(jsonData);
        }
        else
        {
            userActivityAction.SetData(jsonData);
        }
    }

    public void Destroy()
    {
        if (DataPort.user != null)
        {
            DataPort.user.OnValueChanged -= LoadActionGet;
        }
    }
}
