/*
 * Hands itself to an IStateTestCamera found on the battle stage object when the state initializes,
 * and passes null to it when the state exits.
 */
namespace Battle.SMBehaviour.Common
{
    using UnityEngine;
    using Battle.Enum;

    public class StateTestCamera : BattleStateTestData
    {
        public float timeStartZoom;

        public float timeStartHold;

        public float timeEndHold;

        public float cameraSize;

        protected IStateTestCamera iState;

        public bool isAdd = true;
        protected override void Initialize( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            base.Initialize( animator, stateInfo, layerIndex );
            // base.Initialize can leave battleStageObject null. In that case no lookup happens,
            // and the call below runs only if iState was cached earlier.
            if( iState == null && battleStageObject != null )
            {
                iState = battleStageObject.GetComponent<IStateTestCamera>();
            }
            if( iState != null )
            {
                iState.IStateCameraCreate( this );
            }
        }

        public override void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            base.OnStateExit( animator, stateInfo, layerIndex );
            // The lookup is repeated on exit, so the null notification is still sent when
            // Initialize never cached iState.
            if( iState == null && battleStageObject != null )
            {
                iState = battleStageObject.GetComponent<IStateTestCamera>();
            }
            if( iState != null )
            {
                iState.IStateCameraCreate( null );
            }
        }

    }
}
