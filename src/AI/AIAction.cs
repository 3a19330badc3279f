/*
 * Drives a role's automatic behaviour. SetData picks an AI data class and builds attack, idle and
 * hurt-up action lists. It then drops actions whose required status the role lacks and keeps
 * weight lists parallel to the action lists. Change picks an action: a weighted attack while the
 * role has a target arm, otherwise an idle action chosen by weight or in a loop. It sends that
 * action's first step to onChangeStatus, and OnCompleteChange walks the remaining steps. HoldOn
 * pauses automatic picks for a short time, and Update reacts when isOpen is toggled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parameters of a ToNear step; atk names the attack to use, as toNearAtkVo sets it.
/// </summary>
public class ToNearVo
{
	public string atk;
	public float sprintRate;
	public float backToMaxAtkDisRate;
	public bool canSkill=true;
}
public class WaitVo
{
	public string atk;
	public float timeWait;
	public bool canSkill=true;
}
public class ForwardVo
{
	/// <summary>
	/// Duration of the Forward step; it is read through data, so each read draws a new value.
	/// </summary>
	public RandomFloat time;
	public bool isChangeAIIntoCamera;
	public int face;
}
public class RandomFloat
{
	public float min;
	public float max;
	public RandomFloat (float min, float max)
	{
		this.min = min;
		this.max = max;
	}
	/// <summary>
	/// Each read returns a new Random.Range value between min and max, with both ends included for
	/// floats; equal bounds give exactly that value.
	/// </summary>
	public float data
	{
		get{ return Random.Range (min, max); }
	}
}
/// <summary>
/// Status name with its pick weight, built in pairs by StatusRand.
/// </summary>
public class RandomStatus
{
	public string status;
	public float weight;
	public RandomStatus (string s, float w)
	{
		status = s;
		weight = w;
	}
}
public class AIChangeVo
{
	public AIChangeType type;
	public object data;
	/// <summary>
	/// Returns only the change type's name, which the isLog output in Change prints.
	/// </summary>
	public string ToString ()
	{
		return type.ToString ();
	}
}
/// <summary>
/// One action. Its steps in list run in order, and weight is its share in weighted picks. If
/// statusJudge is set, DeleteNone removes the action unless the role has that status. force lets
/// its steps run while a HoldOn pause is active.
/// </summary>
public class AIActionVo
{
	public List<AIChangeVo> list;
	public float weight;
	public string statusJudge;
	public bool force;
}
#region 单段 AI 集合
/// <summary>
/// A list of actions and the way Change chooses among them; curLoop is the index of the last entry
/// played in Loop mode, and -1 before the first.
/// </summary>
public class AIVo
{
	public AISelectType type;
	public List<AIActionVo> data;
	public int curLoop=-1;
}
#endregion
public class AIManager:MonoBehaviour
{
	public delegate bool DelegateIsAttack();
	/// <summary>
	/// Length of a HoldOn pause and of each patrol step, in seconds.
	/// </summary>
	private const float TIME_HANDLE_HOLD=2f;				//AI 按键控制延时
	/// <summary>
	/// Lower bound of the Stay duration that SetSingleAI uses.
	/// </summary>
	private const float TIME_HANDLE_HOLD_IN_ATK_DIS=1f;
	public const float TIME_ATK_VALID=4f;					//AI 攻击有效时间
	[SerializeField]
	private bool isLog;

	public bool isOpen;									//启用AI
	/// <summary>
	/// Value of isOpen seen by the last Update, so each toggle is handled once.
	/// </summary>
	private bool isOpenLast;

	private Transform _transform;

	/// <summary>
	/// Receives each step to perform, or null when there is nothing to do.
	/// </summary>
	public System.Action<AIChangeVo> onChangeStatus;	//AI状态 的相关处理 不可修改使用环境
	public System.Action<IAIRole> onChangeArm;
	/// <summary>
	/// When set and returning true, Change picks no action and sends null.
	/// </summary>
	public DelegateIsAttack isAttacking;

	#region 
	AI.IAIData data;
	AIVo voAtk;
	/// <summary>
	/// The weight lists mirror voAtk.data, voIdle.data and voHurtUp.data index for index, so the
	/// index GetIdWeight returns is used directly on the action list.
	/// </summary>
	List<float> listAtkWeight;
	AIVo voIdle;
	List<float> listIdleWeight;
	AIVo voHurtUp;
	List<float> listHurtWeight;
	/// <summary>
	/// Action whose steps are running; OnCompleteChange looks up the finished step in it.
	/// </summary>
	AIActionVo curActionVo;
	/// <summary>
	/// Cached toNearId result; it stays -1 until a ToNear attack is found.
	/// </summary>
	int _toNearId=-1;
	#endregion

	#region property
	public bool isAuto
	{
		// Automatic picking needs AI switched on and no HoldOn pause active.
		get{ return isOpen && !isHandleHold; }
	}
	public IAIRole curArm
	{
		get{ return curRole==null || curRole.findAtkArm==null?null:curRole.findAtkArm.curArm; }
	}
	public bool isHandleHold
	{
		get;
		private set;
	}
	FindAtkArm findAtkArm
	{
		get{ return curRole.findAtkArm; }
	}
	#endregion

	void Awake ()
	{
		_transform = gameObject.transform;
	}

	#region
	/// <summary>
	/// Reads a flat list of name and weight pairs and keeps only the pairs whose status the role
	/// has. Weights are parsed from text, and a trailing odd element is ignored because count is
	/// Length/2. Example: ("A", 30, "B", 10) with only A present gives one entry, A:30.
	/// </summary>
	List<RandomStatus> StatusRand (params object[] list)
	{
		List<RandomStatus> listRS = new List<RandomStatus> ();
		for (int i = 0,count=list.Length/2; i < count; i++)
		{
			if (curRole.IsExistStatus (list [i * 2].ToString ()))
			{
				listRS.Add (new RandomStatus (list [i * 2].ToString (), float.Parse (list [i * 2 + 1].ToString ())));
			}
		}
		return listRS;
	}
	/// <summary>
	/// Idle set with a single Stay step of weight 1 and no duration data, so a weighted pick always
	/// chooses it.
	/// </summary>
	void IdleStandData ()
	{
		voIdle = new AIVo ();
		voIdle.data = new List<AIActionVo> ();
		AIActionVo avo = new AIActionVo ();
		avo.weight = 1f;
		avo.list = new List<AIChangeVo> ();
		AIChangeVo cvo = new AIChangeVo ();
		cvo.type = AIChangeType.Stay;
		avo.list.Add (cvo);
		voIdle.data.Add (avo);
	}
	/// <summary>
	/// Loop idle set played in order: Forward for 2 s, Stay for 2 s, then a ChangeFace step.
	/// Weights are left at 0 because Loop mode does not read them.
	/// </summary>
	void IdlePatrolData ()
	{
		voIdle = new AIVo ();
		voIdle.type = AISelectType.Loop;
		voIdle.data = new List<AIActionVo> ();
		AIActionVo avo = new AIActionVo ();
		avo.list = new List<AIChangeVo> ();
		AIChangeVo cvo = new AIChangeVo ();
		cvo.type = AIChangeType.Forward;
		ForwardVo fvo = new ForwardVo ();
		fvo.time = new RandomFloat (TIME_HANDLE_HOLD, TIME_HANDLE_HOLD);
		cvo.data = fvo;
		avo.list.Add (cvo);
		voIdle.data.Add (avo);

		avo = new AIActionVo ();
		avo.list = new List<AIChangeVo> ();
		cvo = new AIChangeVo ();
		cvo.type = AIChangeType.Stay;
		cvo.data = new RandomFloat (TIME_HANDLE_HOLD, TIME_HANDLE_HOLD);
		avo.list.Add (cvo);
		voIdle.data.Add (avo);

		avo = new AIActionVo ();
		avo.list = new List<AIChangeVo> ();
		cvo = new AIChangeVo ();
		cvo.type = AIChangeType.ChangeFace;
		avo.list.Add (cvo);
		voIdle.data.Add (avo);
	}
	IAIRole _curRole;
	/// <summary>
	/// Looked up once from this GameObject and then cached.
	/// </summary>
	IAIRole curRole
	{
		get
		{
			if (_curRole == null)
			{
				_curRole = GetComponent<IAIRole> ();
			}
			return _curRole;
		}
	}

	#endregion

	public void ResetSide ()
	{
		Change ();
	}

	public void SetData (AIAtkType AI, AIIdleType AIIdle=AIIdleType.Stand)
	{
		// Unlisted types fall back to CommonData.
		switch (AI)
		{
			case AIAtkType.Test: data = new global::AI.TestData (); break;
			case AIAtkType.Common: data = new global::AI.CommonData (); break;
			case AIAtkType.Brave: data = new global::AI.BravenData (); break;
			case AIAtkType.BravenElite: data = new global::AI.BravenEliteData (); break;
			case AIAtkType.Clever: data = new global::AI.CleverData (); break;
			case AIAtkType.CleverElite: data = new global::AI.CleverEliteData (); break;
			case AIAtkType.BossEye: data = new global::AI.BossEyeData (); break;
			case AIAtkType.BossSpider: data = new global::AI.BossSpiderData (); break;
			case AIAtkType.Hero: data = new global::AI.HeroData (); break;
			case AIAtkType.HeroHand: data = new global::AI.HeroHandData (); break;
			case AIAtkType.None: data = new global::AI.NoneData (); break;
			case AIAtkType.Dragon: data =new global::AI.DragonData (); break;
			case AIAtkType.Pharaoh: data = new global::AI.PHaraohData (); break;
			case AIAtkType.AtkBuilding: data = new global::AI.AtkBuildingData(); break;
			case AIAtkType.BoarForward: data = new global::AI.Forward(); break;
			case AIAtkType.Vampire: data = new global::AI.VampireData(); break;
			default: data = new global::AI.CommonData (); break;
		}
		voAtk = data.AtkData ();
		voHurtUp = data.HurtUpData ();
		// Other idle types leave voIdle as it was.
		switch (AIIdle)
		{
			case AIIdleType.Stand: IdleStandData (); break;
			case AIIdleType.Patrol: IdlePatrolData (); break;
		}
		// Must run before the weight lists are built, so that the weight lists match the filtered
		// action lists.
		DeleteNone ();
		listAtkWeight = new List<float> ();
		for (int i = 0,count=voAtk.data.Count; i < count; i++)
		{
			listAtkWeight.Add (voAtk.data [i].weight);
		}
		listIdleWeight = new List<float> ();
		for (int i = 0, count=voIdle.data.Count; i < count; i++)
		{
			listIdleWeight.Add (voIdle.data [i].weight);
		}
		listHurtWeight = new List<float> ();
		for (int i = 0,count=voHurtUp.data.Count; i < count; i++)
		{
			listHurtWeight.Add (voHurtUp.data [i].weight);
		}
	}
	void DeleteNone ()
	{
		System.Action<AIVo> DeleteNone = (AIVo aivo) =>
		{
			// Removes entries in place and steps i and count back, so the element shifted into
			// slot i is checked next.
			for (int i = 0, count=aivo.data.Count; i < count; i++)
			{
				if (!string.IsNullOrEmpty (aivo.data [i].statusJudge) && !curRole.IsExistStatus (aivo.data [i].statusJudge))
				{
					aivo.data.RemoveAt (i);
					i--;
					count--;
				}
			}
		};
		DeleteNone.Invoke (voAtk);
		DeleteNone.Invoke (voIdle);
		DeleteNone.Invoke (voHurtUp);
	}
	public void StartAI (bool open)
	{
		isOpen = isOpenLast = open;
	}
	int toNearId
	{
		get
		{
			// While no ToNear attack exists, the result stays -1 and each read rescans.
			if (_toNearId != -1)return _toNearId;
			for (int i = 0,count=voAtk.data.Count; i < count; i++)
			{
				if (voAtk.data [i].list [0].type == AIChangeType.ToNear)
				{
					_toNearId = i;
					break;
				}
			}
			return _toNearId;
		}
	}
	/// <summary>
	/// Forced two-step action built fresh on each read: ToNear with attack "Attack1", then
	/// AttackCur.
	/// </summary>
	public AIActionVo toNearAtkVo
	{
		get
		{
			AIActionVo avo = new AIActionVo ();
			avo.weight = 65f;
			avo.list = new List<AIChangeVo> ();
			AIChangeVo cvo = new AIChangeVo ();
			cvo.type = AIChangeType.ToNear;
			ToNearVo nvo = new ToNearVo ();
			nvo.atk = "Attack1";
			cvo.data = nvo;
			avo.list.Add (cvo);

			cvo = new AIChangeVo ();
			cvo.type = AIChangeType.AttackCur;
			avo.list.Add (cvo);
			avo.force = true;
			return avo;
		}
	}
	/// <summary>
	/// Forced single Forward step facing face; both bounds are 999999, so its duration is exactly
	/// that.
	/// </summary>
	public AIActionVo forward (int face=0)
	{
			AIActionVo avo = new AIActionVo ();
			avo.weight = 65f;
			avo.list = new List<AIChangeVo> ();
			AIChangeVo cvo = new AIChangeVo ();
			cvo.type = AIChangeType.Forward;
			ForwardVo fvo = new ForwardVo ();
			fvo.face = face;
			fvo.time = new RandomFloat (999999, 999999);
			cvo.data = fvo;
			avo.list.Add (cvo);
			avo.force = true;
			return avo;
	}
	/// <summary>
	/// Forced Stand step whose duration is drawn between min and max each time data is read.
	/// </summary>
	public AIActionVo StandAi (float min,float max)
	{
		AIActionVo avo = new AIActionVo ();
		avo.weight = 65f;
		avo.list = new List<AIChangeVo> ();
		AIChangeVo cvo = new AIChangeVo ();
		cvo.type = AIChangeType.Stand;
		cvo.data = new RandomFloat (min, max);
		avo.list.Add (cvo);
		avo.force = true;
		return avo;
	}
	/// <summary>
	/// 只更改，不加载
	/// </summary>
	public void Change ()
	{
		// Stays null, so null is sent to onChangeStatus, when AI is not automatic, isAttacking
		// returns true, or the chosen list has no entries.
		AIActionVo avo = null;
		if (isAuto == true)
		{
			bool isHandle = true;
			if (isHandle && isAttacking != null)
			{
				isHandle = !isAttacking ();
			}
			if (isHandle)
			{
				int n;
				// A target arm selects the attack list; without one, the idle list is used.
				if (curArm != null)
				{
					if (listAtkWeight != null && listAtkWeight.Count > 0)
					{
						//战斗开始后前5秒不会回走
						if (FightPause.runTime - curRole.timeStart <= 5)
						{
							// In the first 5 seconds of a fight, up to 100 weighted draws skip
							// actions that start with Back. If all 100 draws are Back, k reaches 0
							// and no action is chosen.
							int k = 100;
							n = 0;
							while (k > 0)
							{
								n = GameData.GetIdWeight (listAtkWeight);
								if (voAtk.data [n].list [0].type == AIChangeType.Back)
								{
									k--;
								} else
								{
									break;
								}
							}
							if(k>0)
							avo = voAtk.data [n];
						} else
						{
							// With isSkillForStart, the first ToNear attack is taken instead of a
							// weighted draw.
							if (curRole.Data.isSkillForStart)
							{
								n = toNearId;
							} else
							{
								n = GameData.GetIdWeight (listAtkWeight);
							}
							avo = voAtk.data [n];
						}
					}
				} else if (listIdleWeight != null && listIdleWeight.Count > 0)
				{
					if (voIdle.type == AISelectType.RandomWeight)
					{
						n = GameData.GetIdWeight (listIdleWeight);
						avo = voIdle.data [n];

					} else if (voIdle.type == AISelectType.Loop)
					{
						// Wraps the loop: with 3 entries, curLoop runs 0, 1, 2, then resets to -1
						// and increments to 0.
						if (voIdle.curLoop >= voIdle.data.Count - 1)
						{
							voIdle.curLoop = -1;
						}
						voIdle.curLoop++;
						avo = voIdle.data [voIdle.curLoop];
					}
				}
			}
		}
		Change (avo);
	}
	/// <summary>
	/// 只更改，不加载
	/// </summary>
	public void Change (AIActionVo avo)
	{
		// Records the action so OnCompleteChange can advance through it, then sends its first
		// step.
		curActionVo = avo;
		Change (avo!=null?avo.list [0]:null,avo!=null&&avo.force);
	}
	void Change (AIChangeVo cvo,bool force)
	{
		// Without force, a HoldOn pause blocks the step, and listeners get null instead.
		if (cvo == null || !force&&isHandleHold)
		{
			if (onChangeStatus != null)
			{
				onChangeStatus (null);
			}
			return;
		}
		if (isLog)
		{
			Debug.Log (cvo.ToString ());
		}
		if (onChangeStatus != null)
		{
			// A ChangeAtkAction step is never forwarded; it makes Change pick a new action
			// instead.
			if (cvo.type == AIChangeType.ChangeAtkAction)
			{
				Change ();
			} else
			{
				onChangeStatus.Invoke (cvo);
			}
		}
	}

	public void CaseType (AIChangeVo vo)
	{
		// Passes the step to the AI data class, with the role cast to RoleBase.
		data.CaseType (vo,curRole as RoleBase);
	}
	/// <summary>
	/// Each call restarts the 2-second pause; the call does nothing while AI is off.
	/// </summary>
	public void HoldOn ()
	{
		if (isOpen==false)
		{
			return;
		}
		this.isHandleHold = true;
		CancelInvoke ("Recovery");
		Invoke ("Recovery", TIME_HANDLE_HOLD);
	}
	void Recovery ()
	{
		this.isHandleHold = false;
		// Re-picks an action unless FightTypeFights.OnEndHoldAI returns true.
		if (FightTypeFights.OnEndHoldAI () == false)
		{
			Change ();
		}
	}
	/// <summary>
	/// Called when a step finishes. The next step of the current action runs with the action's
	/// force flag. After the last step, or when cvo is not in the action, a new action is picked.
	/// </summary>
	public void OnCompleteChange (AIChangeVo cvo)
	{
		if (curActionVo == null || cvo == null)
		{
			Change ();
		} else
		{
			bool isCompleted = false;
			for (int i = 0, count=curActionVo.list.Count; i < count; i++)
			{
				// AIChangeVo keeps the default object hash, so this matches the same step
				// instance.
				if (curActionVo.list [i].GetHashCode () == cvo.GetHashCode ())
				{
					isCompleted = true;
					//下一个
					if (i < count - 1)
					{
						Change (curActionVo.list [i + 1], curActionVo.force);
					}
					//结束
					else
					{
						Change ();
					}
					break;
				}
			}
			if (isCompleted == false)
			{
				Change ();
			}
		}
	}

	/// <summary>
	/// 会强行更改
	/// </summary>
	public void BreakAI ()
	{
		if(!isAuto)
		{return;}
		Change ();
	}

	/// <summary>
	/// True when the target arm is selectable and within focusDis, measured along x only.
	/// </summary>
	bool TargetInFocus ()
	{
		bool status = false;
		Vector3 posSelf = this._transform.position;
		if (curArm != null && curArm.canSelected)
		{
			Vector3 posTarget = curArm.gameObject.transform.position;
			float dis = Mathf.Abs (posSelf.x - posTarget.x);
			if (dis <= curRole.focusDis)status = true;
		}
		return status;
	}

	public void CheckArm ()
	{
	}
	/// <summary>
	/// Runs a one-step action outside the stored lists: Stay for 1 to 2 seconds, or Forward for
	/// 999999 with isChangeAIIntoCamera set. It is not forced, so a HoldOn pause blocks it.
	/// </summary>
	public void SetSingleAI (AIChangeType type)
	{
		AIActionVo avo = new AIActionVo ();
		avo.weight = 3f;
		avo.list = new List<AIChangeVo> ();
		AIChangeVo cvo = new AIChangeVo ();
		switch (type)
		{
			case AIChangeType.Stay:
				cvo.type = AIChangeType.Stay;
				cvo.data = new RandomFloat (TIME_HANDLE_HOLD_IN_ATK_DIS, TIME_HANDLE_HOLD);
				break;
			case AIChangeType.Forward:
				cvo.type = AIChangeType.Forward;
				ForwardVo fvo = new ForwardVo ();
				fvo.time = new RandomFloat (999999, 999999);
				fvo.isChangeAIIntoCamera = true;
				cvo.data = fvo;
				break;
		}
		avo.list.Add (cvo);
		Change (avo);
	}

	void Update ()
	{
		// Reacts to isOpen changes made directly on the field, but only once SetData has built
		// voAtk.
		if (isOpenLast != isOpen&&voAtk!=null)
		{
			isOpenLast = isOpen;
			if (isOpenLast == false)
			{
				// Switching off plays a short Stay.
				SetSingleAI (AIChangeType.Stay);
			} 
			else
			{
				// Switching on appends a ToNear action to voAtk.data and runs it. listAtkWeight is
				// not rebuilt, so weighted draws never choose the new entry.
				AIActionVo avo = new AIActionVo ();
				avo.weight = 3f;
				avo.list = new List<AIChangeVo> ();
				AIChangeVo cvo = new AIChangeVo ();
				cvo.type = AIChangeType.ToNear;
				avo.list.Add (cvo);
				this.voAtk.data.Add (avo);
				Change (avo);
			}
		}
	}
	IAIRole _lastArm;
	void OnChangeArm ()
	{
		if (_lastArm != curArm)
		{
			Change ();
		}
	}
	#region basic
	/// <summary>
	/// Called after a stand-up. Picks a hurt-up action by weight, or falls back to Change when
	/// SetData has not run.
	/// </summary>
	public void OnEndStandUp ()
	{
		if (listHurtWeight == null)
		{
			Change ();
		} else
		{
			int n = GameData.GetIdWeight (listHurtWeight);
			Change (voHurtUp.data [n]);
		}
	}
	void OnDestroy ()
	{
		// Drops listener references when the component is destroyed.
		onChangeStatus = null;
		isAttacking = null;
		onChangeArm = null;
	}
	#endregion
}
namespace AI
{
	public class AtkBuildingData : BaseCommon
	{
		/// <summary>
		/// One attack action with weight 85: ToNear at sprintRate 0.1, then AttackCur.
		/// </summary>
		public override AIVo AtkData ()
		{
			AIVo aivo = new AIVo ();
			aivo.data = new List<AIActionVo>();
			AIActionVo avo = new AIActionVo ();
			avo.weight = 85f;
			avo.list = new List<AIChangeVo> ();
			AIChangeVo cvo = new AIChangeVo ();
			cvo.type = AIChangeType.ToNear;
			ToNearVo tvo = new ToNearVo ();
			tvo.sprintRate = 0.1f;
			cvo.data = tvo;
			avo.list.Add (cvo);

			cvo = new AIChangeVo ();
			cvo.type = AIChangeType.AttackCur;
			avo.list.Add (cvo);
			aivo.data.Add(avo);
			return aivo;
		}
	}
}
