/*
 * Moves the stage object at configured times within an Animator state, either onto a target or by
 * an offset relative to itself. Initialize stores a clone of the entry array in currentData, and
 * the casted flags are set on that clone. OnStateUpdate fires each entry once after its time has
 * passed. It can turn the object to face the target, then calls ApplyForce with the entry's reset
 * flags.
 */
namespace Battle.SMBehaviour.Common {
    using Battle;
    using Battle.Enum;
    using UnityEngine;
    using System;

    [Serializable]
    public class StateTestMoveToInfo {
        /// <summary>
        /// Set once the entry has fired, so each entry on the working copy fires only once.
        /// </summary>
        public bool casted { get; set; }
        public float castingTime;
        public bool resetPreviousX;
        public bool resetPreviousY;
        public bool resetPreviousZ;

        public bool useMoveToPosition;
        public bool useMoveToTarget;
        public GetTargetType moveToTarget;
        public GameObjectBasedUpon baseOnPostion = GameObjectBasedUpon.Target;
        public Vector3 moveToPosition = Vector3.zero;
        public bool lookatTaret = true;
    }

    public class StateTestMoveTo : BattleStateTestData {
        public StateTestMoveToInfo[] data = new StateTestMoveToInfo[0];
        protected StateTestMoveToInfo[] currentData;

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.Initialize(animator, stateInfo, layerIndex);
            if (this.battleStageObject == null) return;
            if (this.data == null) return;
            this.currentData = CloneObject.Clone(this.data) as StateTestMoveToInfo[];
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            if (!this.doUpdate || !this.isInitData || this.battleStageObject == null) {
                return;
            }
            var animLength = this.StateInfoLength(animator, stateInfo);
            for (int i = 0; i < this.currentData.Length; i++) {
                // The time test is strict, so a castingTime of 0 fires only once the state value
                // is above 0.
                if (!this.currentData[i].casted && this.currentData[i].castingTime < animLength) {
                    this.currentData[i].casted = true;
                    if (this.currentData[i].useMoveToTarget) {
                        IHit[] targets = this.battleStageObject.GetSpawnTargets(this.currentData[i].moveToTarget);
                        // Only the first target is used. Nothing moves when it is missing or has
                        // no transform, but ApplyForce still runs for the entry.
                        if (targets != null && targets.Length > 0 && (targets[0].m_transform)) {
                            var moveTarget = targets[0].m_transform.position;
                            // z is kept from the owner, so only x and y follow the target.
                            // Example: an owner at (0,0,5), a target at (3,1,0) and a
                            // moveToPosition of (-1,0,0) based on an unrotated, unscaled target
                            // give (2,1,5).
                            moveTarget.z = this.battleStageObject.m_transform.position.z;
                            if (this.currentData[i].useMoveToPosition) {
                                if (this.currentData[i].baseOnPostion == GameObjectBasedUpon.Target) {
                                    // TransformVector applies the target's rotation and scale to
                                    // the offset, so a rotated or scaled target changes where the
                                    // owner lands.
                                    Vector3 localDistance = targets[0].m_transform.TransformVector(this.currentData[i].moveToPosition);
                                    moveTarget += localDistance;
                                }
                                else if (this.currentData[i].baseOnPostion == GameObjectBasedUpon.Root) {
                                    Vector3 localDistance = this.battleStageObject.m_transform.TransformVector(this.currentData[i].moveToPosition);
                                    moveTarget += localDistance;
                                }
                            }
                            this.battleStageObject.m_transform.position = moveTarget;
                            // Facing follows x only. In the example above 2 is less than 3, so the
                            // owner faces right; an equal x leaves the facing as it was.
                            if (this.currentData[i].lookatTaret) {
                                if (this.battleStageObject.m_transform.position.x > targets[0].m_transform.position.x) {
                                    this.battleStageObject.SetFace("left");
                                }
                                else if (this.battleStageObject.m_transform.position.x < targets[0].m_transform.position.x) {
                                    this.battleStageObject.SetFace("right");
                                }
                            }
                        }
                    }
                    else if (this.currentData[i].useMoveToPosition) {
                        // Without a target, the offset goes through the owner's own rotation and
                        // scale.
                        Vector3 localDistance = this.battleStageObject.m_transform.TransformVector(this.currentData[i].moveToPosition);
                        this.battleStageObject.m_transform.position += localDistance;
                    }
                    this.battleStageObject.ApplyForce(null, this.currentData[i].resetPreviousX, this.currentData[i].resetPreviousY, this.currentData[i].resetPreviousZ);
                }
            }
            this.CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
