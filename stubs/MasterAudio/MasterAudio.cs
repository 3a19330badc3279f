// Stand-in for Master Audio (Dark Tonic): sound groups, buses and playlists by name; this machine plays no sound.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	/// <summary>
	/// Stands in for the scene's MasterAudio object (made on first use). Playing a sound gives a
	/// result whose variation is that sound's (silent) voice; stopping, buses and playlists only
	/// keep the state they name.
	/// </summary>
	public class MasterAudio : MonoBehaviour
	{
		static MasterAudio instance;
		static float playlistMasterVolume = 1f;

		readonly Dictionary<string, SoundGroupVariation> variations = new Dictionary<string, SoundGroupVariation>();

		/// <summary>The name of the playlist started last (null when stopped).</summary>
		public static string CurrentPlaylistName { get; private set; }

		public static MasterAudio SafeInstance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("MasterAudio");
					Object.DontDestroyOnLoad(go);
					instance = go.AddComponent<MasterAudio>();
				}
				return instance;
			}
		}

		public static float PlaylistMasterVolume
		{
			get { return playlistMasterVolume; }
			set { playlistMasterVolume = value; }
		}

		internal SoundGroupVariation Variation(string sType)
		{
			SoundGroupVariation v;
			if (!variations.TryGetValue(sType, out v) || v == null)
			{
				var go = new GameObject(sType);
				go.transform.SetParent(transform, false);
				v = go.AddComponent<SoundGroupVariation>();
				variations[sType] = v;
			}
			return v;
		}

		public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			if (string.IsNullOrEmpty(sType))
				return null;
			return new PlaySoundResult { SoundPlayed = true, ActingVariation = SafeInstance.Variation(sType) };
		}

		public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			PlaySoundResult result = PlaySound(sType, volumePercentage, pitch, delaySoundTime, variationName, isChaining, isSingleSubscribedPlay);
			if (result != null)
				result.ActingVariation.transform.position = sourcePosition;
			return result;
		}

		public static void StopAllOfSound(string sType)
		{
			SoundGroupVariation v;
			if (instance != null && instance.variations.TryGetValue(sType, out v) && v != null)
				v.Stop(false);
		}

		public static void StopBus(string busName)
		{
		}

		public static void StartPlaylist(string playlistName)
		{
			CurrentPlaylistName = playlistName;
		}

		public static void StopPlaylist()
		{
			CurrentPlaylistName = null;
		}

		public static void StopAllPlaylists()
		{
			CurrentPlaylistName = null;
		}
	}

	public class PlaySoundResult
	{
		public bool SoundPlayed;
		public bool SoundScheduled;
		public SoundGroupVariation ActingVariation;
	}

	/// <summary>One voice of a sound group; silent here, so it is never playing.</summary>
	public class SoundGroupVariation : MonoBehaviour
	{
		AudioSource varAudio;

		public AudioSource VarAudio
		{
			get
			{
				if (varAudio == null)
					varAudio = gameObject.AddComponent<AudioSource>();
				return varAudio;
			}
		}

		public bool IsPlaying
		{
			get { return false; }
		}

		public void Stop(bool stopEndDetection = false)
		{
		}

		public void FadeOutNow(float fadeTime)
		{
		}
	}

	/// <summary>The key a character appends to its sound names, set per prefab.</summary>
	public class DynamicGroupMasterAudioKey : MonoBehaviour
	{
		public string key;
	}

	public static class MasterAudioExtensions
	{
		/// <summary>Plays a clip on a bus without a sound group: an object carrying the clip, which the caller destroys.</summary>
		public static GameObject PlayKeySound2D(this MasterAudio ma, AudioClip clip, string busName = null, Transform followTransform = null, string variationName = null, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			var go = new GameObject(clip != null ? clip.name : "clip");
			go.transform.SetParent(ma.transform, false);
			var source = go.AddComponent<AudioSource>();
			source.clip = clip;
			return go;
		}
	}
}
