using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Removes a one-shot marker (the walk target arrow) once its clip has had time to play.
    /// </summary>
    public class DelayAniDestroy : MonoBehaviour
    {
        public float delay = 1.0f;

        void Start()
        {
            Destroy(gameObject, delay);
        }
    }
}
