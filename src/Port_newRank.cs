/*
 * Keeps one User_newRank, created on the first Load and updated in place after that, and passes it
 * to OnValueChange after each load; Destroy drops both.
 */
using System;
using LitJson;

public class Port_newRank : IPort
{
    public User_newRank userNewRank;
    public Action<User_newRank> OnValueChange;

    public Port_newRank()
    {

    }

    public void Load(JsonData jdata)
    {
        if (userNewRank == null)
        {
            userNewRank = new User_newRank();
        }
        userNewRank.SetData(jdata);

        if (OnValueChange != null)
        {
            OnValueChange(userNewRank);
        }
    }

    public void Destroy()
    {
        userNewRank = null;
        OnValueChange = null;
    }
}
