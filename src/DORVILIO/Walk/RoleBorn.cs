using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// A point in town: the birth point of the local role (Born) or a gate to another town
    /// (Transform). A gate sends the role to targetScene when the role walks into it after having
    /// left it once, so a role born on a gate does not leave at once.
    /// </summary>
    public class RoleBorn : MonoBehaviour
    {
        public BornPosType type = BornPosType.Transform;
        /// <summary>
        /// Town number a gate leads to; 0 leads nowhere.
        /// </summary>
        public int targetScene;
        public float radius = 1.0f;

        [HideInInspector]
        public bool IsLeave = false;
        [HideInInspector]
        public LocalRoleCreater creater;

        PersonModel role;

        public void Init(PersonModel _role)
        {
            role = _role;
        }

        public void UpdateRole()
        {
            if (role == null)
                return;
            bool isIn = Vector3.Distance(role.transform.position, transform.position) < radius;
            if (!isIn)
            {
                IsLeave = true;
                return;
            }
            if (!IsLeave || type != BornPosType.Transform || targetScene <= 0)
                return;
            IsLeave = false;
            if (creater != null)
                creater.stopUserRole();
            ControllerMap.curSence = targetScene;
            MainController.loadMainScene();
        }
    }
}
