/*
 * Keeps every cooldown group. A role may cast only if no group blocks it, and each cast and death
 * is passed on to every group.
 */
using UnityEngine;
using System.Collections.Generic;
using Effect;

public class PublicCdManager : BaseISingleton<PublicCdManager>
{
	public const float CD_LEADER = 1f;
	public const float CD_FOLLOWER = 2f;
	public const float CD_RAND = 1f;

	List<PublicCd> listCds;

	protected override void Awake()
	{
		base.Awake();
		listCds = new List<PublicCd>();
	}

	public void Add(RoleBase _leader, List<RoleBase> _follower)
	{
		PublicCd _pCd = new PublicCd();
		_pCd.Init(_leader, _follower);
		listCds.Add(_pCd);
	}

	public bool IsCanUseSkill(RoleBase r)
	{
		bool flag = true;
		for (int i = 0, len = listCds.Count; i < len; i++)
		{
			if (flag) flag = listCds[i].IsCanUseSkill(r);
			if (!flag)
				break;
		}
		return flag;
	}

	/// <summary>
	/// A role that belongs to several groups restarts the timer of each one.
	/// </summary>
	public void UseSkill(RoleBase r)
	{
		for (int i = 0, len = listCds.Count; i < len; i++)
			listCds[i].UseSkill(r);
	}

	public void RoleDie(RoleBase r)
	{
		for (int i = 0, len = listCds.Count; i < len; i++)
		{
			// Groups that become empty are removed in place, and i and len step back so the next
			// group is not skipped.
			bool flag = listCds[i].Remove(r);
			if (flag)
			{
				listCds.RemoveAt(i);
				i--;
				len--;
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		for (int i = 0, len = listCds.Count; i < len; i++)
			listCds[i].Destroy();
	}

}
