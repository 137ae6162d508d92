using System.Collections.Generic;
using UnityEngine;
using Game;

namespace ZenmeNia
{
	/// <summary>
	/// Background music and sound effects. Clips are loaded from Resources under "Sounds/", by path
	/// or through the audio data's ID table. The on/off setting is kept in PlayerPrefs.
	/// </summary>
	public static class TallenorAudio
	{
		private const string ClipFolder = "Sounds/";
		private const string IsOnKey = "TallenorAudio_IsOn";

		private static ITallenorAudioData s_AudioData;
		private static GameObject s_Root;
		private static AudioSource s_BgSource;
		private static string s_BgName;
		private static readonly List<AudioSource> s_SoundSources = new List<AudioSource>();
		private static readonly Dictionary<AudioSource, string> s_SoundNames = new Dictionary<AudioSource, string>();

		/// <summary>
		/// Called once by TallenorRoot: builds the audio table and the persistent audio object.
		/// </summary>
		internal static void Init(ITallenorAudioData pAudioData, Transform pParent)
		{
			s_AudioData = pAudioData;
			s_AudioData.InitAudioDatas();
			s_Root = new GameObject("TallenorAudio");
			s_Root.transform.SetParent(pParent, false);
			s_BgSource = s_Root.AddComponent<AudioSource>();
			s_BgSource.loop = true;
			s_BgName = null;
			s_SoundSources.Clear();
			s_SoundNames.Clear();
		}

		/// <summary>
		/// Turning audio off mutes what plays and keeps new sound effects from starting.
		/// </summary>
		public static bool IsOn
		{
			get { return PlayerPrefs.GetInt(IsOnKey, 1) == 1; }
			set
			{
				PlayerPrefs.SetInt(IsOnKey, value ? 1 : 0);
				PlayerPrefs.Save();
				MuteAll(!value);
			}
		}

		#region Sound effects
		public static void PlaySound(TallenorAudioID pAudioID, bool pLoop = false)
		{
			PlaySound(GetName(pAudioID), pLoop);
		}

		public static void PlaySound(string pAudioName, bool pLoop = false)
		{
			if (string.IsNullOrEmpty(pAudioName) || !IsOn || !EnsureRoot()) {
				return;
			}
			AudioSource tSource = s_SoundSources.Find(s => s != null && !s.isPlaying);
			if (tSource == null) {
				tSource = s_Root.AddComponent<AudioSource>();
				s_SoundSources.Add(tSource);
			}
			s_SoundNames[tSource] = pAudioName;
			Play(tSource, LoadClip(pAudioName), pLoop);
		}

		/// <summary>
		/// Stops every sound effect.
		/// </summary>
		public static void StopSound()
		{
			foreach (AudioSource tSource in s_SoundSources) {
				if (tSource != null) {
					tSource.Stop();
				}
			}
		}

		/// <summary>
		/// Stops the sound effects playing the given clip.
		/// </summary>
		public static void StopSound(string pAudioName)
		{
			foreach (AudioSource tSource in s_SoundSources) {
				string tName;
				if (tSource != null && s_SoundNames.TryGetValue(tSource, out tName) && tName == pAudioName) {
					tSource.Stop();
				}
			}
		}
		#endregion

		#region Sounds on an object
		/// <summary>
		/// Plays a clip from an AudioSource on pTarget (added when missing), so it follows the object
		/// and ends with it.
		/// </summary>
		public static void PlayOnTarget(GameObject pTarget, string pAudioName, bool pLoop = false)
		{
			if (pTarget == null || string.IsNullOrEmpty(pAudioName) || !IsOn) {
				return;
			}
			Play(TallenorLoad.GetOrAddComponent<AudioSource>(pTarget), LoadClip(pAudioName), pLoop);
		}

		public static void PlayOnTarget(GameObject pTarget, TallenorAudioID pAudioID, bool pLoop = false)
		{
			PlayOnTarget(pTarget, GetName(pAudioID), pLoop);
		}

		/// <summary>
		/// Plays the clip already set on pTarget's AudioSource.
		/// </summary>
		public static void PlayTargetSound(GameObject pTarget, bool pLoop)
		{
			if (pTarget == null || !IsOn) {
				return;
			}
			AudioSource tSource = pTarget.GetComponent<AudioSource>();
			if (tSource != null) {
				Play(tSource, tSource.clip, pLoop);
			}
		}

		public static void StopOnTarget(GameObject pTarget)
		{
			AudioSource tSource = pTarget == null ? null : pTarget.GetComponent<AudioSource>();
			if (tSource != null) {
				tSource.Stop();
			}
		}
		#endregion

		#region Background music
		public static void PlayBgMusic(TallenorAudioID pAudioID)
		{
			PlayBgMusic(GetName(pAudioID));
		}

		/// <summary>
		/// The track that already plays goes on; another one replaces it. With audio off the track
		/// is started muted, so that turning audio on lets it be heard.
		/// </summary>
		public static void PlayBgMusic(string pAudioName)
		{
			if (string.IsNullOrEmpty(pAudioName) || !EnsureRoot()) {
				return;
			}
			if (s_BgName == pAudioName && s_BgSource.isPlaying) {
				return;
			}
			s_BgName = pAudioName;
			s_BgSource.mute = !IsOn;
			Play(s_BgSource, LoadClip(pAudioName), true);
		}

		public static void StopBgMusic()
		{
			if (s_BgSource != null) {
				s_BgSource.Stop();
			}
		}

		/// <summary>
		/// Pauses the track, or goes on from where it was paused.
		/// </summary>
		public static void PauseBgMusic(bool pPause)
		{
			if (s_BgSource == null || s_BgSource.clip == null) {
				return;
			}
			if (pPause) {
				s_BgSource.Pause();
			} else if (!s_BgSource.isPlaying) {
				float tTime = s_BgSource.time;
				s_BgSource.Play();
				s_BgSource.time = tTime;
			}
		}
		#endregion

		public static void StopAll()
		{
			StopBgMusic();
			StopSound();
		}

		public static void MuteAll(bool pMute)
		{
			if (s_BgSource != null) {
				s_BgSource.mute = pMute;
			}
			foreach (AudioSource tSource in s_SoundSources) {
				if (tSource != null) {
					tSource.mute = pMute;
				}
			}
		}

		private static string GetName(TallenorAudioID pAudioID)
		{
			if (pAudioID == TallenorAudioID.None) {
				return null;
			}
			string tName = s_AudioData == null ? null : s_AudioData.GetAudioName(pAudioID);
			if (tName == null) {
				Debug.LogWarningFormat("TallenorAudio: audio id [{0}] has no clip", pAudioID);
			}
			return tName;
		}

		private static AudioClip LoadClip(string pAudioName)
		{
			AudioClip tClip = Resources.Load<AudioClip>(ClipFolder + pAudioName);
			if (tClip == null) {
				Debug.LogWarningFormat("TallenorAudio: no clip [{0}]", pAudioName);
			}
			return tClip;
		}

		private static void Play(AudioSource pSource, AudioClip pClip, bool pLoop)
		{
			if (pClip == null) {
				return;
			}
			pSource.clip = pClip;
			pSource.loop = pLoop;
			pSource.Play();
		}

		/// <summary>
		/// False until TallenorRoot has set audio up (or after the audio object was destroyed).
		/// </summary>
		private static bool EnsureRoot()
		{
			if (s_Root == null || s_BgSource == null) {
				Debug.LogWarning("TallenorAudio: not set up yet");
				return false;
			}
			return true;
		}
	}
}
