/*
 * Loads one role prefab from Resources by a fixed path and returns a new instance, or null when it
 * is not found.
 */
using UnityEngine;

namespace DORVILIO.Walk{
    public class BaseRoleCreater : MonoBehaviour
    {
        protected GameObject CreateRole(string id)
        {
            var obj = Resources.Load<GameObject>("Walk/Role/Leon_2");
            if (obj)
            {
                return Instantiate<GameObject>(obj);
            }
            return null;
        }
    }
}
