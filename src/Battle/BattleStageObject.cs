/*
 * Battle base class that adds hit targeting, lock-on targets, queued forces and empty hooks for
 * animation-state timeline events to StageObject. Every target query starts in the static
 * GetTargets. It collects active scene objects by the Unity tags Player, Friend and Enemy,
 * relative to the caller's cached m_tag. The spawn, hit and blockable queries then narrow that set
 * by trigger contents, a random lock or distance. AddForce and ApplyForce queue pooled Force
 * copies, and CalculateAcceleration sums and expires them. The lock-owner arrays are shifted once
 * per physics step by a coroutine started in FixedUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseClass;
using Battle.Buff;
using Battle.Enum;
using Battle.Effect;
using Battle.SMBehaviour.Common;
using com.ootii.Physics;
using FluorineFx.Util;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// 战斗对象，用来实现战斗、Buff系统
	/// </summary>
	public class BattleStageObject : StageObject, IHit, IStateTestCamera, IStateTestFixedMirror, IStateTestHit, IStateTestParticleEffect, IStateTestProjectile, IStateTestPullIn, IStateTestSoundEffect, ITestStatePropertyEvent
	{
		/// <summary>
		/// Filled on the first HurtCollider2d read. ResetHurtCollider2d clears it, so the next read
		/// searches the children again.
		/// </summary>
		protected BoxCollider2D hurtCollider2d;

		/// <summary>
		/// Queued forces. Each entry comes from Force.Allocate and goes back through Force.Release
		/// when it is removed.
		/// </summary>
		protected List<Force> mAppliedForces = new List<Force>();

		protected IHit[] lockTargets = new IHit[0];

		/// <summary>
		/// When non-empty this overrides lockTargets in LockTargets. The RandomLockTarget branches
		/// reuse it or set it.
		/// </summary>
		public IHit[] skillLockTargets = new IHit[0];

		/// <summary>
		/// Two-slot history read by IsLockHitOwner and IsLockPullInOwner: index 0 is the current
		/// step and index 1 the previous one. CleanLockOwnerData shifts them, and index 2 is never
		/// touched in this class.
		/// </summary>
		[NonSerialized]
		protected object[] lockHitOwner = new object[3];
		protected object[] lockPullInOwner = new object[3];

		/// <summary>
		/// Returns null unless overridden.
		/// </summary>
		public virtual BuffController m_buffController
		{
			get
			{
				return null;
			}
		}

		public Force pushForce { get; set; }

		public List<Force> AppliedForces
		{
			get
			{
				return mAppliedForces;
			}
			set
			{
				mAppliedForces = value;
			}
		}

		/// <summary>
		/// Uses the transform position when no hurt collider is found among the children.
		/// </summary>
		public virtual Vector3 ActorCenter
		{
			get
			{
				if (HurtCollider2d)
				{
					return HurtCollider2d.bounds.center;
				}
				return m_transform.position;
			}
		}

		/// <summary>
		/// Top centre of the hurt collider bounds. Unlike ActorCenter it has no fallback, so it
		/// expects a HurtTrigger child with a BoxCollider2D.
		/// </summary>
		public virtual Vector3 ActorHurtColliderTop
		{
			get
			{
				return new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
			}
		}

		public virtual FightRoleVo Data
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Takes the BoxCollider2D from the first HurtTrigger found in the children. While none is
		/// found, the search repeats on every read.
		/// </summary>
		public BoxCollider2D HurtCollider2d
		{
			get
			{
				if (hurtCollider2d == null)
				{
					var trigger = GetComponentInChildren<HurtTrigger>();
					if (trigger != null)
					{
						hurtCollider2d = trigger.GetComponent<BoxCollider2D>();
					}
				}
				return hurtCollider2d;
			}
		}

		public virtual GameObject pAarm
		{
			get
			{
				return null;
			}
		}

		public void ResetHurtCollider2d()
		{
			hurtCollider2d = null;
		}

		public IHit[] SkillLockTargets
		{
			get
			{
				return skillLockTargets;
			}
			set
			{
				skillLockTargets = value;
			}
		}

		/// <summary>
		/// Returns skillLockTargets when it is non-empty. Otherwise it copies lockTargets into
		/// skillLockTargets and returns it, so reading has a side effect and both fields then point
		/// to one array. The setter writes only lockTargets.
		/// </summary>
		public virtual IHit[] LockTargets
		{
			get
			{
				if (skillLockTargets != null && skillLockTargets.Length > 0)
				{
					return skillLockTargets;
				}
				skillLockTargets = lockTargets;
				return lockTargets;
			}
			set
			{
				lockTargets = value;
			}
		}

		public bool IsDie { get; protected set; }

		public bool IsInDie { get; protected set; }

		public object[] LockHitOwner { get { return lockHitOwner; } }

		public object[] LockPullInOwner { get { return lockPullInOwner; } }

		public virtual bool canSelected
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// True only when both slots are filled and at least one holds a different owner. For
		/// example, slots {A, A} give true for B and false for A, and slots {A, null} give false
		/// for anyone.
		/// </summary>
		public bool IsLockPullInOwner(object owner)
		{
			if (LockPullInOwner[0] == null || LockPullInOwner[1] == null)
			{
				return false;
			}
			else
			{
				if (LockPullInOwner[0] != null && LockPullInOwner[0] != owner)
				{
					return true;
				}
				if (LockPullInOwner[1] != null && LockPullInOwner[1] != owner)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Same rule as IsLockPullInOwner, applied to the hit-owner slots.
		/// </summary>
		public bool IsLockHitOwner(object owner)
		{
			if (LockHitOwner[0] == null || LockHitOwner[1] == null)
			{
				return false;
			}
			else
			{
				if (LockHitOwner[0] != null && LockHitOwner[0] != owner)
				{
					return true;
				}
				if (LockHitOwner[1] != null && LockHitOwner[1] != owner)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Starts one coroutine per physics step while the object is active and enabled.
		/// </summary>
		protected virtual void FixedUpdate()
		{
			if (m_gameObject && m_gameObject.activeInHierarchy && enabled)
			{
				StartCoroutine(CleanLockOwnerData());
			}
		}

		/// <summary>
		/// Resumes after the current physics step has finished, so writes to slot 0 made anywhere
		/// in that step, including physics callbacks, are shifted together.
		/// </summary>
		public IEnumerator CleanLockOwnerData()
		{
			yield return new WaitForFixedUpdate();


			// Moves the current owner to the previous slot and clears the current one. An owner
			// that is not recorded again is gone after two shifts.
			lockPullInOwner[1] = lockPullInOwner[0];
			lockPullInOwner[0] = null;

			lockHitOwner[1] = lockHitOwner[0];
			lockHitOwner[0] = null;
		}

		/// <summary>
		/// Sums the forces that have started into three per-mode totals. It walks backwards so
		/// RemoveAt does not skip entries. Forces with a zero value are dropped at once.
		/// ForceMode.Acceleration entries are not summed but still expire. A force counts on every
		/// call until StartTime + Duration is reached, then is removed. For example, StartTime 2.0
		/// and Duration 0.5 count through time 2.5, and a Duration of 0 counts once.
		/// </summary>
		protected virtual void CalculateAcceleration(out Vector3 lAccelerationForce, out Vector3 lAccelerationImpulseForce, out Vector3 velocityChange)
		{
			// Reset our tempoary forces and velocities
			lAccelerationImpulseForce = Vector3.zero;
			lAccelerationForce = Vector3.zero;
			velocityChange = Vector3.zero;

			if (mAppliedForces != null)
			{
				for (int i = mAppliedForces.Count - 1; i >= 0; i--)
				{
					Force lForce = mAppliedForces[i];
					// A StartTime of 0 means unset, so the force is stamped as starting now.
					if (lForce.StartTime == 0f) { lForce.StartTime = Time.time; }

					if (lForce.Value.sqrMagnitude == 0f)
					{
						mAppliedForces.RemoveAt(i);
						Force.Release(lForce);
					}
					else if (lForce.StartTime <= Time.time)
					{
						if (lForce.Type == ForceMode.Impulse)
						{
							lAccelerationImpulseForce += lForce.Value;
						}
						else if (lForce.Type == ForceMode.Force)
						{
							lAccelerationForce += lForce.Value;
						}
						else if (lForce.Type == ForceMode.VelocityChange)
						{
							velocityChange += lForce.Value;
						}

						if (lForce.StartTime + lForce.Duration <= Time.time)
						{
							mAppliedForces.RemoveAt(i);
							Force.Release(lForce);
						}
					}
				}
			}
		}

		/// <summary>
		/// First zeroes the chosen velocity axes on the 2D body if there is one, otherwise on the
		/// 3D body; Z applies only to the 3D body. A null force only resets velocity. Unlike
		/// ApplyForce, zero-sized forces are queued here and then dropped by CalculateAcceleration.
		/// </summary>
		public virtual void AddForce(Force force, bool resetPreviousX, bool resetPreviousY, bool resetPreviousZ)
		{
			if (m_rigidbody2d != null)
			{
				Vector2 lVelocity = m_rigidbody2d.velocity;
				if (resetPreviousX)
				{
					lVelocity.x = 0f;
				}
				if (resetPreviousY)
				{
					lVelocity.y = 0f;
				}

				m_rigidbody2d.velocity = lVelocity;
			}
			else if (m_rigidbody != null)
			{
				Vector3 lVelocity = m_rigidbody.velocity;
				if (resetPreviousX)
				{
					lVelocity.x = 0f;
				}
				if (resetPreviousY)
				{
					lVelocity.y = 0f;
				}
				if (resetPreviousZ)
				{
					lVelocity.z = 0f;
				}

				m_rigidbody.velocity = lVelocity;
			}

			if (force == null)
			{
				return;
			}

			// Create and store the new force
			Force lForce = Force.Allocate();
			lForce.Type = force.Type;
			lForce.Value = force.Value;
			lForce.StartTime = Time.time;
			lForce.Duration = force.Duration;

			mAppliedForces.Add(lForce);
		}

		/// <summary>
		/// Same as AddForce, except that forces whose squared magnitude is at most 0.0001 (a length
		/// of 0.01 or less) are not queued.
		/// </summary>
		public virtual void ApplyForce(Force force, bool resetPreviousX, bool resetPreviousY, bool resetPreviousZ)
		{
			if (m_rigidbody2d != null)
			{
				Vector2 lVelocity = m_rigidbody2d.velocity;
				if (resetPreviousX)
				{
					lVelocity.x = 0f;
				}
				if (resetPreviousY)
				{
					lVelocity.y = 0f;
				}

				m_rigidbody2d.velocity = lVelocity;
			}
			else if (m_rigidbody != null)
			{
				Vector3 lVelocity = m_rigidbody.velocity;
				if (resetPreviousX)
				{
					lVelocity.x = 0f;
				}
				if (resetPreviousY)
				{
					lVelocity.y = 0f;
				}
				if (resetPreviousZ)
				{
					lVelocity.z = 0f;
				}

				m_rigidbody.velocity = lVelocity;
			}

			if (force == null)
			{
				return;
			}

			if (force.Value.sqrMagnitude <= 0.0001f)
			{
				return;
			}

			// Create and store the new force
			Force lForce = Force.Allocate();
			lForce.Type = force.Type;
			lForce.Value = force.Value;
			lForce.StartTime = Time.time;
			lForce.Duration = force.Duration;

			mAppliedForces.Add(lForce);
		}

		protected virtual void LateUpdate()
		{
		}

		/// <summary>
		/// Default hooks: no blocking, and an empty GetHitResult for help, buff and hit.
		/// </summary>
		public virtual bool CheckBlocking(UnityEngine.Object fromAttack)
		{
			return false;
		}

		public virtual bool CheckBlocking(UnityEngine.Object fromAttack, object data)
		{
			return false;
		}

		public virtual GetHitResult GetHelp(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult();
		}

		public virtual GetHitResult GetBuff(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult();
		}

		public virtual GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return new GetHitResult();
		}

		public virtual void SetFace(string face = "right")
		{
			// nothing
		}

		public virtual void OnHitInArm(Hit hit)
		{
			// nothing
		}

		StageObject IHit.m_stageObject { get { return m_stageObject; } }

		GameObject IHit.m_gameObject { get { return m_gameObject; } }

		Transform IHit.m_transform { get { return m_transform; } }

		bool IHit.IsStart { get { return IsStart; } set { IsStart = value; } }

		/// <summary>
		/// Depends on the cached m_tag. Before Start or SetTag it is empty, so only the Self flag
		/// can add anything.
		/// </summary>
		public virtual IHit[] GetTargets(GetTargetType type)
		{
			return GetTargets(this, m_tag, type);
		}

		/// <summary>
		/// Friend with caller tag Player or Friend gathers Player and Friend objects; with tag
		/// Enemy it gathers Enemy objects. Opponent gathers the other side. NoSelf removes the
		/// caller only when its own side was gathered and takes priority over Self. Self appends
		/// the caller only when its own side was not gathered. Objects without an IHit component
		/// turn into nulls, and the final loop drops them. For example, tag Player with Friend |
		/// Opponent | NoSelf returns every Player, Friend and Enemy except the caller.
		/// </summary>
		public static IHit[] GetTargets(IHit ihit, string tag, GetTargetType type)
		{
			var list = new List<IHit>();
			bool lIsSelfSide = false;
			if ((type & GetTargetType.Friend) != 0)
			{
				if (string.Equals(tag, "Friend") || string.Equals(tag, "Player"))
				{
					list.AddRange(Array.ConvertAll<GameObject, IHit>(GameObject.FindGameObjectsWithTag("Friend"),
						x => x.GetComponent<IHit>()));

					list.AddRange(Array.ConvertAll<GameObject, IHit>(GameObject.FindGameObjectsWithTag("Player"),
						x => x.GetComponent<IHit>()));
					lIsSelfSide = true;
				}
				else if (string.Equals(tag, "Enemy"))
				{

					list.AddRange(Array.ConvertAll<GameObject, IHit>(GameObject.FindGameObjectsWithTag("Enemy"),
					x => x.GetComponent<IHit>()));
					lIsSelfSide = true;
				}
			}
			if ((type & GetTargetType.Opponent) != 0)
			{
				if (string.Equals(tag, "Player") || string.Equals(tag, "Friend"))
				{
					list.AddRange(Array.ConvertAll<GameObject, IHit>(GameObject.FindGameObjectsWithTag("Enemy"),
					x => x.GetComponent<IHit>()));
				}
				else if (string.Equals(tag, "Enemy"))
				{
					list.AddRange(Array.ConvertAll<GameObject, IHit>(GameObject.FindGameObjectsWithTag("Player"),
						x => x.GetComponent<IHit>()));

					list.AddRange(Array.ConvertAll<GameObject, IHit>(GameObject.FindGameObjectsWithTag("Friend"),
						x => x.GetComponent<IHit>()));
				}
			}
			if ((type & GetTargetType.NoSelf) != 0)
			{
				if (lIsSelfSide)
				{
					list.Remove(ihit);
				}
			}
			else if ((type & GetTargetType.Self) != 0)
			{
				if (!lIsSelfSide)
				{
					list.Add(ihit);
				}
			}
			// Decrementing i after RemoveAt rechecks the element that shifted into this index.
			// Destroyed transforms and entries that cannot be selected are also dropped.
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null || !list[i].m_transform || !list[i].canSelected)
				{
					list.RemoveAt(i);
					i--;
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Sorts in place by horizontal distance only, through SortByNearOwner, and returns the
		/// same array it was given.
		/// </summary>
		public IHit[] SortByDistance(IHit[] targets)
		{
			Array.Sort(targets, SortByNearOwner);
			return targets;
		}

		/// <summary>
		/// Makes Length / 2 random swaps in place; k and l can be equal, which makes that swap a
		/// no-op. Arrays of 0 or 1 elements come back unchanged.
		/// </summary>
		public IHit[] RandomTargets(IHit[] targets)
		{
			// 一次随机 数组元素两两交换位置
			for (int i = 0, j = targets.Length / 2; i < j; i++)
			{
				int k = UnityEngine.Random.Range(0, targets.Length);
				int l = UnityEngine.Random.Range(0, targets.Length);

				var tmp = targets[k];
				targets[k] = targets[l];
				targets[l] = tmp;
			}
			return targets;
		}

		// 血量最低
		public IHit[] LeastHpTargets(IHit[] targets)
		{
			// Empty input is returned as is. Otherwise the result is a new one-element array
			// holding the target with the lowest hp / maxHp, the earliest one on ties. Every
			// target must have non-null Data.
			if (targets.Length == 0)
			{
				return targets;
			}
			IHit r = targets[0];
			for (int i = 0, j = targets.Length; i < j; i++)
			{
				if (r.Data.hp / r.Data.maxHp > targets[i].Data.hp / targets[i].Data.maxHp)
				{
					r = targets[i];
				}
			}
			return new[] { r };
		}

		/// <summary>
		/// Compares the absolute X distance from this object and ignores Y and Z; nearer targets
		/// sort first.
		/// </summary>
		protected virtual int SortByNearOwner(IHit x1, IHit x2)
		{
			var d1 = Mathf.Abs(m_transform.position.x - x1.m_transform.position.x);
			var d2 = Mathf.Abs(m_transform.position.x - x2.m_transform.position.x);
			if (d1 > d2)
			{
				return 1;
			}
			else if (d1 < d2)
			{
				return -1;
			}
			return 0;
		}



		/// <summary>
		/// LockTarget returns LockTargets directly. Otherwise hits stays empty unless Target is
		/// set. RandomLockTarget reuses a non-empty skillLockTargets or makes a new lock. Without
		/// RandomLockTarget, hits are sorted nearest first by 3D distance.
		/// </summary>
		public virtual IHit[] GetSpawnTargets(GetTargetType type)
		{
			if ((type & GetTargetType.LockTarget) != 0)
			{
				return LockTargets;
			}
			var ret = this.GetTargets(type);
			IHit[] hits = new IHit[0];

			if ((type & GetTargetType.Target) != 0)
			{
				hits = ret;
			}

			if ((type & GetTargetType.RandomLockTarget) != 0)
			{
				if (skillLockTargets != null && skillLockTargets.Length > 0)
				{
					hits = skillLockTargets;
				}
				else
				{
					// Draws from ret rather than hits, so this works even without the Target flag.
					// The one-element result is stored in skillLockTargets, and later calls reuse
					// it.
					hits = new[] { Util.Random.GetRandom(ret) };
					skillLockTargets = hits;
				}
			}
			else
			{
				Array.Sort(hits, (x1, x2) =>
				{
					var d1 = Vector3.Distance(m_transform.position, x1.m_transform.position);
					var d2 = Vector3.Distance(m_transform.position, x2.m_transform.position);
					if (d1 > d2)
					{
						return 1;
					}
					else if (d1 < d2)
					{
						return -1;
					}
					return 0;
				});
			}
			return hits;
		}

		/// <summary>
		/// Like GetSpawnTargets, but starts from the given targets when they are non-null,
		/// otherwise from the tag query. Trigger keeps only entries found in trigger.hitTargets.
		/// Target takes the whole set. With neither flag, a null input becomes empty and a non-null
		/// input passes through. Sorting is in place, so a caller's array may be reordered.
		/// </summary>
		public virtual IHit[] GetHitTargets(IOnTriggerTest trigger, GetTargetType type, IHit[] targets)
		{
			if ((type & GetTargetType.LockTarget) != 0)
			{
				return LockTargets;
			}
			var ret = targets == null ? this.GetTargets(type) : targets;

			if ((type & GetTargetType.Trigger) != 0)
			{
				List<IHit> list = new List<IHit>();
				for (int i = 0; i < ret.Length; i++)
				{
					if (trigger.hitTargets == null || ret[i] == null)
					{
						continue;
					}
					if (trigger.hitTargets.ContainsKey(ret[i]))
					{
						list.Add(ret[i]);
					}
				}
				targets = list.ToArray();
			}
			else if ((type & GetTargetType.Target) != 0)
			{
				targets = ret;
			}
			else if (targets == null)
			{
				targets = new IHit[0];
			}

			if ((type & GetTargetType.RandomLockTarget) != 0)
			{
				if (skillLockTargets != null && skillLockTargets.Length > 0)
				{
					targets = skillLockTargets;
				}
				else
				{
					targets = new[] { Util.Random.GetRandom(ret) };
					skillLockTargets = targets;
				}
			}
			else
			{
				// Sorty by distance to me
				Array.Sort(targets, (x1, x2) =>
				{
					var d1 = Vector3.Distance(m_transform.position, x1.m_transform.position);
					var d2 = Vector3.Distance(m_transform.position, x2.m_transform.position);
					if (d1 > d2)
					{
						return 1;
					}
					else if (d1 < d2)
					{
						return -1;
					}
					return 0;
				});
			}
			return targets;
		}

		/// <summary>
		/// Same flow as GetHitTargets, but it always starts from the tag query and filters by
		/// trigger.blockableTargets. With neither Trigger nor Target, the result is empty before
		/// the random-lock step.
		/// </summary>
		public virtual IHit[] GetBlockableTargets(IOnTriggerTest trigger, GetTargetType type)
		{
			var ret = this.GetTargets(type);
			IHit[] hits = new IHit[0];

			if ((type & GetTargetType.Trigger) != 0)
			{
				List<IHit> list = new List<IHit>();
				for (int i = 0; i < ret.Length; i++)
				{
					if (trigger.blockableTargets == null || ret[i] == null)
					{
						continue;
					}
					if (trigger.blockableTargets.ContainsKey(ret[i]))
					{
						list.Add(ret[i]);
					}
				}
				hits = list.ToArray();
			}
			else if ((type & GetTargetType.Target) != 0)
			{
				hits = ret;
			}

			if ((type & GetTargetType.RandomLockTarget) != 0)
			{
				if (skillLockTargets != null && skillLockTargets.Length > 0)
				{
					hits = skillLockTargets;
				}
				else
				{
					hits = new[] { Util.Random.GetRandom(ret) };
					skillLockTargets = hits;
				}
			}
			else
			{
				Array.Sort(hits, (x1, x2) =>
				{
					var d1 = Vector3.Distance(m_transform.position, x1.m_transform.position);
					var d2 = Vector3.Distance(m_transform.position, x2.m_transform.position);
					if (d1 > d2)
					{
						return 1;
					}
					else if (d1 < d2)
					{
						return -1;
					}
					return 0;
				});
			}
			return hits;
		}

		#region 状态时间轴

		/// <summary>
		/// Timeline hooks for the state-test interfaces. Here they create nothing and report false,
		/// and the predict and camera hooks do nothing.
		/// </summary>
		public virtual bool ISCreateEffect(StateParticleEffect effect, out GameObject create)
		{
			create = null;
			return false;
		}

		public virtual bool ISTestParticleEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestParticleEffect currentData)
		{
			return false;
		}

		public virtual bool ISTestSoundEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestSoundEffect currentData)
		{
			return false;
		}

		public virtual bool ISPlaySoundEffect(Common.SoundEffect prefab)
		{
			return false;
		}

		public virtual bool ISTestProjectile(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestProjectile stateTest)
		{
			return false;
		}

		public virtual bool ISCreateProjectile(Projectile projectile, out GameObject create)
		{
			create = null;
			return false;
		}

		public virtual bool ISTestTestHit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestHit stateTest)
		{
			return false;
		}

		public virtual bool ISTestFixedMirror(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest)
		{
			return false;
		}

		public virtual bool ISTestFixedMirrorExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest)
		{
			return false;
		}

		public virtual bool ISCreateHitTrigger(HitTriggerInfo hitTriggerInfo, out GameObject create)
		{
			create = null;
			return false;
		}

		public virtual bool ISTestStatePropertyEvent(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest)
		{
			return false;
		}

		public virtual bool ISTestStatePropertyEventExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest)
		{
			return false;
		}

		public virtual bool ISTestPullIn(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPullIn stateTest)
		{
			return false;
		}

		public virtual void PredictEnter(PredictEffect predict)
		{

		}

		public virtual void PredictUpdate(PredictEffect predict)
		{

		}

		public virtual void PredictExit(PredictEffect predict)
		{

		}

		#endregion

		/// <summary>
		/// Clears all forces and impacts so none are applied
		/// </summary>
		protected virtual void ReleaseAppliedForces()
		{
			// Running i-- and then i++ leaves i at 0 on every pass, so the loop releases and
			// removes the head until the list is empty.
			for (int i = 0; i < mAppliedForces.Count; i--, i++)
			{
				Force.Release(mAppliedForces[i]);
				mAppliedForces.RemoveAt(i);
			}
		}

		/// <summary>
		/// Returns every queued force to the pool when the object is destroyed.
		/// </summary>
		protected virtual void OnDestroy()
		{
			ReleaseAppliedForces();
		}

		public virtual void IStateCameraCreate(StateTestCamera data)
		{
		}
	}
}
