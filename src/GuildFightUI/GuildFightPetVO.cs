/*
 * Holds one pet's data for guild fights, filled from a JSON object or from pid, level and grow.
 */
namespace GuildFightUI
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// 宠物数据
	/// </summary>
	public class GuildFightPetVO
	{
		public string name = string.Empty;
		public int uid = 0;
		public int lv = 0;
		public int grow = 0;
		public int pid = 0;
		public int rid = 0;
		/// <summary>
		/// 0为死亡
		/// </summary>
		public int hp = -1;

		/// <summary>
		/// Each key is read only when it is present, and missing keys keep the field defaults.
		/// Numeric fields are parsed from the value's string form. Neither constructor sets hp, so
		/// a new instance holds -1.
		/// </summary>
		public GuildFightPetVO(LitJson.JsonData jd)
		{
			System.Collections.IDictionary keys = jd;
			if (keys.Contains("uid"))
			{
				this.uid = int.Parse(jd["uid"].ToString());
			}
			if (keys.Contains("lv"))
			{
				this.lv = int.Parse(jd["lv"].ToString());
			}
			if (keys.Contains("grow"))
			{
				this.grow = int.Parse(jd["grow"].ToString());
			}
			if (keys.Contains("pid"))
			{
				this.pid = int.Parse(jd["pid"].ToString());
			}
			if (keys.Contains("rid"))
			{
				this.rid = int.Parse(jd["rid"].ToString());
			}
			if (keys.Contains("name"))
			{
				this.name = jd["name"].ToString();
			}
		}

		public GuildFightPetVO( int _pid,int _lv,int _grow)
		{
			this.pid = _pid;
			this.lv = _lv;
			this.grow = _grow;
		}
	}
}
