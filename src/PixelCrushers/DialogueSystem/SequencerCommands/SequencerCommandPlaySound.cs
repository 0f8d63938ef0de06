using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
	/// <summary>
	/// Sequencer Command: PlaySound(clip,transform)
	/// Plays a sound either as a one-off or parented to a transform.
	/// </summary>
	public class SequencerCommandPlaySound : SequencerCommand
	{

		/// <summary>
		/// Ends the command immediately after starting the sound, without waiting for it to finish.
		/// </summary>
		public void Start()
		{
			string sound = GetParameter(0);
			Transform soundOwner = null;
			// The last parameter names the owner. With a single parameter that is the clip name
			// itself, so the owner lookup is tried with it.
			string transformParameter = (Parameters.Length > 0) ? GetParameter(Parameters.Length - 1) : string.Empty;
			if (!string.IsNullOrEmpty(transformParameter))
			{
				soundOwner = GetSubject(Parameters.Length - 1);
				// If the named subject isn't found, the sound follows the speaker.
				if (soundOwner == null) soundOwner = Sequencer.Speaker;
			}
			if (soundOwner != null)
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget(sound, soundOwner);
			}
			else
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound3DAndForget(sound);
        	}
			Stop();
		}
		
	}

}
