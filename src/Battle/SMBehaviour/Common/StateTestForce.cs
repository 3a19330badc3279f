/*
 * Applies configured forces to the battle stage object at set points of an animator state.
 * Initialize stores the cloned data in currentData, and OnStateUpdate checks each entry's
 * castingTime against StateInfoLength, fires it once through ApplyForce in world space, then calls
 * CheckNextLoop.
 */
using UnityEngine;

namespace Battle.SMBehaviour.Common{
	public class StateTestForce : BattleStateTestData
	{
		protected StateTestForceInfo[] currentData;
		
		public StateTestForceInfo[] data = new StateTestForceInfo[0];

		public StateTestForce()
		{


		}

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
			base.Initialize(animator, stateInfo, layerIndex);        

			if (battleStageObject==null)return; 

			if (data==null)return;

			// The casted flags are set on currentData, not on data.
			currentData  = CloneObject.Clone(data) as StateTestForceInfo[];

        }	

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {

			base.OnStateEnter(animator, stateInfo, layerIndex);

        }

    
		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

			base.OnStateUpdate(animator, stateInfo, layerIndex);

			if (!doUpdate || !isInitData || battleStageObject==null )return;

			float animatorStateInfoLength=StateInfoLength(animator, stateInfo);

			for (int i=0;i<currentData.Length;i++){
			
				// An entry fires only while casted is false and its castingTime is below the
				// measured value. For example, castingTime 0.5 fires on the first update where
				// StateInfoLength returns more than 0.5.
				if (!currentData[i].casted && 
					(currentData[i].castingTime<animatorStateInfoLength)
					){
					
					currentData[i].casted=true;

					var      appliedForce=CloneObject.Clone(currentData[i].appliedForce) as com.ootii.Physics.Force;

					// TransformVector turns the force from the object's local axes into world
					// axes, including its scale.
					appliedForce.Value = battleStageObject.m_transform.TransformVector(appliedForce.Value);

                    // The reset flags are passed per axis, so each axis of the earlier force is
                    // handled separately.
                    battleStageObject.ApplyForce(appliedForce, currentData[i].resetPreviousX,
                                                                               currentData[i].resetPreviousY,
                                                                               currentData[i].resetPreviousZ);
				}
			}

			CheckNextLoop(animator, stateInfo, layerIndex);
		}

		
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

			base.OnStateExit(animator, stateInfo, layerIndex);

		}

	}
}
