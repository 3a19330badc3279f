/*
 * While an animator state plays, applies fixed-mirror effects to the stage object through
 * FixedMirrorManager, driven by per-entry time windows. Initialize copies the configured entries,
 * and OnStateUpdate compares the state time with each window every frame to start, delay or reset
 * an effect. OnStateExit resets any effect still running and drops the copy. Both of those steps
 * run only when the stage object has an IStateTestFixedMirror component that returns false.
 */
using UnityEngine;

namespace Battle.SMBehaviour.Common {
	public class StateTestFixedMirror : BattleStateTestData {

		public StateTestFixedMirrorInfo[] data = new StateTestFixedMirrorInfo[0];

		protected StateTestFixedMirrorInfo[] currentData;
		public StateTestFixedMirrorInfo[] CurrentData => currentData;

		protected IStateTestFixedMirror iStateTestFixedMirror;

		protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			base.Initialize(animator, stateInfo, layerIndex);
			if (battleStageObject == null) {
				return;
			}
			if (data == null) {
				return;
			}
			// The casted and castedEnd flags set during a visit land on this copy, so the
			// configured data array keeps its values.
			currentData = CloneObject.Clone(data) as StateTestFixedMirrorInfo[];

			// The lookup is cached; with no such component the update and exit loops never run.
			if (iStateTestFixedMirror == null) {
				iStateTestFixedMirror = battleStageObject.GetComponent<IStateTestFixedMirror>();
			}
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			base.OnStateEnter(animator, stateInfo, layerIndex);
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			base.OnStateUpdate(animator, stateInfo, layerIndex);

			if (!doUpdate) {
				return;
			}
			if (!isInitData) {
				return;
			}
			if (battleStageObject == null) {
				return;
			}
			if (iStateTestFixedMirror != null && !iStateTestFixedMirror.ISTestFixedMirror(animator, stateInfo, layerIndex, this)) {
				// This state time is what every entry's window is compared against.
				float f = StateInfoLength(animator, stateInfo);
				for (int i = 0; i < currentData.Length; i++) {
					// Each entry fires at most once per visit, when the state time first falls in
					// the half-open window [activeTimeBegin, activeTimeEnd).
					if (!currentData[i].casted && f >= currentData[i].activeTimeBegin && f < currentData[i].activeTimeEnd) {
						currentData[i].casted = true;
						// Delayed entries leave castedEnd false, so the end-of-window branch or
						// exit still resets them.
						if (currentData[i].delay > 0.0f) {
							// The lambda takes this local rather than currentData[i], so a delayed
							// call still uses this entry after i has moved on.
							StateTestFixedMirrorInfo _currentData = currentData[i];
							BaseISingleton<DelayActionManager>.I.DelayAction(DelayedActionType.FixedMirror, () => {
								BaseISingleton<FixedMirrorManager>.I.FixedMirror(battleStageObject.gameObject, animator, _currentData.animatorSpeed, _currentData.fixedMirrorSpeed, _currentData.duration, DelayedActionType.None);
							}, currentData[i].delay, true);
						} else if (currentData[i].duration > 0.0f) {
							BaseISingleton<FixedMirrorManager>.I.FixedMirror(battleStageObject.gameObject, animator, currentData[i].animatorSpeed, currentData[i].fixedMirrorSpeed, currentData[i].duration, DelayedActionType.None);
							// The timed call is given the duration; setting castedEnd keeps the
							// window-end branch and exit from also resetting it.
							currentData[i].castedEnd = true;
						} else {
							// With no duration the effect stays until the window ends or the state
							// is left.
							BaseISingleton<FixedMirrorManager>.I.FixedMirror(battleStageObject.gameObject, animator, currentData[i].animatorSpeed, currentData[i].fixedMirrorSpeed);
						}
					} else if (currentData[i].casted && !currentData[i].castedEnd && f >= currentData[i].activeTimeEnd) {
						currentData[i].castedEnd = true;
						BaseISingleton<FixedMirrorManager>.I.ResetFixedMirror(battleStageObject.gameObject, animator);
					}
				}
			}
			// Runs even when the handler took over or is missing.
			CheckNextLoop(animator, stateInfo, layerIndex);
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
			base.OnStateExit(animator, stateInfo, layerIndex);

			// A true result from the handler means it ends the effect itself.
			if (iStateTestFixedMirror != null && !iStateTestFixedMirror.ISTestFixedMirrorExit(animator, stateInfo, layerIndex, this)) {
				// Reset is called once per unfinished entry, so two open entries give two calls.
				for (int i = 0; i < currentData.Length; i++) {
					if (currentData[i].casted && !currentData[i].castedEnd) {
						BaseISingleton<FixedMirrorManager>.I.ResetFixedMirror(battleStageObject.gameObject, animator);
					}
				}
			}
			currentData = null;
		}
	}
}
