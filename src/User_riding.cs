/*
 * Plain data holder for a user's riding record, with no parsing, so callers set each property.
 */
using SimpleSQL;
using LitJson;

public class User_riding
{

    public User_riding(){

    }

    ///<summary>
    ///设定用户id
    ///</summary>
    public int id
    {
        get;
        set;
    }
    public string uid { get; set; }
    public int iid{ get; set; }
    public int slv{ get; set; }
    public int card{ get; set; }
}
