/*
 * Makes a character wander. After a random pause of 2 to 4 seconds it picks a ground point near
 * itself by raycasting, faces that point, and slides there at a fixed speed while playing run. It
 * then plays the idle clip and waits again. An optional NoWalkArea limits where targets may land.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	public class RandomMove : MonoBehaviour
	{
		public Animator animator;
		public RendererOrder order;
		public NoWalkArea area;
		Vector3 targetPos;
		Vector3 orginPos;
		bool isWalking = false;
		float curTime;
		float moveTime;
		public float yoffset = 0.3f;
		float speed = 5.0f;
		float randTime;
		float randTargetTime;

		public RandomMove ()
		{
		}

		void Start ()
		{
			isWalking = false;
			targetPos = transform.position;
			orginPos = targetPos;
			randTime = 0f;
			MakeRandTargetTime();
		}

		void MakeRandTargetTime()
		{
			randTargetTime = UnityEngine.Random.Range(2.0f, 4.0f);
		}

		void Update ()
		{
			randTime += Time.deltaTime;
			// Nothing moves while randTime is below the pause. randTime resets only on arrival, so
			// a rejected target is retried on every frame.
			if(randTime < randTargetTime)return;
			if(isWalking)
			{
				curTime += Time.deltaTime;
				transform.position = Vector3.Lerp(orginPos, targetPos, curTime/moveTime);
				if(curTime > moveTime)
				{
					isWalking = false;
					orginPos = targetPos;
					transform.position = targetPos;
					ani_idle();
					randTime = 0f;
					MakeRandTargetTime();
				}
			}else{
				// The offset has a length of up to 5 in the XZ plane, and the ray starts 5 units
				// up so it can hit the ground below.
				Vector3 radom = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(2.0f, 5.0f);
				radom.x = radom.x;
				radom.z = radom.y;
				radom.y = 5.0f;
				radom = transform.position + radom;
				Ray ray = new Ray(radom, Vector3.down);
				Debug.DrawRay(ray.origin, ray.direction, Color.green);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit))
				{
					targetPos = hit.point + Vector3.up * yoffset;
					if(area != null && !area.IsArea(targetPos))
					{
						return;
					}
					if(targetPos.x - orginPos.x < 0)
					{
						Vector3 tmp_scale = transform.localScale;
						tmp_scale.x = tmp_scale.y * -1f;
						transform.localScale = tmp_scale;
					}else{
						Vector3 tmp_scale = transform.localScale;
						tmp_scale.x = tmp_scale.y;
						transform.localScale = tmp_scale;
					}
					// Time needed to arrive at speed 5; for example, 3 units takes 0.6 s.
					moveTime = Vector3.Distance(orginPos, targetPos) / speed;
					curTime = 0f;
					if(!isWalking)
					{
						ani_walk();
					}
					isWalking = true;
					orginPos = transform.position;
				}
			}
		}
		
		void ani_idle ()
		{
			animator.PlayInFixedTime("zhuantou");
		}
		
		void ani_walk ()
		{
			animator.PlayInFixedTime("run");
		}
	}
}
