using UnityEngine;

namespace Common
{
    /// <summary>
    /// 界面音效和背景音乐
    /// </summary>
    public class SoundManager : BaseISingleton<SoundManager>
    {
        private AudioSource effectSource;
        private AudioSource musicSource;

        public static SoundManager instance
        {
            get { return I; }
        }

        public void PlayKeySound2D(AudioClip clip)
        {
            if (clip == null) return;
            if (effectSource == null) effectSource = gameObject.AddComponent<AudioSource>();
            effectSource.clip = clip;
            effectSource.Play();
        }

        /// <summary>
        /// Plays clip as a one-shot effect; the bus name is the group the caller files it under.
        /// </summary>
        public void PlayKeySound2D(AudioClip clip, string busName)
        {
            PlayKeySound2D(clip);
        }

        /// <summary>
        /// Plays clip as a one-shot effect at volumePercentage and pitch, as MasterAudio's bus play
        /// takes them; the follow transform, variation, delay and scheduling are not used here.
        /// </summary>
        public void PlayKeySound2D(AudioClip clip, string busName, Transform followTransform, string variationName, float volumePercentage, float? pitch, float delaySoundTime, double? timeToSchedulePlay, bool isChaining)
        {
            if (clip == null) return;
            if (effectSource == null) effectSource = gameObject.AddComponent<AudioSource>();
            effectSource.volume = volumePercentage;
            effectSource.pitch = pitch ?? 1f;
            PlayKeySound2D(clip);
        }

        /// <summary>
        /// Plays clip as the looping music of the named playlist controller, in place of the last.
        /// </summary>
        public void StartPlaylist(string playlistController, AudioClip clip)
        {
            if (musicSource == null) musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.clip = clip;
            musicSource.loop = true;
            if (clip != null) musicSource.Play();
        }

        /// <summary>
        /// Plays clip as the music of the playlist controller: looping when loop, started now when
        /// playNow.
        /// </summary>
        public void StartPlaylist(string playlistController, AudioClip clip, string playlistName, System.Action onPlaylistEnd, bool loop, bool playNow)
        {
            if (musicSource == null) musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.clip = clip;
            musicSource.loop = loop;
            if (clip != null && playNow) musicSource.Play();
        }
    }
}
