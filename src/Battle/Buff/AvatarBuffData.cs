/*
 * Parses the buff JSON into one AvatarOnceData per element of its avatar array, holding hpR, atkR,
 * defWR and defMR. It then runs the base parsing.
 */
using System.Collections.Generic;
using UnityEngine;
using Battle.Effect;
using LitJson;

namespace Battle.Buff
{
	public class AvatarOnceData
	{
		public float hpR;
		public float atkR;
		public float defWR;
		public float defMR;
	}
	public class AvatarBuffData : BaseBuff.BaseBuffData
	{
		public List<AvatarOnceData> listDatas;
		public User_skill_buff userSkillBuff;

		//属性金身
		public override void ResolveData(BaseBuff buff)
		{
			JsonData jsonData = JsonMapper.ToObject(buffData);//传表内容

			listDatas = new List<AvatarOnceData>();
			// Each element needs all four keys. A missing key or non-numeric text throws, and
			// float.Parse reads the text with the current culture.
			for (int i = 0, j = jsonData["avatar"].Count; i < j; i++)
			{

				JsonData avatar = jsonData["avatar"][i];
				AvatarOnceData aod = new AvatarOnceData();
				aod.hpR = float.Parse(avatar["hpR"].ToString());
				aod.atkR = float.Parse(avatar["atkR"].ToString());
				aod.defWR = float.Parse(avatar["defWR"].ToString());
				aod.defMR = float.Parse(avatar["defMR"].ToString());
				listDatas.Add(aod);
			}
			base.ResolveData(buff);
		}

		#region private Method
		private void TimeEnd()
		{
		}
		#endregion
	}
}
