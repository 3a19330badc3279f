/*
 * Drives a wandering animal as a small state machine. Update runs whichever per-frame handler
 * RandAction last installed, and each handler calls RandAction again when its time is up, so idle,
 * walk and eat phases follow one another without end. Idle and eat wait a random time drawn from
 * their ranges. Walk first keeps sampling a ground point by raycast until one passes
 * walkArea.IsArea, then lerps there at walkSpeed. The Animator state is switched when each phase
 * starts.
 */
using System;
using UnityEngine;

namespace DORVILIO.Walk{
	public class ChickRandMove : MonoBehaviour {
		public Animator animator;
		public Vector2 idleTimeRange = Vector2.one;
		public float distanceScale = 1;
		public float rayHigh = 10;
		private int curAction = -1;
		public Vector2 eatTimeRange = Vector2.one;
		public float walkSpeed = 3.0f;
		private bool isTarget = false;

		public  NoWalkArea walkArea;

		static int ACTION_NUM = 3;

		Action curActionFunc;
		float actionTime;
		float curActionTime;
		Vector3 walkOrigin;
		Vector3 walkTarget;

		void Start() {
			RandAction();
		}

		void Update() {
			if (this.curActionFunc != null)
				this.curActionFunc();
		}

		void RandAction() {
			// The int overload excludes ACTION_NUM, so the roll is 0, 1 or 2: 1 walks, 2 eats and
			// 0 idles through the default case, each with a one-in-three chance.
			int randNum = UnityEngine.Random.Range(0, ACTION_NUM);

			switch (randNum)
			{
			case 1:
					this.Walk(); break;
			case 2: Eat(); break;
			default: Idle(); break;
			}

			curAction = randNum;
		}

		float MakeActionDelayTime(Vector2 timeRange) {
			return UnityEngine.Random.Range(timeRange.x, timeRange.y);
		}

		bool Idle() {
			curActionFunc = this.IdleUpdate;
			actionTime = MakeActionDelayTime(idleTimeRange);
			curActionTime = 0;
			ani_idle();
			return true;
		}

		void IdleUpdate() {
			curActionTime += Time.deltaTime;
			if (curActionTime > actionTime)
					this.RandAction();
		}

		bool Walk() {
			// Clearing isTarget makes WalkUpdate look for a new target instead of continuing the
			// last lerp, and no walk animation plays until a target is found.
			isTarget = false;
			curActionFunc = WalkUpdate;
			return false;
		}

		void WalkUpdate() {
			if (isTarget) {
					curActionTime += Time.deltaTime;
					this.transform.position = Vector3.Lerp(walkOrigin, walkTarget, curActionTime / actionTime);
					if (curActionTime > actionTime)
						this.RandAction();
			}else if (this.FindTargetPos(out walkTarget)) {
					walkOrigin = this.transform.position;
					// Duration comes from distance over speed: a 6 unit walk at walkSpeed 3 takes
					// 2 seconds, and the lerp fraction curActionTime / actionTime reaches 1 at
					// that point.
					actionTime = Vector3.Distance(walkOrigin, walkTarget) / walkSpeed;
					curActionTime = 0;

					// The sign of scale.x sets the facing and its size is kept: positive when the
					// target lies to the right, negative when it lies level or to the left.
					if (walkTarget.x - walkOrigin.x > 0)
					{
						Vector3 lScale = this.transform.localScale;
						lScale.x = Math.Abs(lScale.x);
						this.transform.localScale = lScale;
					}
					else
					{
						Vector3 lScale = this.transform.localScale;
						lScale.x = Math.Abs(lScale.x) * -1;
						this.transform.localScale = lScale;
					}

					this.ani_walk();
					this.isTarget = true;
			}
		}

		bool Eat() {
					curActionFunc = this.EatUpdate;
					curActionTime = 0;
					actionTime = MakeActionDelayTime(eatTimeRange);
					this.ani_eat();
					return true;
			}

		void EatUpdate() {
				curActionTime += Time.deltaTime;
				if (curActionTime > actionTime)
					this.RandAction();
		}

		bool FindTargetPos(out Vector3 targetPos) {
				// Picks a point within distanceScale on the XZ plane, lifts it rayHigh above the
				// current height and casts straight down. The hit is kept only when
				// walkArea.IsArea returns true, so a miss or a rejected point makes WalkUpdate try
				// again on the next frame.
				Vector2 rainbowPos = UnityEngine.Random.insideUnitCircle * distanceScale;
				Vector3 startPos = this.transform.position;
				startPos.x += rainbowPos.x;
				startPos.z += rainbowPos.y;
				startPos.y += rayHigh;
				targetPos = Vector3.zero;
				Ray ray = new Ray(startPos, Vector3.down);
				RaycastHit hitInfo;
				if (Physics.Raycast(ray, out hitInfo))
				{
					if (walkArea.IsArea(hitInfo.point) == false)
						return false;
					targetPos = hitInfo.point;
					return true;
				}
				else
				{
					return false;
				}
		}

		void ani_idle() {
			animator.PlayInFixedTime("Idle");
		}

		void ani_walk () {
			animator.PlayInFixedTime("Walk");
		}

		void ani_eat () {
			animator.PlayInFixedTime("Eat");
		}
	}
}
