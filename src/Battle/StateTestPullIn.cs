/*
 * Defines pull-in settings (timing, prefab, targets, force, placement and parenting) and a state
 * behaviour that leaves the pull itself to an IStateTestPullIn component on the stage object.
 * Initialize fetches that component and puts a copy made by CloneObject.Clone into currentData.
 * Each update is handed to the component, and the behaviour does nothing else. On exit,
 * CleanPullIn walks createPrefabResoultInfo and destroys objects still inside their window, after
 * which currentData is cleared.
 */
using UnityEngine;
using System;
using Battle.SMBehaviour;
using Battle.SMBehaviour.Common;
using Battle.Enum;
using System.Collections.Generic;
using Effect;
using Space = Battle.Enum.Space;

namespace Battle
{
    [Serializable]
    public class PullInInfo
    {
        public float castingTime;
        public GameObject pullInfoPrefab;
        public float delayTime;
        public float endTime = -0.01f;

        public GetTargetType getTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Target;

        public float duration = 0.02f;
        public float gravityScale = 1f;
        public bool useStopDistance = true;
        public float stopDistance = 0.1f;

        public bool useForceDirY;
        public bool useForceDirection;

        public com.ootii.Physics.Force pullInForce = new com.ootii.Physics.Force();

        public bool resetForceOndestroy;
        public Vector3 forcePosOffset;

        public GetTargetType spawnEffectTargetType = GetTargetType.Opponent | GetTargetType.NoSelf | GetTargetType.Target;

        public Space parent = Space.Self;

        public bool hitLockTarget;
        public bool setPullOwner;

        public GameObjectBasedUpon basedUpon;
        public GameObjectBasedUpon baseUponRotation;
        public GameObjectBasedUpon baseUponPosition;
        public Space positionOffSetSpace = Space.Self;
        public Vector3 positionOffSet;
        public Space rotationSpace = Space.Root;
        public Quaternion rotation;
        public string customBodyPart;

        /// <summary>
        /// An auto-property, so Unity does not serialize it; it is runtime-only.
        /// </summary>
        public bool casted
        {
            get;
            set;
        }
    }

    public class StateTestPullIn : BattleStateTestData
    {
        public PullInInfo[] data = new PullInInfo[0];

        /// <summary>
        /// NonSerialized, so the per-run copy is never saved with the behaviour.
        /// </summary>
        [NonSerialized]
        protected PullInInfo[] currentData;

        /// <summary>
        /// Nothing in this class adds to this list; it is only read and trimmed by CleanPullIn.
        /// </summary>
        public List<SMBCreatePrefabResoultInfo> createPrefabResoultInfo = new List<SMBCreatePrefabResoultInfo>();

        public IStateTestPullIn iStateTestPullIn;

        public PullInInfo[] CurrentData
        {
            get { return currentData; }
        }

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);
            if (battleStageObject == null) return;
            if (iStateTestPullIn == null)
            {
                iStateTestPullIn = battleStageObject.GetComponent<IStateTestPullIn>();
            }
            if (data == null) return;

            // The cast gives null for any other result type, and CleanPullIn then does nothing.
            currentData = (CloneObject.Clone(data) as PullInInfo[]);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            if (!doUpdate || !isInitData) return;

            if (iHit == null) return;

            if (iStateTestPullIn != null)
            {
                if (iStateTestPullIn.ISTestPullIn(animator, stateInfo, layerIndex, this)) return;
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
            // This has to run before currentData is cleared, because CleanPullIn returns at once
            // when currentData is null.
            CleanPullIn(stateInfo);
            currentData = null;
        }

        private void CleanPullIn(AnimatorStateInfo stateInfo)
        {
            if (currentData == null) return;
            // Uses the stored animator and this.stateInfo, not the stateInfo parameter.
            var stateTime = StateInfoLength(animator, this.stateInfo);
            // Records whose castingTime is later than the current time are kept. Inside the
            // window, the object is destroyed and the record removed; past endTime, only the
            // record is removed. With castingTime 0.1 and endTime 0.5, exiting at 0.3 destroys the
            // object, while exiting at 0.7 leaves it in place. The index steps back after each
            // removal so the next record is not skipped.
            for (int i = 0; i < createPrefabResoultInfo.Count; ++i)
            {
                if(stateTime >= createPrefabResoultInfo[i].castingTime)
                {
                    if(stateTime < createPrefabResoultInfo[i].endTime)
                    {
                        if (createPrefabResoultInfo[i].gameobject != null)
                        {
                            if (createPrefabResoultInfo[i].gameobject)
                            {
                                Destroy(createPrefabResoultInfo[i].gameobject);
                            }
                            createPrefabResoultInfo.RemoveAt(i);
                            --i;
                        }
                        else
                        {
                            createPrefabResoultInfo.RemoveAt(i);
                            --i;
                        }
                    }
                    else
                    {
                        createPrefabResoultInfo.RemoveAt(i);
                        --i;
                    }
                }
            }
        }
    }
}
