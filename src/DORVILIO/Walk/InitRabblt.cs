/*
 * Moves the object 100 units down when it starts. On disable it puts the object back at its
 * starting position and removes this component, so the shift happens only once.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    public class InitRabblt : MonoBehaviour
    {
        Vector3 tempPos;
        void Start()
        {
            tempPos = this.transform.position;
            this.transform.position = tempPos + Vector3.down * 100f;
        }
        void OnDisable()
        {
            this.transform.position = tempPos;
            Destroy(this);
        }
    }
}
