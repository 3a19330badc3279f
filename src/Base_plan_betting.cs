/*
 * Reads num and a cost that may carry a label before a ':' from a LitJson object.
 */
using System;
using System.Collections;
using UnityEngine;

public class Base_plan_betting
{
	public Base_plan_betting(LitJson.JsonData p)
	{
		if (((IDictionary)p).Contains("num"))
		{
			num = int.Parse(p["num"].ToString());
		}

		if (((IDictionary)p).Contains("cost"))
		{
			//Float:1.00   VIP:1.05   all:1.05
			string[] str = p["cost"].ToString().ToArray(':');
			if (str != null)
			{
				// When the split gives more than one part, the text after the first ':' becomes
				// the cost, so "VIP:5" gives 5. Text with no ':' is parsed whole.
				if (str.Length > 1)
				{//Float:1.00  VIP:1.05
					cost = int.Parse(str[1]);
				}
				else
				{
					cost = int.Parse(str[0]);
				}
			}
			else
			{
				cost = int.Parse(p["cost"].ToString());
			}
		}
	}

	[SimpleSQL.PrimaryKey]
	public int num {get;set;}
	public int cost {get;set;}
}
