/*
 * Plays a named sound through MasterAudio's fire-and-forget call, keeping no handle to stop it.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{

	public void Play (string sound)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget (sound);
	}

}
