// Stand-in for Unity's AudioSource, AudioClip and UnityEngine.Audio.AudioMixerGroup: no sound, they keep their values; Play and Stop have nothing to start or stop.
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		/// <summary>No sound is mixed here, so there is nothing to start.</summary>
		public void Play()
		{
		}

		/// <summary>No sound is mixed here, so there is nothing to stop.</summary>
		public void Stop()
		{
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
