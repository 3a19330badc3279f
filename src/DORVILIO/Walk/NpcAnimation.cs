using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// An effect beside an NPC, played when the NPC plays its special action.
    /// </summary>
    public class NpcAnimation : MonoBehaviour
    {
        public Animator animator;
        public string actionName = "action";

        public void startAction()
        {
            gameObject.SetActive(true);
            if (animator != null)
                animator.Play(actionName, 0, 0f);
        }
    }
}
