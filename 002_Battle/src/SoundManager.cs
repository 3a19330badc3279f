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
        /// Plays clip as the looping music of the named playlist controller, in place of the last.
        /// </summary>
        public void StartPlaylist(string playlistController, AudioClip clip)
        {
            if (musicSource == null) musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.clip = clip;
            musicSource.loop = true;
            if (clip != null) musicSource.Play();
        }
    }
}
