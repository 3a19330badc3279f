/*
 * Holds one sound cue of an action: the names to play, start and stop times, 3D and dynamic-key
 * flags, and a runtime casted flag.
 */
using System;

namespace Common
{
    /// <summary>
    /// 动作里的一段音效：到 castingTime 播放，endTime 后停
    /// </summary>
    [Serializable]
    public class SoundEffect
    {
        public string[] soundNames = new string[0];
        public float castingTime;
        public float endTime;
        public bool isSound3D;
        public bool useDynamicKey;
        [NonSerialized]
        public bool casted;
    }
}
