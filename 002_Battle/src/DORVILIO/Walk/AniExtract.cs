using UnityEngine;

namespace DORVILIO.Walk{
    public class AniExtract : MonoBehaviour
    {
        private Animator animator;
        private void Start()
        {
            // animator is never assigned in the shown code, so this needs it set before Start.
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
