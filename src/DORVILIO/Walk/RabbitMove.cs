/*
 * Plays the appear animation each time a rabbit is enabled, faces it left or right at random, and
 * hides the object once the current animation has played through.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	public class RabbitMove : MonoBehaviour
	{
		public Animator animator;
		public string anin_run;
		public string anin_idle;
		public string anin_appear;


		public RabbitMove ()
		{
		}

		void Start ()
		{
			ani_appear();
			AnimationClip clip;
		}

		void Update ()
		{
			// normalizedTime reaches 1 once the current layer-0 state has played fully;
			// deactivating here lets the next enable restart the appear animation.
			if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
			{
				gameObject.SetActive(false);
			}
		}
		
		void OnEnable()
		{
			ani_appear();
			// Half the time the sprite is mirrored, with x taking the value of y, negated.
			if(UnityEngine.Random.value - 0.5f < 0)
			{
				Vector3 tmp_scale = transform.localScale;
				tmp_scale.x = tmp_scale.y * -1f;
				transform.localScale = tmp_scale;
			}else{
				Vector3 tmp_scale = transform.localScale;
				tmp_scale.x = tmp_scale.y;
				transform.localScale = tmp_scale;
			}
		}

		void ani_run ()
		{
			animator.PlayInFixedTime(anin_run);
		}

		void ani_idle ()
		{
			animator.PlayInFixedTime(anin_idle);
		}

		public void ani_appear ()
		{
			animator.PlayInFixedTime(anin_appear);
		}	
	}
}
