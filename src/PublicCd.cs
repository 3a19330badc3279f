/*
 * Shares one skill cooldown across a leader and its followers. Only followers are held back by it,
 * and a cast by any member restarts it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PublicCd
{
	
	private RoleBase leader;
	private Dictionary<int, RoleBase> follower;
	private float timeUpdate;

	public void Init(RoleBase _leader, List<RoleBase> _follower)
	{
		leader = _leader;
		follower = new Dictionary<int, RoleBase>();
		for (int i = 0, len = _follower.Count; i < len; i++)
			follower.Add(_follower[i].GetHashCode(), _follower[i]);
		timeUpdate = Time.fixedTime;
	}

	public bool IsCanUseSkill(RoleBase r)
	{
		if (r == leader || !follower.ContainsKey(r.GetHashCode()))
			return true;
		return cd == 0;
	}

	/// <summary>
	/// Example: a follower casting at fixedTime 10 with a random 0.4 sets timeUpdate to 12.4, so cd
	/// reads 1.4 at time 11.
	/// </summary>
	public void UseSkill(RoleBase r)
	{
		if (r == leader)
			timeUpdate = PublicCdManager.CD_LEADER + Time.fixedTime;
		else if (follower.ContainsKey(r.GetHashCode()))
			timeUpdate = PublicCdManager.CD_FOLLOWER + UnityEngine.Random.Range(0f, PublicCdManager.CD_RAND) + Time.fixedTime;
	}

	public bool Remove(RoleBase r)
	{
		if (r == leader)
			leader = null;
		else if (follower.ContainsKey(r.GetHashCode()))
			follower.Remove(r.GetHashCode());
		// True once the group has no leader and no followers left, which tells the manager to drop
		// it.
		return leader == null && follower.Count == 0;
	}

	public float cd { get { return Mathf.Max(0, timeUpdate - Time.fixedTime); } }

	public void Destroy()
	{
		leader = null;
		follower = null;
	}

}
