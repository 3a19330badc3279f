using DarkTonic.MasterAudio;

namespace Common
{
    /// <summary>
    /// 正在播放、到 endTime 要停的音效
    /// </summary>
    public class PlaySoundResultInfo
    {
        public PlaySoundResult soundResult;
        public float castingTime;
        public float endTime;
    }
}
