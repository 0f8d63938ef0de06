using UnityEngine;
using DarkTonic.MasterAudio;
using dalreno;

/// <summary>
/// Music and sound switches over MasterAudio: the game's background playlist, the menu playlist,
/// one-off clips from a playlist, and the saved Sound and Music settings.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	public string bgmPlaylist = "Game";
	public string menuPlaylist = "Menu";
	public string missionOverPlaylist = "MissionOver";
	public string missionSuccessClip = "MissionComplete";
	public string missionFailClip = "MissionFailed";
	public float missionOverTime = 5f;     // how long the mission-over music plays before the game music returns

	void Start()
	{
		MuteSFX(Setting.Get(Setting.Type.Sound) == 0);
		MuteMusic(Setting.Get(Setting.Type.Music) == 0);
	}

	public void PlayBGM()
	{
		MasterAudio.ChangePlaylistByName(bgmPlaylist, true);
	}

	public void PlayMenu()
	{
		CancelInvoke("ResumeGameMusic");
		MasterAudio.ChangePlaylistByName(menuPlaylist, true);
	}

	public void ResumeGameMusic()
	{
		CancelInvoke("ResumeGameMusic");
		PlayBGM();
	}

	/// <summary>
	/// Plays one clip of a playlist (e.g. a mission intro's theme); ResumeGameMusic goes back.
	/// </summary>
	public void PlayTemp(string playlist, string clip)
	{
		MasterAudio.ChangePlaylistByName(playlist, false);
		MasterAudio.TriggerPlaylistClip(clip);
	}

	public void PlayMissionOver(bool success)
	{
		PlayTemp(missionOverPlaylist, success ? missionSuccessClip : missionFailClip);
		Invoke("ResumeGameMusic", missionOverTime);
	}

	public void MuteSFX(bool mute)
	{
		MasterAudio.MixerMuted = mute;
	}

	public void MuteMusic(bool mute)
	{
		MasterAudio.PlaylistsMuted = mute;
	}
}
