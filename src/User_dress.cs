using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// One outfit piece the player owns: did names its base_dress row; equip above 0 when worn.
/// </summary>
public class User_dress
{
    /// <summary>
    /// Shared sum of Property over every owned piece, rebuilt only after UpdatePerminentProperty
    /// clears it.
    /// </summary>
    private static Property perminentProperty = null;

    public User_dress()
    {
    }

    public User_dress(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }
    public int did { get; set; }
    public int equip { get; set; }

    private Base_dress baseDress;
    private Property property;

    public void SetData(JsonData data)
    {
        IDictionary ti = data;
        if (ti.Contains("id"))
            id = int.Parse(data["id"].ToString());
        if (ti.Contains("uid"))
            uid = int.Parse(data["uid"].ToString());
        if (ti.Contains("did"))
        {
            did = int.Parse(data["did"].ToString());
            baseDress = null;
            property = null;
        }
        if (ti.Contains("equip"))
            equip = int.Parse(data["equip"].ToString());
    }

    public Base_dress BaseDress
    {
        get
        {
            if (baseDress == null || baseDress.id != did)
            {
                baseDress = DataPort.dress.ListBaseDress.Find(d => d.id == did);
            }
            return baseDress;
        }
    }

    public Property Property
    {
        get
        {
            if (property == null)
            {
                property = BaseDress == null ? new Property() : new Property(BaseDress);
            }
            return property;
        }
    }

    public static Property PerminentProperty
    {
        get
        {
            if (perminentProperty == null)
            {
                perminentProperty = new Property();
                List<User_dress> myUserDress = DataPort.dress.GetUserDresses();
                foreach (User_dress userDress in myUserDress)
                {
                    perminentProperty += userDress.Property;
                }
            }
            return perminentProperty;
        }
    }

    /// <summary>
    /// Call after owned pieces change so PerminentProperty is summed again.
    /// </summary>
    public static void UpdatePerminentProperty()
    {
        perminentProperty = null;
    }
}
