/*
 * Holds lv, fight and an award JSON string that is parsed on demand.
 */
using UnityEngine;

public class Base_power_award
{
    public Base_power_award()
    {}
    
    public int lv{get;set;}
    public int fight{get;set;}
    public string award{get;set;}
    public LitJson.JsonData awardData;
    public LitJson.JsonData AwardData
    {
    	get
    	{
    		// Parses award only while awardData is null. An empty or null award returns null, and
    		// a value already assigned to the public field is returned as it is.
    		if (awardData == null && !string.IsNullOrEmpty(award))
    		{
    			awardData = LitJson.JsonMapper.ToObject(award);
    		}
    		return awardData;
    	}
    }
}
