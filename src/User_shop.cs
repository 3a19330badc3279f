/*
 * Holds a user's shop refresh record, read from a LitJson object by SetData.
 */
using SimpleSQL;
using LitJson;
public class User_shop {
    
	public User_shop() {
	}

    public User_shop(JsonData data)
    {
        SetData(data);
    }
    /// <summary>  
    /// 设定用户id  
    /// </summary>  
    [PrimaryKey]  
    public int id
    {  
        get;  
        set;  
    }
    /// <summary>
    /// 角色唯一ID
    /// </summary>
    public string uid{ get; set; }
    /// <summary>
    /// 商店刷新时间
    /// </summary>
    public int serverTime { get; set; }

    public void SetData(JsonData data)
    {
        id = (int) data["id"];
        // uid must be a JSON string here, because a numeric uid makes the cast throw.
        uid = (string)data["uid"];
        serverTime = (int) data["serverTime"];
    }
}
