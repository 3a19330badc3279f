using System.Collections.Generic;

/// <summary>
/// The pieces of one outfit set (dsid, the set's base_dress_suit id) that the player owns.
/// </summary>
public class User_dress_suit
{
    public int uid;
    public int dsid;
    public List<User_dress> dresses = new List<User_dress>();

    public User_dress_suit()
    {
    }

    public User_dress_suit(int uid, int dsid)
    {
        this.uid = uid;
        this.dsid = dsid;
    }

    /// <summary>
    /// True when every piece of the set is owned.
    /// </summary>
    public bool IsCollected()
    {
        List<Base_dress> all = DataPort.dress.ListBaseDress.FindAll(d => d.suitId == dsid);
        foreach (Base_dress bd in all)
        {
            if (dresses.FindIndex(d => d.did == bd.id) == -1)
                return false;
        }
        return all.Count > 0;
    }
}
