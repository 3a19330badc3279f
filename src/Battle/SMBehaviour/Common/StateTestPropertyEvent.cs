/*
 * Holds timed property changes for a state, such as invincibility, steel body, armor, gravity,
 * shake, root motion, force clearing and velocity. The behaviour only prepares them: Initialize
 * works on a copy made by CloneObject.Clone and fetches an ITestStatePropertyEvent from the stage
 * object. Every update and exit is handed to that component, and nothing is applied here, so
 * without it the entries have no effect.
 */
using UnityEngine;
using System;
using Battle.Enum;
using Common;

namespace Battle.SMBehaviour.Common
{
    [Serializable]
    public class PropertyEventInfo
    {
        /// <summary>
        /// Each entry pairs a castingTime with change flags and the values next to them.
        /// </summary>
        public float castingTime;
        public bool changeInvincible;
        public bool invincible;

        public bool changeSteelBody;
        public bool steelBody;

        public bool changeArmor;
        public bool armor;

        public bool changeGravity;
        public float gravityScale = 1f;

        public bool doShake;
        public ShakeType shakeType = ShakeType.None;
        public float shakeDensity = 0.2f;
        public float shakeTime = 0.15f;

        public bool changeRootMotionInfo;
        public bool applyRootMotion;
        public Vector3 rootMotionDeltaPositionScale = Vector3.one;

        public bool clearForce;

        public bool setVelocityZero;

        /// <summary>
        /// An auto-property, so Unity does not serialize it; it exists only at runtime.
        /// </summary>
        public bool casted
        {
            get;
            set;
        }
    }

    public class StateTestPropertyEvent : BattleStateTestData
    {
        public PropertyEventInfo[] data = new PropertyEventInfo[0];

        private PropertyEventInfo[] currentData;

        protected ITestStatePropertyEvent iTestStatePropertyEvent;

        public PropertyEventInfo[] CurrentData
        {
            get { return currentData; }
        }

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);
            if (battleStageObject == null) return;
            if (data == null) return;

            // Works on the clone rather than on data. The as cast gives null for any other result
            // type, and OnStateUpdate then returns early.
            currentData = (CloneObject.Clone(data) as PropertyEventInfo[]);

            if (iTestStatePropertyEvent == null)
            {
                iTestStatePropertyEvent = battleStageObject.GetComponent<ITestStatePropertyEvent>();
            }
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
            // Also covers the case where Initialize returned before cloning.
            if (currentData == null) return;

            var stateTime = StateInfoLength(animator, stateInfo);

            if (iTestStatePropertyEvent != null)
            {
                if (iTestStatePropertyEvent.ISTestStatePropertyEvent(animator, stateInfo, layerIndex, this)) return;
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            if (iTestStatePropertyEvent != null)
            {
                if (iTestStatePropertyEvent.ISTestStatePropertyEventExit(animator, stateInfo, layerIndex, this)) return;
            }
        }
    }
}
