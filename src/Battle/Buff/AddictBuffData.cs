/*
 * Buff data that, when processed immediately, switches the buff's role to its caster's tag through
 * AddictBuff.SetTag.
 */
using UnityEngine;

namespace Battle.Buff
{
	public class AddictBuffData : BaseBuff.BaseBuffData
	{
		public override void ResolveData(BaseBuff buff)
		{
			base.ResolveData(buff);
		}

		public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
		{
			base.ImmediatelyProcessData(baseBuff, deltaTime);
			(baseBuff as AddictBuff).SetTag((owner as RoleBase).m_tag);

		}
	}
}
