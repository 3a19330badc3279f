/*
 * Plays all game audio and is kept across scene loads. One AudioSource plays background music and
 * a second plays login music. Each sound effect gets its own temporary AudioSource, removed
 * shortly after its clip ends. Clips are loaded from Resources by path, with separate caches for
 * effects and background music. Two static switches saved in PlayerPrefs gate playback. Turning
 * background music off stops it and turning it on resumes it, and both switches raise change
 * events. The most recently awakened instance becomes the static single that the switches use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SoundManage : MonoBehaviour
{
    public static SoundManage single;
	public string currName_BG = string.Empty;

    public static string NAME_BG_LOGIN = "Sound/loginBG";
    public static string NAME_BG_BGS = "Sound/bgs";
    public static string NAME_BG_OS1 = "Sound/bg_os1";
    public static string NAME_BG_LOGO = "Sound/Logo";
    public static string NAME_EF_CLICK = "Sound/click";

    Dictionary<string, AudioClip> listSoundEF = new Dictionary<string, AudioClip>();
    Dictionary<string, AudioClip> listSoundBG = new Dictionary<string, AudioClip>();
	List<AudioSource> listEFPlayIng = new List<AudioSource>();

    AudioClip soundClipBG1;
    AudioSource soundRource_BG;

    AudioSource soundRource_LogonBG;
    AudioClip soundClip_LogonBG;

    public event Action<bool> onSoundChanged_BG;
    public event Action<bool> onSoundChanged_EFF;

    static bool _SWITCH_BG = true;
    public static bool SWITCH_BG
    {
        get
        {
            // When getSaveBG is false, every get reads the PlayerPrefs key _SWITCH_BG, which
            // defaults to on; otherwise the cached field is returned.
            if (getSaveBG)
            {
                return _SWITCH_BG;
            }
            _SWITCH_BG = PlayerPrefs.GetInt("_SWITCH_BG", 1) == 1 ? true : false;
            return _SWITCH_BG;
        }
        set
        {
            // The value is saved first. The music is then stopped or resumed on single, and
            // listeners are notified. With no single, the value is still saved.
            _SWITCH_BG = value;
            PlayerPrefs.SetInt("_SWITCH_BG", _SWITCH_BG ? 1 : 0);
            if (!_SWITCH_BG)
            {
                if (single)
                {
                    single.StopSoundBG();
                }
            }
            else
            {
                if (single)
                {
                    single.PlaySoundGoOnBG();
                }
            }

            if (single && single.onSoundChanged_BG!=null)
            {
                single.onSoundChanged_BG(_SWITCH_BG);
            }
        }
    }

    static bool _SWITCH_EFF = true;
    public static bool SWITCH_EFF
    {
        get
        {
            // Same caching rule as SWITCH_BG, using the key _SWITCH_EFF. Setting it only saves and
            // notifies; effects already playing are not stopped.
            if (getSaveEFF)
            {
                return _SWITCH_EFF;
            }
            _SWITCH_EFF = PlayerPrefs.GetInt("_SWITCH_EFF", 1) == 1 ? true : false;
            return _SWITCH_EFF;
        }
        set
        {
            _SWITCH_EFF = value;
            PlayerPrefs.SetInt("_SWITCH_EFF", _SWITCH_EFF ? 1 : 0);

            if (single && single.onSoundChanged_EFF != null)
            {
                single.onSoundChanged_EFF(_SWITCH_EFF);
            }
        }
    }

	void Awake()
	{
		// A new instance stops the previous single's background music before taking over; the
		// previous object is not destroyed here. The GameObject must carry at least two
		// AudioSource components, the first for background and the second for login music.
		DontDestroyOnLoad (this.gameObject);
		if (single) {
			single.StopSoundBG();
		}
		soundRource_BG = this.gameObject.GetComponents<AudioSource>()[0];
		soundRource_LogonBG = this.gameObject.GetComponents<AudioSource>()[1];
		single = this;
	}

	#region 
	/// <summary>
	/// 播放预设音效
	/// </summary>
	public void PlaySoundEF(string name)
	{
        if (!SWITCH_EFF)
        {
            return;
        }

        AudioClip clip = null;
        if (listSoundEF.ContainsKey(name))
        {
            clip = listSoundEF[name];
        }
        else
        {
            clip = Resources.Load<AudioClip>(name);
            // Only clips that load are cached, so a path that fails calls Resources.Load again on
            // every request.
            if (clip && !listSoundEF.ContainsKey(name))
            {
                listSoundEF.Add(name, clip);
            }
        }
		if (clip) {		
            // Each effect gets its own AudioSource on this object so effects can overlap;
            // playYield removes it later.
            var tempResource = this.gameObject.AddComponent<AudioSource>();
            tempResource.clip = clip;
			tempResource.loop = false;
			tempResource.Play();
			listEFPlayIng.Add (tempResource);
            StartCoroutine(playYield(tempResource, clip));
		}
	}

	IEnumerator playYield(AudioSource tempResource, AudioClip soundClip)
	{
		// Cleanup waits 0.6 seconds past the clip length. The loop removes the first matching
		// source, then ends by pushing i past the count.
		yield return new WaitForSeconds(soundClip.length + 0.6f);
		for (int i = 0; i < listEFPlayIng.Count; i++) {
			if(listEFPlayIng[i] == tempResource)
			{
				listEFPlayIng.RemoveAt (i);
				i=listEFPlayIng.Count+10;
			}
		}
		tempResource.Stop();
        Destroy(tempResource);
	}

	public void stopAllEF()
	{
		// Stopped or paused sources stay in the list. Their pending playYield still destroys them
		// on schedule, so playAllEFGoOn can only resume effects whose timer hasn't run out.
		for (int i = 0; i < listEFPlayIng.Count; i++) {
			listEFPlayIng[i].Stop();
		}
	}
	public void pauseAllEF()
	{
		for (int i = 0; i < listEFPlayIng.Count; i++) {
			listEFPlayIng[i].Pause();
		}
	}
	public void playAllEFGoOn()
	{
        if (!SWITCH_EFF)
        {
            return;
        }
		for (int i = 0; i < listEFPlayIng.Count; i++) {
			listEFPlayIng[i].Play();
		}
	}
	#endregion
	#region
	/// <summary>
	/// 载入登陆音乐
	/// </summary>
	public void loadLogonBG()
	{
        // Must run before PlayLogonBGSound(true), which plays nothing while the clip is still
        // null.
        if (soundClip_LogonBG == null)
        {
            soundClip_LogonBG = Resources.Load<AudioClip>(NAME_BG_LOGIN);
        }
    }
	/// <summary>
	/// 播放登陆音乐
	/// </summary>
	public void PlayLogonBGSound(bool isPlay = true)
	{  
		if (isPlay) {
			if (soundRource_LogonBG && soundClip_LogonBG) {
				soundRource_LogonBG.clip = soundClip_LogonBG;
				soundRource_LogonBG.loop = true;
				soundRource_LogonBG.Play ();
			}
		} else {
			// Stopping destroys the login AudioSource and unloads its clip. After that,
			// PlayLogonBGSound(true) plays nothing on this instance, even if the clip is reloaded.
			if (soundRource_LogonBG) {
				soundRource_LogonBG.Stop();
                Destroy(soundRource_LogonBG);
				soundRource_LogonBG = null;
			}
            if (soundClip_LogonBG)
            {
                Resources.UnloadAsset(soundClip_LogonBG);
                soundClip_LogonBG = null;
            }
		}
    }
    #endregion
	public void PlaySoundEF(AudioClip clip)
	{
        if (!SWITCH_EFF)
        {
            return;
        }
        if (clip)
        {
            var tempResource = this.gameObject.AddComponent<AudioSource>();
            tempResource.clip = clip;
            tempResource.loop = false;
            tempResource.Play();
            listEFPlayIng.Add(tempResource);
            StartCoroutine(playYield(tempResource, clip));
        }
	}
    #region 播放背景音乐
    public void LoadSound(string name)
    {
        // Preloads a background clip into the cache; names already cached are skipped.
        if (listSoundBG.ContainsKey(name))
        {
            return;
        }
        AudioClip clip = null;
        clip = Resources.Load<AudioClip>(name);
        if (clip)
        {
            listSoundBG[name] = clip;
        }
    }

    public void PlaySoundBG(string name, bool isLoop = true)
    {
        // Asking for the track that is already playing does nothing, so repeated calls don't
        // restart it.
        if (soundRource_BG.isPlaying && currName_BG == name)
        {
            return;
        }
        currName_BG = name;
        // With music off, the name is still recorded and the held clip cleared. PlaySoundGoOnBG
        // then loads the track by this name when music is switched back on.
        if (!SWITCH_BG)
        {
            soundClipBG1 = null;
            return;
        }
        AudioClip clip = null;
        if (listSoundBG.ContainsKey(name))
        {
            clip = listSoundBG[name];
        }
        else
        {
            // Clips loaded here are not added to listSoundBG; only LoadSound fills that cache.
            clip = Resources.Load<AudioClip>(name);
        }
        if (clip)
        {
            soundClipBG1 = clip;
            soundRource_BG.clip = soundClipBG1;
            soundRource_BG.loop = isLoop;
            soundRource_BG.Play();
        }
    }

    public void PlaySoundBG(AudioClip clip, bool isLoop = true)
    {
        if (soundRource_BG.isPlaying && soundClipBG1 == clip)
        {
            return;
        }
        soundClipBG1 = clip;
        // The name is cleared because this clip has no Resources path; resuming relies on
        // soundClipBG1 instead.
        currName_BG = string.Empty;
        if (!SWITCH_BG)
        {
            return;
        }
        if (clip)
        {
            soundRource_BG.clip = soundClipBG1;
            soundRource_BG.loop = isLoop;
            soundRource_BG.Play();
        }
    }

    public void PlaySoundGoOnBG()
    {
        if (!SWITCH_BG)
        {
            return;
        }
        if (soundRource_BG.isPlaying)
        {
            return;
        }
        // Replays the held clip in a loop, or, when none is held, reloads the track by its last
        // recorded name.
        if (soundClipBG1)
        {
            soundRource_BG.clip = soundClipBG1;
            soundRource_BG.loop = true;
            soundRource_BG.Play();
        }
        else
        {
            PlaySoundBG(currName_BG);
        }
    }
    #endregion
	
    public void StopSoundBG(bool destroy = false)
    {
        if (soundRource_BG != null)
        {
            soundRource_BG.Stop();
            // The name is always cleared. With destroy, the held clip is also unloaded; without
            // it, PlaySoundGoOnBG can still replay soundClipBG1.
            currName_BG = string.Empty;
            if (soundClipBG1 && destroy)
            {
                try
                {
                    Resources.UnloadAsset(soundClipBG1);
                }
                catch (Exception)
                {
                    
                }              
                soundClipBG1 = null;
            }
        }
    }

    public void SoundBGVolume(float value)
    {
        if (soundRource_BG != null)
        {
            // Clamps to the range 0 to 1; for example, 1.5 becomes 1 and -0.2 becomes 0.
            if (value > 1)
            {
                value = 1;
            }
            if (value < 0)
            {
                value = 0;
            }
            soundRource_BG.volume = value;
        }
    }

    static bool getSaveBG;
    static bool getSaveEFF;
}
