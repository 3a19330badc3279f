using UnityEngine;

namespace DORVILIO.Walk.Net
{
    /// <summary>
    /// Another player's avatar in town: it walks to each destination the walk server relays and
    /// plays the actions it sends.
    /// </summary>
    public class RemoteRoleCtrl : GhostRoleCtrl
    {
        WalkData moveData;

        public WalkData MoveData
        {
            get { return moveData; }
        }

        /// <summary>
        /// First data of a new avatar: it stands at the sent position, facing the sent way.
        /// </summary>
        public void InitMoveData(WalkData data)
        {
            moveData.InitWithData(data);
            transform.position = data.position;
            targetPos = data.position;
            SetDirection(data.direction);
            StopWalk();
        }

        /// <summary>
        /// A move carries the destination; the avatar walks there.
        /// </summary>
        public void RecvMoveData(WalkData data)
        {
            moveData.InitWithData(data);
            MoveTo(data.position);
            if (!isWalking)
                SetDirection(data.direction);
        }

        public void ACT(WalkData data)
        {
            if (personModle != null && !string.IsNullOrEmpty(data.cmd))
                personModle.SetAction(data.cmd, true);
        }

        /// <summary>
        /// Takes over the move state of the avatar this one replaces.
        /// </summary>
        public void FillRemoteCtrl(RemoteRoleCtrl ctrl)
        {
            moveData.InitWithData(ctrl.moveData);
            targetPos = ctrl.targetPos;
            if (personModle == null)
                personModle = GetComponent<PersonModel>();
            if (Vector3.Distance(transform.position, targetPos) > 0.01f)
                MoveTo(targetPos);
        }
    }
}
