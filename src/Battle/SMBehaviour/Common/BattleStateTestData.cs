/*
 * Base for animator state behaviours that need the BattleStageObject above their owner. Initialize
 * finds that object among the owner's parents, uses it as the IHit, and calls the base
 * initialization only when it is found. OnStateEnter also runs one OnStateUpdate, so the update
 * logic sees the entry frame.
 */
namespace Battle.SMBehaviour.Common
{
    using UnityEngine;
    using Battle.Enum;
    using com.ootii.Physics;

    public class BattleStateTestData : CustomSMB
    {
        [SerializeField] protected BattleStageObject battleStageObject;
        public BattleStageObject BattleStageObject { get { return battleStageObject; } }
        protected IHit iHit;
        public IHit IHit { get { return iHit; } }

        protected override void Initialize( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            if( battleStageObject == null && owner != null )
            {
                battleStageObject = owner.GetComponentInParent<BattleStageObject>();
            }

            if( battleStageObject == null )
            {
                // Returning here skips base.Initialize, so nothing else is set up while no stage
                // object exists.
                return;
            }

            if( iHit == null )
            {
                iHit = battleStageObject;
            }

            base.Initialize( animator, stateInfo, layerIndex );
        }

        public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
        {
            base.OnStateEnter( animator, stateInfo, layerIndex );
            OnStateUpdate( animator, stateInfo, layerIndex );
        }

        public virtual void LoadDataAsset()
        {
        }

    }
}
