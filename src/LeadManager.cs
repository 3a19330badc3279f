/*
 * Makes non-leader roles follow their team leader in formation. CheckLead picks, per side, the
 * first role flagged as leader and points the others at it. In Team mode, each follower's Update
 * asks the leader's GetPosInLeader for a slot, computes a target x from the leader's facing, which
 * is applied after a delay, and either moves there or looks for a target near the leader, leaving
 * Team mode when it finds one. BefortAction lets a follower that has drifted far from the leader
 * switch into Team mode.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// 跟随列队
/// </summary>
public class LeadManager : MonoBehaviour 
{
	/// <summary>
	/// 跟随距离宽度
	/// </summary>
	private const float LEAD_DIS = 2f;
	/// <summary>
	/// 跟随位置
	/// </summary>
	private const float LEAD_POS = 3;
    /// <summary>
    /// 列队间距
    /// </summary>
    private const float LEAD_POS2 = 1.5f;
	/// <summary>
	/// 最大距离 距离主角太远则设置回归
	/// </summary>
	private const float LEAD_MAX = 8;
	/// <summary>
	/// 0-1之间 因为不要主角一跑都跟随
	/// </summary>
	private const float LEAD_MAX_RATIO = 0.6f;
	/// <summary>
	/// 跟随战斗 主角攻击时攻击跟随者才进入战斗
	/// </summary>
	private const float LEAD_ATK = 4;
	/// <summary>
	/// 时间取面向 防止因为侧跟摇摆不前
	/// </summary>
	private const float TIME_FACE = 1;

    private SideStageObject listFriendSide;

	/// <summary>
	/// 是否是队长
	/// </summary>
	private bool isLeader;

	private RoleBase leaderRole;
	/// <summary>
	/// leaderFaceLast tracks the leader's latest facing; leaderFaceJudge is the facing used to
	/// place the slot and is only updated 1 to 1.5 seconds after a change.
	/// </summary>
	private string leaderFaceLast;
	private string leaderFaceJudge;
	private RoleBase _curRole;
	private RoleBase curRole
	{
		get
		{
			if (_curRole == null)
			{
				_curRole = GetComponent<RoleBase>();
			}
			return _curRole;
		}
	}
	private LeadManager _leader;
	private LeadManager leader
	{
		get 
		{ 
			if (leaderRole != null && _leader == null)
			{
				_leader = leaderRole.GetComponent<LeadManager>();
			}
			return _leader; 
		}
	}
	/// <summary>
	/// Only filled on the leader's component, by followers calling GetPosInLeader.
	/// </summary>
	private List<LeadManager> _listBack = new List<LeadManager>();
	private List<LeadManager> _listFront = new List<LeadManager>();
	
	public bool isCanLead 
	{
		get { return isLeader; }
	}
	public bool isCanFollow
	{
		get { return !isLeader && leaderRole != null && !curRole.IsDie && !curRole.IsInDie && leader.isCanLead; }
	}

	/// <summary>
	/// 队形顺序
	/// </summary>
	private int GetPosInLeader(LeadManager follow)
	{
		if (!follow.isCanFollow)
		{
			return 0;
		}
		List<LeadManager> list;
		int mul;
		if (follow.curRole.career == 1)
		{
			list = _listFront;
			mul = 1;
		}
		else
		{
			list = _listBack;
			mul = -1;
		}
		if (!list.Contains(follow))
		{
			list.Add(follow);
		}
		for (int i = 0, max = list.Count; i < max; i++)
		{
			LeadManager item = list[i];
			if (!item.isCanFollow)
			{
				list.Remove(item);
				i--;
				max--;
			}
		}
		return (list.IndexOf(follow) + 1) * mul;
	}

	private LeadType curLeadType;
	/// <summary>
	/// Team is entered only if FindSelectForFollow leaves the find type as Follow; otherwise the
	/// current mode is kept.
	/// </summary>
	private void StartType(LeadType type)
	{
		switch (type)
		{
		case LeadType.Team:
			curRole.findAtkArm.FindSelectForFollow();
			if (curRole.findAtkArm.curFindType == FindAtkArmType.Follow)
			{
				curLeadType = type;
			}
			break;
		default:
			curLeadType = type;
			break;
		}
	}

	/// <summary>
	/// Returns false only on the call that switches to Team; when more than 8 units from the leader
	/// in x, each call has a 0.6 chance of doing so.
	/// </summary>
	public bool BefortAction()
	{
		if (!isCanFollow)
		{
			return true;
		}
		switch (curLeadType)
		{
		case LeadType.None:
			float dis = Mathf.Abs(curRole.m_transform.position.x - leaderRole.m_transform.position.x);
			if (dis > LEAD_MAX && Random.Range(0, 1f) < LEAD_MAX_RATIO)
			{
				StartType(LeadType.Team);
				return false;
			}
			break;
		}
		return true;
	}

    public void SetLead(bool _isLeader, RoleBase _leader)
    {
		isLeader = _isLeader;
		leaderRole = _leader;

		if (!isLeader && leaderRole)
		{
			// Takes the leader's facing immediately, so the first slot is placed without the
			// delay.
			ResetJudge(true);
		}
    }

	/// <summary>
	/// CancelInvoke keeps only the latest facing change pending.
	/// </summary>
	private void ResetJudge(bool faceJudgeNow = false)
	{
		leaderFaceLast = leaderRole.Face;
		if (faceJudgeNow)
		{
			leaderFaceJudge = leaderFaceLast;
		}
		else
		{
			CancelInvoke("UpdateFaceJudge");
			Invoke("UpdateFaceJudge", TIME_FACE + Random.Range(0, 0.5f));
		}
	}

	private void UpdateFaceJudge()
	{
		leaderFaceJudge = leaderFaceLast;
	}

    void Update() 
    {
		if (isLeader)
		{
			return;
		}
        if (leaderRole == null || leader == null)
        {
			if (curLeadType == LeadType.Team)
			{
				StartType(LeadType.None);
			}
            return;
        }
		if (leaderRole.IsDie || leaderRole.IsInDie)
		{
			// After the leader dies, isCanFollow turns false; on the next frame the null-leader
			// branch drops Team mode.
			leaderRole = null;
		}
		if (!isCanFollow)
        {
            return;
        }

		if (leaderRole.Face != leaderFaceLast)
		{
			ResetJudge(false);
		}

		switch (curLeadType)
		{
		case LeadType.Team:
			float _leaderX = leaderRole.m_transform.position.x;
			float _curX = curRole.m_transform.position.x;
			float _posX = 0f;
			
			int posInType = leader.GetPosInLeader(this);
			// Example: slot -2 gives 3 + 1 * 1.5 = 4.5, signed -4.5; with the leader at x 10
			// facing right, the target is 5.5. Slot 1 gives 3, so the target is 13.
			_posX = LEAD_POS + (Mathf.Abs(posInType) - 1) * LEAD_POS2;
			_posX = _posX * posInType / Mathf.Abs(posInType);
			_posX = leaderFaceJudge == "right" ? _leaderX + _posX : _leaderX - _posX;
			// A 2-unit dead zone: closer than that, the follower looks for a target near the
			// leader instead of moving.
			if (Mathf.Abs(_posX - _curX) > LEAD_DIS)
			{
				curRole.MoveTo(_posX);
			}
			else
			{
				curRole.findAtkArm.FindSelectForFollowAtk(leaderRole);
				if (curRole.findAtkArm.curArm != null)
				{
					StartType(LeadType.None);
				}
			}
			break;
		}
		// Whenever curRole.pAarm is null, Team mode is requested again, each frame.
		if (curRole.pAarm == null)
		{
			StartType(LeadType.Team);
		}
	}

	public string Log(bool print = false)
	{
		string res = string.Empty;
		res += "curLeadType:" + curLeadType;
		if (print)
		{
			Debug.Log(res);
		}
		return res;
	}

    
    void OnDestroy()
    {
        listFriendSide = null;
		leaderRole = null;
		_curRole = null;
		_leader = null;
		_listBack = null;
		_listFront = null;
    }

    /// <summary>
    /// Both sides' role lists must be filled first. If no role is flagged as leader, followers
    /// receive a null leader and SetLead skips reading a facing.
    /// </summary>
    public static void CheckLead()
    {
        System.Action<List<RoleBase>> func = (List<RoleBase> l) =>
        {
            RoleBase leadRole = null;
            for (int i = 0, max = l.Count; i < max; i++)
            {
                RoleBase role = l[i];
                if (role.Data.leader)
                {
                    leadRole = role;
					if (leadRole.leader != null)
					{
                    	leadRole.leader.SetLead(true, null);
					}
                    break;
                }
            }
            for (int i = 0, max = l.Count; i < max; i++)
            {
                RoleBase role = l[i];
                if (!role.Data.leader && role.leader != null)
                {
                    role.leader.SetLead(false, leadRole);
                }
            }
        };
        func(GameInfo.SelfSideStageObjects.RoleList);
		func(GameInfo.OpponentStageObjects.RoleList);
    }
}
