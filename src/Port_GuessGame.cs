/*
 * Keeps the player's guess-game record, creating it on the first Load and updating it after that,
 * and notifies OnValueChange after every load.
 */
using System;
using LitJson;

public class Port_GuessGame : IPort
{
    public User_gameGuess userGuess;

    public Action<User_gameGuess> OnValueChange;

    public void Load(JsonData jdata)
    {
        if (userGuess == null)
        {
            userGuess = new User_gameGuess(jdata);
        }
        else
        {
            userGuess.SetData(jdata);
        }

        if (OnValueChange != null)
        {
            OnValueChange(userGuess);
        }
    }

    public void Destroy()
    {
        if (OnValueChange != null)
        {
            OnValueChange = null;
        }
    }

    public bool IsHasTimes()
    {
        // Times remain only while a record exists and GetLeastCount is above zero.
        if (userGuess != null && userGuess.GetLeastCount() > 0)
        {
            return true;
        }
        return false;
    }
}
