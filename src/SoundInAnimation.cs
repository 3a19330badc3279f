/*
 * Plays a given clip through the shared 2D sound manager, or, when test is set, on an AudioSource
 * on this object, which is added if absent.
 */
using UnityEngine;
using Common;

public class SoundInAnimation : MonoBehaviour
{
    bool test = false;
    public void Play(AudioClip ac)
    {
        if (!test)
        {
            BaseISingleton<SoundManager>.I.PlayKeySound2D(ac);
        }
        else
        {
            AudioSource _as = gameObject.GetComponent<AudioSource>();
            if (_as == null)
            {
                _as = gameObject.AddComponent<AudioSource>();
            }
            _as.clip = ac;
            _as.Play();
        }
    }

    public void PlayAudio(AudioClip ac)
    {
        Play(ac);
    }
}
