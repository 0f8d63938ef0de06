// Stand-in for Colorful FX image effects: each effect is its enabled flag and settings; nothing is rendered. Not the real Colorful FX.
using UnityEngine;

namespace Colorful
{
	public class VintageFast : MonoBehaviour { }
	public class LensDistortionBlur : MonoBehaviour { public float Distortion = 0.2f, CubicDistortion = 0.6f, Scale = 1f; }
	public class Pixelate : MonoBehaviour { public float Scale = 80f; }
	public class Glitch : MonoBehaviour { }
	public class Wiggle : MonoBehaviour { public float Amplitude; }
	public class DoubleVision : MonoBehaviour { }
	public class ChromaticAberration : MonoBehaviour { public float RedRefraction = 1f, GreenRefraction = 1f, BlueRefraction = 1f; }
	public class Sharpen : MonoBehaviour { }
	public class BleachBypass : MonoBehaviour { public float Amount = 1f; }
	public class ComicBook : MonoBehaviour { public float Amount = 1f; }
	public class ChannelMixer : MonoBehaviour { }
	public class WaveDistortion : MonoBehaviour { public float Phase; }
}
