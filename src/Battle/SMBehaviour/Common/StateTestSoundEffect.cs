/*
 * Plays sound effects at set times within an animator state, and fades out sounds still in their
 * window when the state exits. Initialize makes a runtime copy of the asset and fetches an
 * optional IStateTestSoundEffect hook. Each update plays every entry whose castingTime has been
 * reached, once, with a randomly chosen name and an optional dynamic key suffix. Sounds that have
 * an endTime are recorded in the copy's playSoundResultInfos, and OnStateExit passes that list to
 * CleanUpAudio.
 */
using UnityEngine;
using System;
using DarkTonic.MasterAudio;
using Battle.SObject;

namespace Battle.SMBehaviour.Common
{
    public class StateTestSoundEffect : BattleStateTestData
    {
        public StateTestSoundEffect_SObject data;

        /// <summary>
        /// The runtime copy; its casted flags and playSoundResultInfos change during the state.
        /// </summary>
        public StateTestSoundEffect_SObject currentData;

        protected IStateTestSoundEffect iStateTestSoundEffect;

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);
            if (battleStageObject == null) return;
            if (iStateTestSoundEffect == null)
            {
                iStateTestSoundEffect = battleStageObject.GetComponent<IStateTestSoundEffect>();
            }
            if (data == null) return;

            // The copy keeps the asset's casted flags and result list untouched.
            currentData = Instantiate(data);
            if (currentData.masterAudioKey == null)
            {
                // Falls back to the animator's key when the asset has none.
                currentData.masterAudioKey = animator.GetComponent<DarkTonic.MasterAudio.DynamicGroupMasterAudioKey>();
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
            if (battleStageObject == null) return;
            if (currentData == null) return;

            if (iStateTestSoundEffect != null)
            {
                // A true result from the hook skips all built-in playback for this frame, but
                // CheckNextLoop still runs.
                if (iStateTestSoundEffect.ISTestSoundEffect(animator, stateInfo, layerIndex, this))
                {
                    CheckNextLoop(animator, stateInfo, layerIndex);
                    return;
                }
            }

            var stateTime = StateInfoLength(animator, stateInfo);

            foreach (var soundEffect in currentData.soundEffects)
            {
                // Each entry fires once, on the first update at or past its castingTime.
                if (!soundEffect.casted && stateTime >= soundEffect.castingTime)
                {
                    // When there are no names, no MasterAudio instance, or the hook plays the
                    // sound, nothing is played here, yet casted is still set below, so the entry
                    // is not retried.
                    if (soundEffect.soundNames != null && soundEffect.soundNames.Length > 0)
                    {
                        if (MasterAudio.SafeInstance != null)
                        {
                            if (iStateTestSoundEffect == null || !iStateTestSoundEffect.ISPlaySoundEffect(soundEffect))
                            {
                                var sound = Util.Random.GetRandom(soundEffect.soundNames);
                                // The key text is appended to the chosen name only when
                                // useDynamicKey is on and a non-empty key exists.
                                if(soundEffect.useDynamicKey 
                                    && currentData.masterAudioKey != null
                                    && !string.IsNullOrEmpty(currentData.masterAudioKey.key))
                                {
                                    sound += currentData.masterAudioKey.key;
                                }
                                if (soundEffect.isSound3D)
                                {
                                    // Plays in 3D at the stage object's position at this moment.
                                    var soundResult =
                                        InGameSoundManager.I.PlaySound3DAtVector3(sound,
                                            battleStageObject.m_transform.position);
                                    // Only sounds with an endTime later than their castingTime are
                                    // recorded. The recorded castingTime is the actual state time
                                    // of playback, which can be later than the configured one.
                                    if (soundEffect.endTime > soundEffect.castingTime)
                                    {
                                        var soundInfo = new global::Common.PlaySoundResultInfo();
                                        soundInfo.soundResult = soundResult;
                                        soundInfo.castingTime = stateTime;
                                        soundInfo.endTime = soundEffect.endTime;
                                        currentData.playSoundResultInfos.Add(soundInfo);
                                    }
                                }
                                else
                                {
                                    var soundResult =
                                        InGameSoundManager.I.PlaySound(sound);
                                    if (soundEffect.endTime > soundEffect.castingTime)
                                    {
                                        var soundInfo = new global::Common.PlaySoundResultInfo();
                                        soundInfo.soundResult = soundResult;
                                        soundInfo.castingTime = stateTime;
                                        soundInfo.endTime = soundEffect.endTime;
                                        currentData.playSoundResultInfos.Add(soundInfo);
                                    }
                                }
                            }
                            
                        }
                    }
                    soundEffect.casted = true;
                }
            }

            CheckNextLoop(animator, stateInfo, layerIndex);

        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            // Passes the stored this.stateInfo rather than the stateInfo parameter.
            CleanUpAudio(animator, this.stateInfo);
        }

        /// <summary>
        /// Records whose castingTime is later than the current time are kept. Every other record is
        /// removed: fading out first when it is still inside its window and playing. For a record
        /// cast at 0.2 with endTime 1.0, exiting at 0.6 fades it over 0.1 seconds, while exiting at
        /// 1.2 only drops it. The index steps back after each RemoveAt so the next record is not
        /// skipped.
        /// </summary>
        private void CleanUpAudio(Animator animator, AnimatorStateInfo stateInfo)
        {
            if (currentData == null) return;
            var stateTime = StateInfoLength(animator, this.stateInfo);
            for (int i = 0; i < currentData.playSoundResultInfos.Count; ++i)
            {
                if (stateTime >= currentData.playSoundResultInfos[i].castingTime)
                {
                    if (stateTime < currentData.playSoundResultInfos[i].endTime)
                    {
                        if (currentData.playSoundResultInfos[i].soundResult != null)
                        {
                            if (currentData.playSoundResultInfos[i].soundResult.ActingVariation.IsPlaying)
                            {
                                currentData.playSoundResultInfos[i].soundResult.ActingVariation.FadeOutNow(0.1f);
                            }
                            currentData.playSoundResultInfos.RemoveAt(i);
                            --i;
                        }
                        else
                        {
                            currentData.playSoundResultInfos.RemoveAt(i);
                            --i;
                        }
                    }
                    else
                    {
                        currentData.playSoundResultInfos.RemoveAt(i);
                        --i;
                    }
                }
            }
        }

    }
}
