// Stand-in for Master Audio (Dark Tonic): plays nothing, keeps what was asked for so it can be read back. Not the real Master Audio.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class SoundGroupVariation
	{
		public string SoundName;
		public bool IsPlaying;   // nothing is audible, so a sound has already ended when it is played
		public void Stop() { IsPlaying = false; }
	}

	public class PlaySoundResult
	{
		public bool SoundPlayed = true;
		public SoundGroupVariation ActingVariation;
	}

	// The one playlist controller; it lives on the MasterAudio object.
	public class PlaylistController : MonoBehaviour
	{
		public string PlaylistName;
		public string ClipName;
		public float PlaylistVolume = 1f;
		public bool IsPlaying;

		public static PlaylistController InstanceByName(string name, bool errorIfNotFound) => MasterAudio.OnlyPlaylistController;
	}

	// The state lives on a MasterAudio object (a hidden one is made on first use), so Host.Reset clears it.
	public class MasterAudio : MonoBehaviour
	{
		public const int RecentSoundsKept = 50;
		static MasterAudio instance;

		readonly List<string> played = new List<string>();
		readonly HashSet<string> pausedBuses = new HashSet<string>();
		bool mixerMuted, playlistsMuted;
		float masterVolume = 1f, playlistMasterVolume = 1f;
		PlaylistController playlist;

		static MasterAudio S
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("~MasterAudio");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<MasterAudio>();
					instance.Awake();
				}
				return instance;
			}
		}

		// A MasterAudio placed in a scene serves as the instance too.
		void Awake()
		{
			if (instance == null) instance = this;
			if (playlist == null) playlist = GetComponent<PlaylistController>();
			if (playlist == null) playlist = gameObject.AddComponent<PlaylistController>();
		}

		// Read-back: names of the sounds played, oldest first (the last RecentSoundsKept).
		public static IList<string> PlayedSounds => S.played;
		public static string LastSoundPlayed => S.played.Count == 0 ? null : S.played[S.played.Count - 1];
		public static bool IsBusPaused(string bus) => S.pausedBuses.Contains(bus);
		public static PlaylistController OnlyPlaylistController => S.playlist;

		public static bool MixerMuted { get => S.mixerMuted; set => S.mixerMuted = value; }
		public static bool PlaylistsMuted { get => S.playlistsMuted; set => S.playlistsMuted = value; }
		public static float MasterVolumeLevel { get => S.masterVolume; set => S.masterVolume = value; }
		public static float PlaylistMasterVolume { get => S.playlistMasterVolume; set => S.playlistMasterVolume = value; }

		static PlaySoundResult Play(string name)
		{
			var list = S.played;
			list.Add(name);
			if (list.Count > RecentSoundsKept) list.RemoveAt(0);
			return new PlaySoundResult { ActingVariation = new SoundGroupVariation { SoundName = name } };
		}

		public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f) => Play(sType);
		public static bool PlaySoundAndForget(string sType) => Play(sType).SoundPlayed;
		public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform source) => Play(sType);
		public static bool PlaySound3DAtTransformAndForget(string sType, Transform source) => Play(sType).SoundPlayed;
		public static bool PlaySound3DAtVector3AndForget(string sType, Vector3 position) => Play(sType).SoundPlayed;
		public static bool PlaySound3DAndForget(string sType) => Play(sType).SoundPlayed;

		public static void PauseBus(string bus) { S.pausedBuses.Add(bus); }
		public static void UnpauseBus(string bus) { S.pausedBuses.Remove(bus); }

		public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true)
		{
			var p = S.playlist;
			p.PlaylistName = playlistName;
			p.ClipName = null;
			p.IsPlaying = playFirstClip;
		}
		public static void StartPlaylist(string playlistName) { ChangePlaylistByName(playlistName, true); }
		public static void StopAllPlaylists() { S.playlist.IsPlaying = false; S.playlist.ClipName = null; }
		public static void TriggerPlaylistClip(string clipName) { S.playlist.ClipName = clipName; S.playlist.IsPlaying = true; }
		// Sets the volume at once; the fade time is not waited for.
		public static void FadePlaylistToVolume(float targetVolume, float fadeTime) { S.playlist.PlaylistVolume = targetVolume; }
		public static void MuteAllPlaylists() { PlaylistsMuted = true; }
		public static void UnmuteAllPlaylists() { PlaylistsMuted = false; }
	}
}
