using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Keeps the town camera at the distance it had from the role when the role was set.
    /// </summary>
    public class CameraFollow : MonoBehaviour
    {
        public PersonModel targetObject;

        PersonModel curTarget;
        Vector3 offset;

        void LateUpdate()
        {
            if (targetObject == null)
                return;
            if (curTarget != targetObject)
            {
                curTarget = targetObject;
                offset = transform.position - targetObject.transform.position;
            }
            transform.position = targetObject.transform.position + offset;
        }
    }
}
