/*
 * Collects the object's direct children once in Awake, and RandChild returns one of them at
 * random, so children added later are not included.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    public class ChildrenManager : MonoBehaviour
    {
        U3DObjectManager<Transform> manager;
        void Awake()
        {
            manager = new U3DObjectManager<Transform>();

            int count = this.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                manager.Add(this.transform.GetChild(i));
            }
        }

        public Transform RandChild()
        {
            return manager.RandObject();
        }
    }
}
