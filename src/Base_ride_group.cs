//------------------------------------------------------------------------------
//  此代码是通过SuperMap自动生成，请不要更改。
//------------------------------------------------------------------------------

using System.Collections.Generic;
using SimpleSQL;


public class Base_ride_group
{
	[PrimaryKey]
    public int id { set; get; }

	public int sort { set; get; }

    private List<Base_ride> rides = null;
    /// <summary>
    /// On first read, fills the list from DataPort.ride.ListBase with every ride whose groupId
    /// matches this id. Later reads reuse that list. Setting null forces a fresh search, and any
    /// other value replaces it.
    /// </summary>
    public List<Base_ride> Rides
    {
        get
        {
            if (rides == null)
            {
                rides = DataPort.ride.ListBase.FindAll(d => d.groupId == this.id);
            }
            return rides;
        }
        set
        {
            rides = value;
        }
    }

}
