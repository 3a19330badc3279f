/*
 * Data asset for timed sound effects: the entries, an optional dynamic audio key, and a runtime
 * list of started sounds used for cleanup on exit.
 */
using UnityEngine;
using Battle.Enum;
using Common;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

namespace Battle.SObject
{
    public class StateTestSoundEffect_SObject : StateTestBase_SObject
    {
        public DynamicGroupMasterAudioKey masterAudioKey;
        public SoundEffect[] soundEffects = new SoundEffect[0];
        public List<PlaySoundResultInfo> playSoundResultInfos = new List<Common.PlaySoundResultInfo>();
    }
}
