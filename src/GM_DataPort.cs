/*
 * Holds the GM command entries, loading them from the base_GMData table on first read and finding
 * one by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class GM_DataPort : MonoBehaviour {

    public List<Base_GMData> baseData;
    public List<Base_GMData> listData
    {
        get
        {
            // The first read queries with empty filter arguments; later reads reuse the cached
            // list until it is set to null.
            if(baseData == null)
            {
                baseData = Singleton.Instance.DBH.SelectDB<Base_GMData>("base_GMData", string.Empty, string.Empty);
            }
            return baseData;
        }
        set
        {
            baseData = value;
        }
    }

    public Base_GMData getBaseDataFirst(int id)
    {
        Base_GMData bData = null;
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].id == id)
            {
                bData = listData[i];
                break;
            }
        }
        return bData;
    }

    void Destort()
    {
        listData.Clear();
        listData = null;
    }

}
