/*
 * Caches the player's ladder record and notifies OnValueChange on every load. Load creates the
 * record when it is null and updates it otherwise. removeUserLadder and Destroy clear the record
 * and the controller. The checks report false whenever no record exists.
 */
using System;
using LitJson;

public class Port_Ladder : IPort
{
    public User_ladder userLadder = new User_ladder();

    public Action<User_ladder> OnValueChange;

    public int fightLadder = -1;
    public const int DELAY_REFRESH_TIME = 3;


    private LadderController ladderController;
    public LadderController LadderController
    {
        get { return ladderController; }
        set { ladderController = value; }
    }

    public void Load(JsonData jsonData)
    {
        if (userLadder == null)
        {
            userLadder = new User_ladder(jsonData);
        }
        else
        {
            userLadder.SetData(jsonData);
        }

        if (OnValueChange != null)
        {
            OnValueChange(userLadder);
        }
    }

    public void refreshPlayers(JsonData jd)
    {
        // After removeUserLadder the record is null, so refreshes are ignored until Load creates a
        // new one.
        if (userLadder != null)
        {
            this.Load(jd);
        }
    }

    public bool isCanAddCountChanglle()
    {
        if (userLadder == null)
        {
            return false;
        }
        return userLadder.addCount > 0;
    }

    public bool isCanChanglle()
    {
        if (userLadder != null)
        {
            return userLadder.count > 0;
        }
        return false;
    }

    public bool isSparEnough()
    {
        if (userLadder != null)
        {
            // A spar balance exactly equal to the price counts as enough.
            return userLadder.addCountPrice <= DataPort.user.GetUser().spar;
        }
        return false;
    }


    public void UpdateBaseInfo()
    {
        if (ladderController != null)
        {
            ladderController.UIUpdateBaseInfo();
        }
    }

    public void removeUserLadder()
    {
        if (userLadder != null)
        {
            // The record's own remove runs before the reference is dropped.
            userLadder.remove();
        }
        userLadder = null;
        this.ladderController = null;
    }

    public void Destroy()
    {
        // fightLadder goes back to its starting value of -1.
        fightLadder = -1;
        removeUserLadder();
    }
}
