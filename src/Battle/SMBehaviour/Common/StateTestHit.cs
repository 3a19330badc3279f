/*
 * Drives attack hit detection from an Animator state. On initialize it copies the hit data asset
 * and fills in default sound keys and ids. On each update it builds hit trigger objects for every
 * hit, turns them on inside each hit's active time window and tears them down when the window
 * closes. A component on the stage object that implements IStateTestHit may take over the hit step
 * or supply the trigger objects. Link animations are cross-faded once their time or hit condition
 * passes, and on state exit all trigger lists are cleared and the working copy in currentData is
 * dropped.
 */
namespace Battle.SMBehaviour.Common {
    using System.Collections.Generic;
    using Battle;
    using UnityEngine;
    using Battle.SObject;

    public class StateTestHit : BattleStateTestData {
        public string dataName;
        public StateTestHit_SObject data;
        /// <summary>
        /// Working copy of data made in Initialize. Hits, flags and hitTriggerControllerDict are
        /// changed through it rather than through data. It is null before initialization and after
        /// OnStateExit.
        /// </summary>
        protected StateTestHit_SObject currentData;

        public StateTestHit_SObject CurrentData { get { return this.currentData; } }

        /// <summary>
        /// Optional hook on the stage object, cached after the first lookup. When it is null, every
        /// check falls back to the built-in behaviour.
        /// </summary>
        protected IStateTestHit iStateTestHit;

        /// <summary>
        /// Returns early, making no copy, when there is no stage object or no data. That leaves
        /// currentData null, so OnStateUpdate does nothing.
        /// </summary>
        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.Initialize(animator, stateInfo, layerIndex);
            if (this.battleStageObject == null) return;
            if (iStateTestHit == null) {
                iStateTestHit = this.battleStageObject.GetComponent<IStateTestHit>();
            }
            if (this.data == null) return;
            // Instantiate gives this state its own copy, so the changes made below and during
            // updates are not written into the shared data asset.
            this.currentData = Instantiate(data);
            if (this.currentData.masterAudioKey == null) {
                // When the data sets no audio key, a DynamicGroupMasterAudioKey on the animator's
                // object is used instead. It can still be null, and then the sound key fill below
                // is skipped.
                this.currentData.masterAudioKey = animator.GetComponent<DarkTonic.MasterAudio.DynamicGroupMasterAudioKey>();
            }
            for (int i = 0; i < this.currentData.hits.Length; i++) {
                // override hit sound key
                if (this.currentData.masterAudioKey != null && this.currentData.hits[i].overrideHitEffects) {
                    // Only hits marked overrideHitEffects are changed, and in them only the hit
                    // effects with an empty hitSoundKey take the audio key. For example, with one
                    // empty key and one set key, only the empty one changes.
                    if (this.currentData.hits[i].hitEffects != null) {
                        for (int ii = 0; ii < this.currentData.hits[i].hitEffects.Length; ii++) {
                            if (string.IsNullOrEmpty(this.currentData.hits[i].hitEffects[ii].hitSoundKey)) {
                                this.currentData.hits[i].hitEffects[ii].hitSoundKey = this.currentData.masterAudioKey.key;
                            }
                        }
                    }
                }
                // A hit without an id takes this behaviour's id.
                if (string.IsNullOrEmpty(this.currentData.hits[i].id)) {
                    this.currentData.hits[i].id = this.id;
                }
            }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
            // Hits run only after the base class has set doUpdate and isInitData. They also need
            // an owner iHit and a working copy.
            if (!this.doUpdate || !this.isInitData) {
                return;
            }
            if (this.iHit == null || this.currentData == null) return;
            // When the hook returns true it has handled this update, so the built-in Hit pass is
            // skipped. Link animations and the loop check still run.
            if (iStateTestHit == null || !iStateTestHit.ISTestTestHit(animator, stateInfo, layerIndex, this)) {
                this.Hit(animator, stateInfo, layerIndex);
            }
            // linkAnimationCasted keeps LinkAnimation from being called again once one animation
            // has been cross-faded.
            if (!this.currentData.linkAnimationCasted && this.currentData.linkAnimations != null && this.currentData.linkAnimations.Length > 0) {
                this.LinkAnimation(animator, stateInfo, layerIndex);
            }
            this.CheckNextLoop(animator, stateInfo, layerIndex);
        }

