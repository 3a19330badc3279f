using UnityEngine;

namespace DORVILIO.Walk{
    public class AniExtract : MonoBehaviour
    {
        private Animator animator;
        private void Start()
        {
            // animator is taken from this GameObject before its clips are listed.
            animator = GetComponent<Animator>();
            foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
			{
                Debug.Log(clip.name);
            }
        }

        private void Update()
        {

        }
    }
}
