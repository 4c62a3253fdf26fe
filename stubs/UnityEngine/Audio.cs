// Stand-in for Unity's AudioSource, AudioClip and UnityEngine.Audio.AudioMixerGroup: no sound, they keep their values; Play and Stop set whether the source is playing.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	/// <summary>A played source keeps playing (as if looping) until Stop.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		[NonSerialized] private bool m_playing;

		internal bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			m_playing = true;
		}

		public void Stop()
		{
			m_playing = false;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
	}
}