        /// <summary>
        /// On each update every hit goes through two steps. First its trigger objects are built if
        /// none are registered. Then they are activated and checked inside the active window, or
        /// removed once the window is over.
        /// </summary>
        private void Hit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            var animLength = this.StateInfoLength(animator, stateInfo);
            for (int i = 0; i < this.currentData.hits.Length; i++) {
                var hit = this.currentData.hits[i];

                // This is computed once, before the trigger loop. That way all triggers of a hit
                // are built in the same update, even though the first one adds the dictionary
                // entry.
                var buildTriggers = !this.currentData.hitTriggerControllerDict.ContainsKey(hit);
                for (int ih = 0; ih < hit.hitTriggers.Length; ih++) {
                    // Triggers are built only while this hit has no controller list. The list is
                    // added below, and creation stops on later updates once it exists.
                    if (buildTriggers) {
                        GameObject createHitTrigger = null;
                        // The hook may supply the object. Otherwise a bundle prefab is loaded and
                        // instantiated. If that prefab is missing from the bundle, or no prefab is
                        // set, an empty object that carries only a HitTriggerController is made.
                        if ((iStateTestHit == null || !iStateTestHit.ISCreateHitTrigger(hit.hitTriggers[ih], out createHitTrigger))) {
                            if (hit.hitTriggers[ih].triggerPrefabVo.hasData) {
                                createHitTrigger = LoadManager.GetBundleAsset(hit.hitTriggers[ih].triggerPrefabVo.ab, hit.hitTriggers[ih].triggerPrefabVo.name) as GameObject;
                                if (createHitTrigger == null) {
                                    Debug.LogError("缺HitTriggerController");
                                    createHitTrigger = new GameObject("hitObj", typeof(HitTriggerController));
                                }
                                else {
                                    createHitTrigger = Instantiate(createHitTrigger) as GameObject;
                                }
                            }
                            else {
                                createHitTrigger = new GameObject("hitObj", typeof(HitTriggerController));
                            }
                        }

                        Transform basedOn_Transform = null;
                        Transform baseOn_Target = null;
                        IHit[] lockTargetArr = new IHit[0];
                        // A LockTarget flag on either the trigger or the hit makes the lock target
                        // list win over the trigger's own spawn target type. The array chosen here
                        // is also handed to the controller as LockTarget.
                        if ((hit.hitTriggers[ih].spawnTriggerTargetType & Enum.GetTargetType.LockTarget) != 0 || (hit.getTargetType & Enum.GetTargetType.LockTarget) != 0) {
                            lockTargetArr = this.iHit.GetSpawnTargets(Enum.GetTargetType.LockTarget);
                        }
                        else {
                            lockTargetArr = this.iHit.GetSpawnTargets(hit.hitTriggers[ih].spawnTriggerTargetType);
                        }

                        // A target is looked up only when the object, its position or its rotation
                        // is based on the target. The first entry that is non-null and has a
                        // transform is used, so null or destroyed entries are skipped.
                        if (hit.hitTriggers[ih].basedUpon == Enum.GameObjectBasedUpon.Target || hit.hitTriggers[ih].baseUponPosition == Enum.GameObjectBasedUpon.Target || hit.hitTriggers[ih].baseUponRotation == Enum.GameObjectBasedUpon.Target) {
                            //target
                            IHit[] targets = lockTargetArr;
                            if (targets.Length > 0) {
                                for (int ti = 0; ti < targets.Length; ti++) {
                                    if (targets[ti] != null && targets[ti].m_transform) {
                                        baseOn_Target = targets[ti].m_transform;
                                        break;
                                    }
                                }
                            }
                        }

                        // Root placement is also used whenever no target was found, so a
                        // target-based trigger with no live target spawns on the owner instead.
                        if ((hit.hitTriggers[ih].basedUpon == Enum.GameObjectBasedUpon.Root) || baseOn_Target == null) {
                            if (string.IsNullOrEmpty(hit.hitTriggers[ih].customBodyPart)) {
                                //effect.owner
                                basedOn_Transform = this.battleStageObject.m_transform;
                            }
                            else {
                                // A named body part is searched for under the owner. When it is
                                // not found, the owner's root transform is used.
                                FindGameObjectMark stub = this.battleStageObject.SearchComponent<FindGameObjectMark>(this.battleStageObject.m_gameObject, hit.hitTriggers[ih].customBodyPart, false);
                                if (stub == false) {
                                    basedOn_Transform = this.battleStageObject.m_transform;
                                }
                                else {
                                    basedOn_Transform = stub.transform;
                                }
                            }
                        }
                        else if (hit.hitTriggers[ih].basedUpon == Enum.GameObjectBasedUpon.Target) {
                            if (string.IsNullOrEmpty(hit.hitTriggers[ih].customBodyPart)) {
                                //target
                                basedOn_Transform = baseOn_Target;
                            }
                            else {
                                // The same body part search runs under the target, falling back to
                                // the target transform.
                                FindGameObjectMark stub = this.battleStageObject.SearchComponent<FindGameObjectMark>(baseOn_Target.gameObject, hit.hitTriggers[ih].customBodyPart, false);
                                if (stub == false) {
                                    basedOn_Transform = baseOn_Target;
                                }
                                else {
                                    basedOn_Transform = stub.transform;
                                }
                            }
                        }
                        // castingOffSetSpace decides how the offset is applied. Self rotates it by
                        // the base transform, Root rotates it by the target or owner picked
                        // through baseUponPosition, and any other value adds it along world axes.
                        // Example: an offset of (0,0,1) on a base turned 90 degrees about Y gives
                        // a world shift of (1,0,0) under Self, but stays (0,0,1) in world space.
                        var spawnPosition = basedOn_Transform.position;
                        if (hit.hitTriggers[ih].castingOffSetSpace == Enum.Space.Self) {
                            spawnPosition += basedOn_Transform.rotation * hit.hitTriggers[ih].castingOffSet;
                        }
                        else if (hit.hitTriggers[ih].castingOffSetSpace == Enum.Space.Root) {
                            var baseUpTransform = (Transform)null;
                            // The target is used only when one was found. Otherwise, or when Root
                            // is asked for, the owner's root transform supplies the rotation.
                            if (hit.hitTriggers[ih].baseUponPosition == Enum.GameObjectBasedUpon.Target && baseOn_Target != null) {
                                baseUpTransform = baseOn_Target;
                            }
                            else if (hit.hitTriggers[ih].baseUponPosition == Enum.GameObjectBasedUpon.Root || baseOn_Target == null) {
                                baseUpTransform = this.battleStageObject.m_transform;
                            }
                            spawnPosition += baseUpTransform.rotation * hit.hitTriggers[ih].castingOffSet;
                        }
                        else {
                            spawnPosition += hit.hitTriggers[ih].castingOffSet;
                        }

                        var spawnRotation = Quaternion.identity;
                        if (hit.hitTriggers[ih].rotationSpace == Enum.Space.Self) {
                            spawnRotation = basedOn_Transform.rotation * hit.hitTriggers[ih].rotation;
                        }
                        else if (hit.hitTriggers[ih].rotationSpace == Enum.Space.Root) {
                            var baseUpTransform = (Transform)null;
                            if (hit.hitTriggers[ih].baseUponRotation == Enum.GameObjectBasedUpon.Target && baseOn_Target != null) {
                                baseUpTransform = baseOn_Target;
                            }
                            else if (hit.hitTriggers[ih].baseUponRotation == Enum.GameObjectBasedUpon.Root || baseOn_Target == null) {
                                baseUpTransform = this.battleStageObject.m_transform;
                            }
                            spawnRotation = baseUpTransform.rotation * hit.hitTriggers[ih].rotation;
                        }

                        // Parenting happens before the position is set, so the trigger still ends
                        // up at spawnPosition in world space. Self parents it to the base
                        // transform, Root to the target or owner picked through basedUpon, and any
                        // other value leaves the parent as created.
                        if (hit.hitTriggers[ih].parent == Enum.Space.Self) {
                            createHitTrigger.transform.SetParent(basedOn_Transform);
                        }
                        else if (hit.hitTriggers[ih].parent == Enum.Space.Root) {
                            if (hit.hitTriggers[ih].basedUpon == Enum.GameObjectBasedUpon.Target && (baseOn_Target != null)) {
                                createHitTrigger.transform.SetParent(baseOn_Target);
                            }
                            else if (hit.hitTriggers[ih].basedUpon == Enum.GameObjectBasedUpon.Root) {
                                createHitTrigger.transform.SetParent(this.battleStageObject.m_transform);
                            }
                        }

                        createHitTrigger.transform.position = spawnPosition;

                        var createdObj = createHitTrigger;
                        // A supplied or loaded object that lacks a HitTriggerController gets one,
                        // so every registered entry has a controller.
                        var controller = createdObj.GetComponent<HitTriggerController>();
                        if (!controller) {
                            controller = createdObj.AddComponent<HitTriggerController>();
                        }
                        // Registering the controller here is what marks the hit as built on later
                        // updates.
                        if (!this.currentData.hitTriggerControllerDict.ContainsKey(hit)) {
                            this.currentData.hitTriggerControllerDict[hit] = new List<HitTriggerController>();
                        }
                        this.currentData.hitTriggerControllerDict[hit].Add(controller);
                        controller.LockTarget = lockTargetArr;
                        controller.hitTriggerInfo = hit.hitTriggers[ih];
                        controller.owner = this.iHit;
                        controller.hit = hit;
                        // Triggers start inactive and are switched on only inside the hit's active
                        // window below.
                        createdObj.SetActive(false);
                    }
                }

                // The window is half-open. With activeTimeBegin 0.2 and activeTimeEnd 0.5, values
                // of 0.2 and 0.49 activate and check the triggers, while 0.5 falls through to the
                // end branch. A disabled hit is not checked here but can still be ended.
                if (!hit.disabled && animLength >= hit.activeTimeBegin && animLength < hit.activeTimeEnd) {
                    if (this.currentData.hitTriggerControllerDict.ContainsKey(hit)) {
                        for (int ii = 0; ii < this.currentData.hitTriggerControllerDict[hit].Count; ii++) {
                            if (!this.currentData.hitTriggerControllerDict[hit][ii].gameObject.activeSelf) {
                                this.currentData.hitTriggerControllerDict[hit][ii].gameObject.SetActive(true);
                            }
                            // CheckHit runs on every update inside the window for each controller
                            // and receives the shared working copy.
                            this.currentData.hitTriggerControllerDict[hit][ii].CheckHit(this.currentData);
                        }
                    }
                }
                else if (!hit.doEnd && animLength >= hit.activeTimeEnd) {
                    // doEnd makes this branch run only once, and disabled keeps the window branch
                    // from switching the hit back on.
                    hit.doEnd = true;
                    hit.disabled = true;
                    if (this.currentData.hitTriggerControllerDict.ContainsKey(hit)) {
                        // The index goes up and back down on each pass, so it stays at 0 and the
                        // head element is removed until the list is empty. Only inactive trigger
                        // objects are destroyed; active ones are just dropped from the list.
                        for (int ii = 0; ii < this.currentData.hitTriggerControllerDict[hit].Count; ii++, ii--) {
                            if (!this.currentData.hitTriggerControllerDict[hit][ii].gameObject.activeSelf) {
                                Destroy(this.currentData.hitTriggerControllerDict[hit][ii].gameObject);
                            }
                            this.currentData.hitTriggerControllerDict[hit].RemoveAt(ii);
                        }
                        this.currentData.hitTriggerControllerDict.Remove(hit);
                    }
                }
            }
        }

        /// <summary>
        /// Link animations are tried in order, and the first one whose conditions hold is
        /// cross-faded. An entry with conditionCastingTime waits until the state reaches
        /// castingTime. Once that holds, or when it is not set, conditionHit also requires
        /// currentData.isHit. An entry with neither flag fires on the first call.
        /// </summary>
        private void LinkAnimation(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            var animLength = this.StateInfoLength(animator, stateInfo);
            for (int i = 0; i < this.currentData.linkAnimations.Length; i++) {
                var info = this.currentData.linkAnimations[i];
                var casted = true;
                if (info.conditionCastingTime && (animLength < info.castingTime)) {
                    casted = false;
                }
                else if (info.conditionHit) {
                    if (!this.currentData.isHit) {
                        casted = false;
                    }
                }
                if (casted) {
                    // This is a near-instant cross-fade of 0.01 seconds in fixed time. The break
                    // that follows means later entries are ignored.
                    animator.CrossFadeInFixedTime(info.stateName, 0.01f);
                    this.currentData.linkAnimationCasted = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Every hit is marked as ended, and all trigger lists are cleared with the same
        /// head-removal loop used in Hit. The working copy is then dropped, so OnStateUpdate does
        /// nothing until a new copy is made.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
            base.OnStateExit(animator, stateInfo, layerIndex);
            if (this.currentData != null)
            {
                for (int i = 0; i < this.currentData.hits.Length; i++) {
                    this.currentData.hits[i].doEnd = true;
                    if (this.currentData.hitTriggerControllerDict.ContainsKey(this.currentData.hits[i])) {
                        for (int ii = 0; ii < this.currentData.hitTriggerControllerDict[this.currentData.hits[i]].Count; ii++, ii--) {
                            if (!this.currentData.hitTriggerControllerDict[this.currentData.hits[i]][ii].gameObject.activeSelf) {
                                Destroy(this.currentData.hitTriggerControllerDict[this.currentData.hits[i]][ii].gameObject);
                            }
                            this.currentData.hitTriggerControllerDict[this.currentData.hits[i]].RemoveAt(ii);
                        }
                        this.currentData.hitTriggerControllerDict.Remove(this.currentData.hits[i]);
                    }
                }
                this.currentData = null;
            }
        }
    }
}
